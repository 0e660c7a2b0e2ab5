// Stand-in for a Kafka cluster: no broker can be run here, so the admin client stand-in works on
// one in-memory cluster per bootstrap.servers value. This is the stand-in's own set-up surface.
using System.Collections.Generic;
using System.Linq;
using org.apache.kafka.common;

namespace KafkaStandIn
{
    public sealed class LocalCluster
    {
        private static readonly Dictionary<string, LocalCluster> Clusters = new();

        internal readonly Dictionary<TopicPartition, long[]> Watermarks = new();
        internal readonly Dictionary<string, Group> Groups = new();
        internal string[] Credentials;

        /// <summary>Starts an empty cluster reached through the given bootstrap.servers value.</summary>
        public static LocalCluster Start(string bootstrapServers)
        {
            lock (Clusters) return Clusters[bootstrapServers] = new LocalCluster();
        }

        internal static LocalCluster Find(string bootstrapServers)
        {
            lock (Clusters) return bootstrapServers != null && Clusters.TryGetValue(bootstrapServers, out var c) ? c : null;
        }

        /// <summary>Clients must then connect over SASL with this mechanism, username and password.</summary>
        public LocalCluster RequireSasl(string mechanism, string username, string password)
        {
            Credentials = new[] { mechanism, username, password };
            return this;
        }

        /// <summary>Adds a partition of a topic with its low and high watermarks.</summary>
        public LocalCluster Partition(string topic, int partition, long low, long high)
        {
            Watermarks[new TopicPartition(topic, partition)] = new[] { low, high };
            return this;
        }

        /// <summary>Adds a member to a group, which makes the group Stable.</summary>
        public LocalCluster Member(string groupId, string host, string clientId, string consumerId, params TopicPartition[] assigned)
        {
            GroupOf(groupId).Members.Add(new Member(host, clientId, consumerId, assigned));
            return this;
        }

        /// <summary>Commits a group's offset on a partition, as a consumer of the group would.</summary>
        public LocalCluster Commit(string groupId, string topic, int partition, long offset)
        {
            GroupOf(groupId).Offsets[new TopicPartition(topic, partition)] = offset;
            return this;
        }

        /// <summary>The group's committed offset on a partition, or null.</summary>
        public long? Committed(string groupId, string topic, int partition) =>
            Groups.TryGetValue(groupId, out var g) && g.Offsets.TryGetValue(new TopicPartition(topic, partition), out var o) ? o : null;

        internal Group GroupOf(string groupId)
        {
            if (!Groups.TryGetValue(groupId, out var group)) Groups[groupId] = group = new Group();
            return group;
        }
    }

    internal sealed class Group
    {
        public readonly List<Member> Members = new();
        public readonly Dictionary<TopicPartition, long> Offsets = new();

        public ConsumerGroupState State => Members.Any() ? ConsumerGroupState.STABLE : ConsumerGroupState.EMPTY;
    }

    internal sealed record Member(string Host, string ClientId, string ConsumerId, TopicPartition[] Assigned);
}
