// Stand-in for the Kafka Java client's admin API (org.apache.kafka.*) as 003_comtellavex calls it.
// It holds no network client: each call reads or changes the in-memory LocalCluster that
// bootstrap.servers names, and answers through futures as the real client does.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using KafkaStandIn;
using org.apache.kafka.clients.consumer;
using org.apache.kafka.common;

namespace org.apache.kafka.common
{
    public class KafkaException(string message) : java.lang.RuntimeException(message);

    /// <summary>A completed result; get() returns its value or throws its failure.</summary>
    public sealed class KafkaFuture : java.lang.Object
    {
        private readonly object value;
        private readonly Exception failure;

        private KafkaFuture(object value, Exception failure)
        {
            this.value = value;
            this.failure = failure;
        }

        /// <summary>
        /// The work runs at once, inside the admin call, and only a KafkaException is kept as the
        /// failure; any other exception escapes from the admin call itself, whereas the real client
        /// sends its requests asynchronously.
        /// </summary>
        internal static KafkaFuture Of(Func<object> compute)
        {
            try
            {
                return new KafkaFuture(compute(), null);
            }
            catch (KafkaException e)
            {
                return new KafkaFuture(null, e);
            }
        }

        /// <summary>
        /// Throws the stored KafkaException itself, where the real KafkaFuture.get wraps the
        /// failure in an ExecutionException.
        /// </summary>
        public object get() => failure == null ? value : throw failure;
    }

    public sealed class TopicPartition(string topicName, int partitionId) : java.lang.Object
    {
        public string topic() => topicName;

        public int partition() => partitionId;

        public override bool equals(object obj) => obj is TopicPartition other && other.topic() == topicName && other.partition() == partitionId;

        public override int hashCode() => HashCode.Combine(topicName, partitionId);

        public override string toString() => topicName + "-" + partitionId;
    }

    /// <summary>Java enum of consumer group states, printed as Kafka prints them.</summary>
    public sealed class ConsumerGroupState : java.lang.Object
    {
        /// <summary>
        /// Only three states exist here; Kafka's enum also has UNKNOWN, PREPARING_REBALANCE and
        /// COMPLETING_REBALANCE.
        /// </summary>
        public static readonly ConsumerGroupState STABLE = new("Stable");
        public static readonly ConsumerGroupState DEAD = new("Dead");
        public static readonly ConsumerGroupState EMPTY = new("Empty");

        private readonly string text;

        private ConsumerGroupState(string text)
        {
            this.text = text;
        }

        public override string toString() => text;
    }
}

namespace org.apache.kafka.clients.consumer
{
    public class OffsetAndMetadata(long committed) : java.lang.Object
    {
        public long offset() => committed;
    }
}

namespace org.apache.kafka.clients.admin
{
    public class AdminClient : java.lang.Object
    {
        private readonly string bootstrapServers;
        private readonly string[] credentials;

        private AdminClient(string bootstrapServers, string[] credentials)
        {
            this.bootstrapServers = bootstrapServers;
            this.credentials = credentials;
        }

        /// <summary>
        /// Like the real client, creation does not connect; calls fail when the cluster cannot be
        /// reached or refuses the SASL credentials.
        /// </summary>
        public static AdminClient create(java.util.Map config)
        {
            // A missing bootstrap.servers is not checked here, where the real create throws a
            // ConfigException.
            var jaas = config.get("sasl.jaas.config") as string;
            var user = jaas == null ? null : Regex.Match(jaas, "username=\"([^\"]*)\"").Groups[1].Value;
            var password = jaas == null ? null : Regex.Match(jaas, "password=\"([^\"]*)\"").Groups[1].Value;
            var sasl = (config.get("security.protocol") as string)?.StartsWith("SASL_") == true
                ? new[] { config.get("sasl.mechanism") as string, user, password }
                : null;
            return new AdminClient(config.get("bootstrap.servers") as string, sasl);
        }

        private LocalCluster Cluster()
        {
            // An unknown bootstrap value fails at once here, where the real client retries until
            // its timeout runs out.
            var cluster = LocalCluster.Find(bootstrapServers)
                          ?? throw new KafkaException("Timed out waiting for a node assignment. Call: " + bootstrapServers);
            if (cluster.Credentials != null && (credentials == null || !cluster.Credentials.SequenceEqual(credentials)))
                throw new KafkaException("Authentication failed during authentication due to invalid credentials with SASL mechanism");
            return cluster;
        }

        private static java.util.ArrayList ListOf(System.Collections.Generic.IEnumerable<object> items)
        {
            var list = new java.util.ArrayList();
            foreach (var item in items) list.add(item);
            return list;
        }

        private static System.Collections.Generic.IEnumerable<(object Key, object Value)> Entries(java.util.Map map)
        {
            var iterator = map.entrySet().iterator();
            while (iterator.hasNext())
            {
                var entry = (java.util.Map.Entry)iterator.next();
                yield return (entry.getKey(), entry.getValue());
            }
        }

        private static System.Collections.Generic.IEnumerable<object> Items(java.util.Collection collection)
        {
            var iterator = collection.iterator();
            while (iterator.hasNext()) yield return iterator.next();
        }

        public ListConsumerGroupsResult listConsumerGroups() => new(KafkaFuture.Of(() =>
        {
            var cluster = Cluster();
            lock (cluster) return ListOf(cluster.Groups.Keys.Select(g => (object)new ConsumerGroupListing(g)));
        }));

        /// <summary>An unknown group is described as Dead with no members, as Kafka does.</summary>
        public DescribeConsumerGroupsResult describeConsumerGroups(java.util.Collection groupIds) => new(KafkaFuture.Of(() =>
        {
            var cluster = Cluster();
            var result = new java.util.HashMap();
            lock (cluster)
                foreach (string groupId in Items(groupIds))
                {
                    cluster.Groups.TryGetValue(groupId, out var group);
                    var members = ListOf(group?.Members.Select(m =>
                    {
                        var assigned = new java.util.HashSet();
                        foreach (var tp in m.Assigned) assigned.add(tp);
                        return (object)new MemberDescription(m.ConsumerId, m.ClientId, m.Host, new MemberAssignment(assigned));
                    }) ?? Enumerable.Empty<object>());
                    result.put(groupId, new ConsumerGroupDescription(members, group?.State ?? ConsumerGroupState.DEAD));
                }
            return result;
        }));

        public ListConsumerGroupOffsetsResult listConsumerGroupOffsets(string groupId) => new(KafkaFuture.Of(() =>
        {
            var cluster = Cluster();
            var result = new java.util.HashMap();
            lock (cluster)
                if (cluster.Groups.TryGetValue(groupId, out var group))
                    foreach (var offset in group.Offsets) result.put(offset.Key, new OffsetAndMetadata(offset.Value));
            return result;
        }));

        public ListOffsetsResult listOffsets(java.util.Map topicPartitionOffsets) => new(KafkaFuture.Of(() =>
        {
            var cluster = Cluster();
            var result = new java.util.HashMap();
            lock (cluster)
                foreach (var (key, spec) in Entries(topicPartitionOffsets))
                {
                    var tp = (TopicPartition)key;
                    var marks = (cluster.Watermarks.TryGetValue(tp, out var m) ? m : null)
                                ?? throw new KafkaException("This server does not host this topic-partition: " + tp);
                    // Any spec other than earliest reads the high watermark; the real OffsetSpec
                    // also has forTimestamp and maxTimestamp, which this stub lacks.
                    result.put(tp, new ListOffsetsResult.ListOffsetsResultInfo(spec == OffsetSpec.earliest() ? marks[0] : marks[1]));
                }
            return result;
        }));

        /// <summary>Commits the offsets; refused while the group has members, as the coordinator does.</summary>
        public AlterConsumerGroupOffsetsResult alterConsumerGroupOffsets(string groupId, java.util.Map offsets) => new(KafkaFuture.Of(() =>
        {
            var cluster = Cluster();
            lock (cluster)
            {
                if (cluster.Groups.TryGetValue(groupId, out var group) && group.Members.Any())
                    throw new KafkaException("UnknownMemberIdException: the group " + groupId + " has active members");
                foreach (var (key, _) in Entries(offsets))
                    if (!cluster.Watermarks.ContainsKey((TopicPartition)key))
                        throw new KafkaException("This server does not host this topic-partition: " + key);
                group = cluster.GroupOf(groupId);
                foreach (var (key, value) in Entries(offsets))
                    group.Offsets[(TopicPartition)key] = ((OffsetAndMetadata)value).offset();
            }
            return null;
        }));

        /// <summary>Removes the groups; an unknown or non-empty group fails the whole call.</summary>
        public DeleteConsumerGroupsResult deleteConsumerGroups(java.util.Collection groupIds) => new(KafkaFuture.Of(() =>
        {
            var cluster = Cluster();
            lock (cluster)
            {
                // One unknown or non-empty group stops the whole call before anything is removed,
                // where Kafka still deletes the other groups and reports failures per group.
                foreach (string groupId in Items(groupIds))
                {
                    if (!cluster.Groups.TryGetValue(groupId, out var group))
                        throw new KafkaException("GroupIdNotFoundException: The group id does not exist: " + groupId);
                    if (group.Members.Any())
                        throw new KafkaException("GroupNotEmptyException: The group is not empty: " + groupId);
                }
                foreach (string groupId in Items(groupIds)) cluster.Groups.Remove(groupId);
            }
            return null;
        }));

        /// <summary>
        /// Does nothing here, as no connection is held.
        /// </summary>
        public void close()
        {
        }
    }

    public class ListConsumerGroupsResult(KafkaFuture future) : java.lang.Object
    {
        public KafkaFuture all() => future;
    }

    public class DescribeConsumerGroupsResult(KafkaFuture future) : java.lang.Object
    {
        public KafkaFuture all() => future;
    }

    public class ListConsumerGroupOffsetsResult(KafkaFuture offsets) : java.lang.Object
    {
        public KafkaFuture partitionsToOffsetAndMetadata() => offsets;
    }

    public class ListOffsetsResult(KafkaFuture future) : java.lang.Object
    {
        public KafkaFuture all() => future;

        public class ListOffsetsResultInfo(long value) : java.lang.Object
        {
            public long offset() => value;
        }
    }

    public class AlterConsumerGroupOffsetsResult(KafkaFuture future) : java.lang.Object
    {
        public KafkaFuture all() => future;
    }

    public class DeleteConsumerGroupsResult(KafkaFuture future) : java.lang.Object
    {
        public KafkaFuture all() => future;
    }

    public class ConsumerGroupListing(string id) : java.lang.Object
    {
        public string groupId() => id;
    }

    public class ConsumerGroupDescription(java.util.Collection memberList, ConsumerGroupState groupState) : java.lang.Object
    {
        public java.util.Collection members() => memberList;

        public ConsumerGroupState state() => groupState;
    }

    public class MemberDescription(string memberId, string client, string clientHost, MemberAssignment memberAssignment) : java.lang.Object
    {
        public string consumerId() => memberId;

        public string clientId() => client;

        public string host() => clientHost;

        public MemberAssignment assignment() => memberAssignment;
    }

    public class MemberAssignment(java.util.Set assigned) : java.lang.Object
    {
        public java.util.Set topicPartitions() => assigned;
    }

    public sealed class OffsetSpec : java.lang.Object
    {
        private static readonly OffsetSpec Earliest = new();
        private static readonly OffsetSpec Latest = new();

        public static OffsetSpec earliest() => Earliest;

        public static OffsetSpec latest() => Latest;
    }
}
