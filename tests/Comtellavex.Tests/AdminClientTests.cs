using System;
using com.tellavex.admin;
using com.tellavex.admin.dto;
using KafkaStandIn;
using org.apache.kafka.common;
using Xunit;

namespace Comtellavex.Tests
{
    public class AdminClientTests
    {
        /// <summary>
        /// Start replaces any cluster under the same servers value, so each test uses its own value
        /// to keep its fixture apart.
        /// </summary>
        private static AdminClient Connect(string servers)
        {
            // billing has two members, so it is Stable; audit has only a commit, so it is Empty
            // with no members.
            LocalCluster.Start(servers)
                .Partition("orders", 0, 100, 250).Partition("orders", 1, 0, 40)
                .Member("billing", "/10.0.0.5", "billing-1", "m-1", new TopicPartition("orders", 1))
                .Member("billing", "/10.0.0.6", "billing-2", "m-2", new TopicPartition("orders", 0))
                .Commit("billing", "orders", 0, 180).Commit("billing", "orders", 1, 30)
                .Commit("audit", "orders", 0, 120);
            var admin = new AdminClient(servers);
            admin.init(null, null);
            return admin;
        }

        private static ConsumerGroupInfo Group(java.util.Map infos, string id) => (ConsumerGroupInfo)infos.get(id);

        private static GroupTopicPartitionOffset Offset(ConsumerGroupInfo info, int partition)
        {
            var iterator = info.getGroupTopicPartitionOffsets().iterator();
            while (iterator.hasNext())
                if (iterator.next() is GroupTopicPartitionOffset o && o.getPartitionId() == partition) return o;
            return null;
        }

        [Fact]
        public void AllGroupsCarryMembersOffsetsWatermarksLagAndOwners()
        {
            using var admin = Connect("all:9092");
            var infos = admin.getConsumerGroupInfo();
            Assert.Equal(2, infos.size());
            var billing = Group(infos, "billing");
            Assert.Equal(2, billing.getGroupMembers().size());
            var p0 = Offset(billing, 0);
            // Lag is the high watermark less the committed offset: 250 - 180 = 70. Member m-2 owns
            // it because it is assigned orders-0.
            Assert.Equal((100L, 250L, 180L, 70L), (p0.getStart(), p0.getEnd(), p0.getOffset(), p0.getLag()));
            Assert.Equal("m-2", p0.getMemberId());
            Assert.Equal("billing-1", Offset(billing, 1).getClientId());
            // No member of audit holds orders-0, so the partition has no owner.
            Assert.Null(Offset(Group(infos, "audit"), 0).getMemberId());
        }

        [Fact]
        public void OneGroupAndAnUnknownGroup()
        {
            using var admin = Connect("one:9092");
            var audit = Group(admin.getConsumerGroupInfo("audit"), "audit");
            Assert.Equal(120L, Offset(audit, 0).getOffset());
            var missing = Group(admin.getConsumerGroupInfo("nobody"), "nobody");
            Assert.Equal(0, missing.getGroupMembers().size());
            Assert.Equal(0, missing.getGroupTopicPartitionOffsets().size());
        }

        [Fact]
        public void ResetToNumberEarliestAndLatestCommitsOffsets()
        {
            var cluster = LocalCluster.Start("reset:9092").Partition("orders", 0, 100, 250).Commit("audit", "orders", 0, 120);
            using var admin = new AdminClient("reset:9092");
            admin.init(null, null);
            admin.resetConsumerGroupOffset("audit", "orders", 0, 130L);
            Assert.Equal(130L, cluster.Committed("audit", "orders", 0));
            // EARLIEST takes the low watermark (100) and LATEST the high one (250).
            admin.resetConsumerGroupOffset("audit", "orders", 0, AdminClient.EARLIEST);
            Assert.Equal(100L, cluster.Committed("audit", "orders", 0));
            admin.resetConsumerGroupOffset("audit", "orders", 0, AdminClient.LATEST);
            Assert.Equal(250L, cluster.Committed("audit", "orders", 0));
        }

        [Fact]
        public void ResetIsRefusedForActiveGroupsAndOtherOffsetWords()
        {
            using var admin = Connect("refuse:9092");
            // billing has active members, so its reset is refused.
            var e = Assert.Throws<java.lang.RuntimeException>(() => admin.resetConsumerGroupOffset("billing", "orders", 0, 0L));
            Assert.Contains("current state is Stable", e.Message);
            Assert.Throws<java.lang.IllegalArgumentException>(() => admin.resetConsumerGroupOffset("audit", "orders", 0, "middle"));
        }

        [Fact]
        public void DeleteRemovesTheGroup()
        {
            using var admin = Connect("delete:9092");
            admin.DeleteConsumerGroup("audit");
            Assert.False(admin.getConsumerGroupInfo().containsKey("audit"));
        }

        [Fact]
        public void SaslSettingsReachTheClusterAndUnknownMechanismsFail()
        {
            LocalCluster.Start("sasl:9093").RequireSasl("SCRAM-SHA-512", "admin", "secret");
            var admin = new AdminClient("sasl:9093");
            admin.setSecurityProtocol("SASL_PLAINTEXT");
            admin.setSaslUsername("admin");
            admin.setSaslPassword("secret");
            admin.setSaslMechanism("PLAIN");
            Assert.Equal("my.Plain required username=\"admin\" password=\"secret\";", admin.getSaslJaasConfig("my.Plain", null));
            admin.setSaslMechanism("SCRAM-SHA-512");
            Assert.StartsWith("\"org.apache.kafka.common.security.scram.ScramLoginModule\" required username=\"admin\"",
                admin.getSaslJaasConfig("", null));
            admin.init(null, null);
            Assert.Equal(0, admin.getConsumerGroupInfo().size());
            admin.setSecurityProtocol("SASL_SSL");
            admin.init(null, null);
            Assert.Equal(0, admin.getConsumerGroupInfo().size());
            admin.setSaslPassword("wrong");
            admin.init(null, null);
            // Creating the client does not connect, so the wrong password surfaces only on the
            // first call, not in init.
            Assert.Throws<KafkaException>(() => admin.getConsumerGroupInfo());
            admin.setSaslMechanism("GSSAPI");
            Assert.Throws<java.lang.RuntimeException>(() => admin.init(null, null));
        }
    }
}
