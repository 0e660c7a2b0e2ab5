using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JmxStandIn;
using KafkaAssistant.Utils;
using KafkaAssistant.ViewModels.Kafka;
using Xunit;

namespace KafkaAssistant.Tests
{
    public class MetricsAndStreamsTests
    {
        private const string Topology = "Topologies:\n   Sub-topology: 0\n    Source: KSTREAM-SOURCE-0000000000 (topics: [orders])\n" +
                                        "      --> KSTREAM-SINK-0000000001\n    Sink: KSTREAM-SINK-0000000001 (topic: totals)\n" +
                                        "      <-- KSTREAM-SOURCE-0000000000\n";

        private static Dictionary<string, object> Rates(long count) => new()
        {
            ["Count"] = java.lang.Long.valueOf(count), ["FifteenMinuteRate"] = java.lang.Double.valueOf(1.5),
            ["FiveMinuteRate"] = java.lang.Double.valueOf(2.5), ["RateUnit"] = java.util.concurrent.TimeUnit.SECONDS,
            ["OneMinuteRate"] = java.lang.Double.valueOf(3.5), ["EventType"] = "bytes", ["MeanRate"] = java.lang.Double.valueOf(4.5)
        };

        private static void Broker(int port, int partitions)
        {
            var server = LocalMBeanServer.Start("127.0.0.1", port)
                .Register("kafka.server:type=ReplicaManager,name=PartitionCount", new Dictionary<string, object> { ["Value"] = java.lang.Integer.valueOf(partitions) })
                .Register("kafka.server:type=ReplicaManager,name=LeaderCount", new Dictionary<string, object> { ["Value"] = java.lang.Integer.valueOf(7) })
                .Register("kafka.server:type=KafkaRequestHandlerPool,name=RequestHandlerAvgIdlePercent", new Dictionary<string, object> { ["MeanRate"] = java.lang.Double.valueOf(0.75) });
            foreach (var name in new[] { "BytesInPerSec", "BytesOutPerSec" })
                server.Register("kafka.server:type=BrokerTopicMetrics,name=" + name, Rates(10));
            server.Register("kafka.server:type=BrokerTopicMetrics,name=MessagesInPerSec", Rates(3_000_000_000));
        }

        private static bool WaitFor(System.Func<bool> condition)
        {
            for (var i = 0; i < 50 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void SamplingOverJmxPutsEachSampleInTheNewestSlot()
        {
            Broker(19991, 12);
            using var broker = new BrokerMetadataModel { Host = "127.0.0.1", JmxPort = "19991", TypeIndex = 0, AuthenticateIndex = 0, SelectedIndex = 2 };
            var last = broker.Times.Last();
            broker.StartSampling();
            Assert.True(WaitFor(() => broker.PartitionCountDataPoints.Last() == 12));
            broker.StopSampling();
            Assert.Equal(7, broker.LeaderCountDataPoints.Last());
            Assert.Equal(0.75, broker.RequestHandlerAvgIdlePercentDataPoints.Last());
            Assert.Equal(3.5, broker.BytesInPerMinDataPoints.Last());
            Assert.Equal(3_000_000_000, broker.BrokerModel.MessagesInPerSecModel.Count);
            Assert.Equal(-1, broker.BrokerModel.ActiveControllerCount);
            Assert.True(broker.Times.Last() > last);
            Assert.Equal(last, broker.Times[^2]);
        }

        [Fact]
        public void SamplingStopsWithoutAUsablePort()
        {
            using var noPort = new BrokerMetadataModel { Host = "127.0.0.1", SelectedIndex = 2 };
            noPort.StartSampling();
            using var badPort = new BrokerMetadataModel { Host = "127.0.0.1", JmxPort = "jmx", TypeIndex = 0, SelectedIndex = 2 };
            badPort.StartSampling();
            Assert.True(WaitFor(() => noPort.SelectedIndex == 3 && badPort.SelectedIndex == 3));
            Assert.All(badPort.PartitionCountDataPoints, p => Assert.Equal(0, p));
        }

        [Fact]
        public void StreamApplicationInstancesAreReadWithTheirTopologyImage()
        {
            LocalMBeanServer.Start("127.0.0.1", 19992, "monitor", "pw")
                .Register("kafka.streams:type=stream-metrics,client-id=totals-1", new Dictionary<string, object>
                {
                    ["topology-description"] = Topology, ["version"] = "3.7.0", ["application-id"] = "totals",
                    ["commit-id"] = "c0ffee", ["alive-stream-threads"] = java.lang.Integer.valueOf(3),
                    ["failed-stream-threads"] = java.lang.Double.valueOf(1)
                });
            var app = new StreamAppModel { Host = "127.0.0.1", Port = 19992 };
            using (var service = new MetricsServiceJmx(app.Host, app.Port, "monitor", "pw"))
                service.BuildStreamAppModel(app);
            var instance = Assert.Single(app.StreamMetricsModels);
            Assert.Equal(("totals-1", "totals", 3, 1.0), (instance.ClientId, instance.ApplicationId, instance.AliveStreamThreads, instance.FailedStreamThreads));
            var png = TopologyUtil.Topology2Image(instance.Topology);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
        }
    }
}
