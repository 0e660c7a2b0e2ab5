/*
 * Runs AdminClient against two local clusters and JmxApi against a local MBean server, printing
 * each result. The first cluster holds two partitions of orders, a group billing with a member and
 * commits, and a group audit with commits only. The second cluster accepts SCRAM-SHA-256 logins.
 * The admin calls run in order: listings, three resets of audit, a reset of billing inside a try,
 * then deletion of audit.
 */
using System;
using System.Collections.Generic;
using com.tellavex.admin;
using com.tellavex.jkafka;
using JmxStandIn;
using KafkaStandIn;
using org.apache.kafka.common;

// Sets up a stand-in Kafka cluster and a stand-in JMX server, then runs each of 003's jobs on them.
LocalCluster.Start("localhost:9092")
    .Partition("orders", 0, 100, 250).Partition("orders", 1, 0, 40)
    .Member("billing", "/127.0.0.1", "billing-1", "billing-1-abc", new TopicPartition("orders", 0))
    .Commit("billing", "orders", 0, 180).Commit("billing", "orders", 1, 30)
    .Commit("audit", "orders", 0, 120);
// The sasl client below is switched to SCRAM-SHA-256 before init, so the mechanism in effect at
// init is the one this cluster requires. The PLAIN setting only feeds the first printed JAAS
// string.
LocalCluster.Start("localhost:9093").RequireSasl("SCRAM-SHA-256", "admin", "secret");

var admin = new AdminClient("localhost:9092");
admin.init(null, null);
var sasl = new AdminClient("localhost:9093");
sasl.setSecurityProtocol("SASL_PLAINTEXT");
sasl.setSaslMechanism("PLAIN");
sasl.setSaslUsername("admin");
sasl.setSaslPassword("secret");
Console.WriteLine("PLAIN JAAS: " + sasl.getSaslJaasConfig(null, null));
sasl.setSaslMechanism("SCRAM-SHA-256");
Console.WriteLine("SCRAM JAAS: " + sasl.getSaslJaasConfig(null, null));
sasl.init(null, null);
Console.WriteLine("SASL cluster groups: " + sasl.getConsumerGroupInfo());

Console.WriteLine("All groups: " + admin.getConsumerGroupInfo());
Console.WriteLine("Group audit: " + admin.getConsumerGroupInfo("audit"));
admin.resetConsumerGroupOffset("audit", "orders", 0, 150L);
Console.WriteLine("audit reset to 150: " + admin.getConsumerGroupInfo("audit"));
admin.resetConsumerGroupOffset("audit", "orders", 0, AdminClient.EARLIEST);
Console.WriteLine("audit reset to earliest: " + admin.getConsumerGroupInfo("audit"));
admin.resetConsumerGroupOffset("audit", "orders", 0, AdminClient.LATEST);
Console.WriteLine("audit reset to latest: " + admin.getConsumerGroupInfo("audit"));
try
{
    // billing has a member assigned orders partition 0, so this reset is wrapped in a try, and its
    // exception message is printed instead of ending the run.
    admin.resetConsumerGroupOffset("billing", "orders", 0, 0L);
}
catch (Exception e)
{
    Console.WriteLine("Reset of the active group billing: " + e.Message);
}
admin.DeleteConsumerGroup("audit");
// keySetText, defined at the end, turns the java.util.Map of groups into readable text.
Console.WriteLine("Groups after deleting audit: " + admin.getConsumerGroupInfo().keySetText());
admin.close();

// These credentials are the ones passed to JmxApi below; because the username is not empty, JmxApi
// sends them when it connects.
LocalMBeanServer.Start("localhost", 9999, "monitor", "pw")
    .Register("java.lang:type=OperatingSystem", new Dictionary<string, object>
    {
        ["OpenFileDescriptorCount"] = java.lang.Long.valueOf(180), ["MaxFileDescriptorCount"] = java.lang.Long.valueOf(4096),
        ["CommittedVirtualMemorySize"] = java.lang.Long.valueOf(1L << 32), ["TotalSwapSpaceSize"] = java.lang.Long.valueOf(0),
        ["FreeSwapSpaceSize"] = java.lang.Long.valueOf(0), ["ProcessCpuTime"] = java.lang.Long.valueOf(52_000_000_000),
        ["FreePhysicalMemorySize"] = java.lang.Long.valueOf(1L << 30), ["TotalPhysicalMemorySize"] = java.lang.Long.valueOf(1L << 33),
        ["SystemCpuLoad"] = java.lang.Double.valueOf(0.25), ["ProcessCpuLoad"] = java.lang.Double.valueOf(0.0001),
        ["Arch"] = "amd64", ["SystemLoadAverage"] = java.lang.Double.valueOf(1.5), ["Version"] = "6.1",
        ["AvailableProcessors"] = java.lang.Integer.valueOf(8), ["Name"] = "Linux"
    })
    .Register("kafka.controller:type=KafkaController,name=ActiveControllerCount", new Dictionary<string, object> { ["Value"] = java.lang.Integer.valueOf(1) })
    .Register("kafka.server:type=ReplicaManager,name=PartitionCount", new Dictionary<string, object> { ["Value"] = java.lang.Integer.valueOf(42) })
    .Register("kafka.server:type=BrokerTopicMetrics,name=BytesInPerSec", new Dictionary<string, object>
    {
        ["Count"] = java.lang.Long.valueOf(123456), ["FifteenMinuteRate"] = java.lang.Double.valueOf(10.5),
        ["FiveMinuteRate"] = java.lang.Double.valueOf(12.0), ["RateUnit"] = java.util.concurrent.TimeUnit.SECONDS,
        ["OneMinuteRate"] = java.lang.Double.valueOf(15.25), ["EventType"] = "bytes", ["MeanRate"] = java.lang.Double.valueOf(11.0)
    })
    .Register("kafka.streams:type=stream-metrics,client-id=orders-app-1", new Dictionary<string, object>
    {
        ["topology-description"] = "Topologies:\n   Sub-topology: 0\n    Source: KSTREAM-SOURCE-0000000000 (topics: [orders])\n      --> none\n",
        ["version"] = "3.7.0", ["application-id"] = "orders-app", ["commit-id"] = "abc123",
        ["alive-stream-threads"] = java.lang.Integer.valueOf(2), ["failed-stream-threads"] = java.lang.Double.valueOf(0)
    });

var jmx = new JmxApi("localhost", 9999, "monitor", "pw");
Console.WriteLine("Operating system: " + jmx.operatingSystem());
Console.WriteLine("Active controllers: " + jmx.activeControllerCount());
Console.WriteLine("Partitions: " + jmx.partitionCount());
// No LeaderCount MBean is registered, so leaderCount gives null. C# concatenation would print null
// as an empty string, hence the explicit "null".
Console.WriteLine("Leaders (not registered): " + (jmx.leaderCount()?.toString() ?? "null"));
Console.WriteLine("Bytes in: " + jmx.bytesInPerSec());
// Prints the java.util.List from StreamMetrics, which should hold one SMetrics for the single
// stream-metrics MBean registered, with client-id orders-app-1.
Console.WriteLine("Stream metrics: " + jmx.StreamMetrics());
jmx.close();

static class MapText
{
    /// <summary>
    /// Walks the map's entries and casts each key to string, so a non-string key throws
    /// InvalidCastException. Keys appear in the map's iteration order; for example, keys billing
    /// and audit give "[billing, audit]".
    /// </summary>
    public static string keySetText(this java.util.Map map)
    {
        var keys = new List<string>();
        var iterator = map.entrySet().iterator();
        while (iterator.hasNext()) keys.Add((string)((java.util.Map.Entry)iterator.next()).getKey());
        return "[" + string.Join(", ", keys) + "]";
    }
}
