using System.Collections.Generic;
using com.tellavex.jkafka;
using com.tellavex.jkafka.dto.streammetrics;
using JmxStandIn;
using Xunit;

namespace Comtellavex.Tests
{
    public class JmxApiTests
    {
        private static LocalMBeanServer Broker(int port, string user = null, string password = null) =>
            LocalMBeanServer.Start("broker", port, user, password)
                .Register("kafka.server:type=ReplicaManager,name=UnderReplicatedPartitions",
                    new Dictionary<string, object> { ["Value"] = java.lang.Integer.valueOf(3) })
                .Register("kafka.server:type=KafkaRequestHandlerPool,name=RequestHandlerAvgIdlePercent",
                    new Dictionary<string, object> { ["MeanRate"] = java.lang.Double.valueOf(0.0001) })
                .Register("kafka.server:type=BrokerTopicMetrics,name=MessagesInPerSec", new Dictionary<string, object>
                {
                    ["Count"] = java.lang.Long.valueOf(77), ["FifteenMinuteRate"] = java.lang.Double.valueOf(1),
                    ["FiveMinuteRate"] = java.lang.Double.valueOf(2), ["RateUnit"] = java.util.concurrent.TimeUnit.SECONDS,
                    ["OneMinuteRate"] = java.lang.Double.valueOf(3), ["EventType"] = "messages", ["MeanRate"] = java.lang.Double.valueOf(4)
                });

        [Fact]
        public void BrokerMetricsAreReadAndMissingMBeansGiveNull()
        {
            Broker(9101);
            var jmx = new JmxApi("broker", 9101, null, null);
            Assert.Equal("3", jmx.underReplicatedPartitions().getValue().toString());
            Assert.Equal("1.0E-4", jmx.requestHandlerAvgIdlePercent().getMeanRate().toString());
            var messages = jmx.messagesInPerSec();
            Assert.Equal(("77", "SECONDS", "3.0"), (messages.getCount().toString(), messages.getRateUnit().toString(), messages.getOneMinuteRate().toString()));
            Assert.Null(jmx.activeControllerCount());
            Assert.Null(jmx.operatingSystem());
            jmx.close();
        }

        [Fact]
        public void StreamMetricsListsEveryStreamsClient()
        {
            var server = LocalMBeanServer.Start("streams", 9102);
            foreach (var client in new[] { "app-1", "app-2" })
                server.Register("kafka.streams:type=stream-metrics,client-id=" + client, new Dictionary<string, object>
                {
                    ["topology-description"] = "Topologies:", ["version"] = "3.7.0", ["application-id"] = "app",
                    ["commit-id"] = "c1", ["alive-stream-threads"] = java.lang.Integer.valueOf(2),
                    ["failed-stream-threads"] = java.lang.Double.valueOf(1)
                });
            server.Register("kafka.streams:type=stream-thread-metrics,thread-id=t1", new Dictionary<string, object>());
            var list = new JmxApi("streams", 9102, null, null).StreamMetrics();
            Assert.Equal(2, list.size());
            var first = (SMetrics)list.get(0);
            Assert.StartsWith("app-", first.getClientId());
            Assert.Equal(("app", "2", "1.0"), (first.getApplicationId(), first.getAliveStreamThreads().toString(), first.getFailedStreamThreads().toString()));
        }

        [Fact]
        public void ConnectingFailsOnAnUnregisteredPortOrWrongCredentials()
        {
            Broker(9103, "monitor", "pw");
            Assert.Throws<System.IO.IOException>(() => new JmxApi("broker", 9199, null, null));
            Assert.Throws<System.Security.SecurityException>(() => new JmxApi("broker", 9103, "monitor", "nope"));
            Assert.Throws<System.Security.SecurityException>(() => new JmxApi("broker", 9103, null, null));
            Assert.NotNull(new JmxApi("broker", 9103, "monitor", "pw").underReplicatedPartitions());
        }
    }
}
