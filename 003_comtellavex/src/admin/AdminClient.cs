/*
 * Wraps an Apache Kafka admin client to report on consumer groups and to change their committed
 * offsets. The constructor takes the bootstrap address and the setters store optional security
 * settings. init then builds the underlying client from them, so it must run before any query.
 * Group queries create one ConsumerGroupInfo per group and hand the map to update. update fills in
 * members from the group descriptions, then committed offsets per partition, then each partition's
 * earliest and latest offsets from getTopicPartitionWater. Every broker call blocks on its future,
 * so a broker error comes back as an exception from get.
 */
namespace com.tellavex.admin;

using IKVM.Attributes;
using IKVM.Runtime;

#pragma warning disable CS1030

/// <summary>
/// close is implemented here, and the explicit Dispose below forwards to it, so either a using
/// block or a direct close call releases the underlying client.
/// </summary>
[Implements(new string[] { "java.io.Closeable" })]
public class AdminClient : java.lang.Object, java.io.Closeable, java.lang.AutoCloseable
{
    // Stays null until init runs. Every query method uses it without a null check, while close
    // skips a null client.
    private org.apache.kafka.clients.admin.AdminClient adminClient;

    // Set only by the constructor and written into the bootstrap.servers property by init.
    private string bootstrapServer;

    // When this is null or empty, init sets neither security.protocol nor any SASL property.
    private string securityProtocol;

    // Picks the login module in getSaslJaasConfig, where only PLAIN, SCRAM-SHA-256 and
    // SCRAM-SHA-512 are accepted.
    private string saslMechanism;

    private string saslUsername;

    private string saslPassword;

    // These are the only two values the string overload of resetConsumerGroupOffset accepts. The
    // match is case-sensitive, so "Earliest" is rejected.
    public const string EARLIEST = "earliest";

    public const string LATEST = "latest";

    // Builds the sasl.jaas.config value from the stored mechanism, user name and password. A
    // non-empty replacement argument takes the place of the quoted default login module class for
    // its mechanism family. For example, mechanism PLAIN with an empty plainLoginModuleReplace
    // yields the quoted PlainLoginModule class followed by required username and password. Any
    // other mechanism, null included, reaches the default branch and throws a RuntimeException.
    public virtual string getSaslJaasConfig(string plainLoginModuleReplace, string scramLoginModuleReplace)
    {
        switch (this.saslMechanism)
        {
            case "PLAIN":
                if (com.tellavex.jkafka.StringUtil.isNullOrEmpty(plainLoginModuleReplace))
                {
                    return java.lang.String.format("\"org.apache.kafka.common.security.plain.PlainLoginModule\" required username=\"%s\" password=\"%s\";", this.saslUsername, this.saslPassword);
                }
                return java.lang.String.format("%s required username=\"%s\" password=\"%s\";", plainLoginModuleReplace, this.saslUsername, this.saslPassword);
            // Both SCRAM variants share one login module here; init carries the hash choice
            // separately in sasl.mechanism.
            case "SCRAM-SHA-256":
            case "SCRAM-SHA-512":
                if (com.tellavex.jkafka.StringUtil.isNullOrEmpty(scramLoginModuleReplace))
                {
                    return java.lang.String.format("\"org.apache.kafka.common.security.scram.ScramLoginModule\" required username=\"%s\" password=\"%s\";", this.saslUsername, this.saslPassword);
                }
                return java.lang.String.format("%s required username=\"%s\" password=\"%s\";", scramLoginModuleReplace, this.saslUsername, this.saslPassword);
            default:
                {
                    throw new java.lang.RuntimeException(java.lang.String.format("未知的 saslMechanism=%s", this.saslMechanism));
                }
        }
    }

    // Only records the bootstrap address; no client is created until init.
    [LineNumberTable(15)]
    public AdminClient(string bootstrapServer)
    {
        this.bootstrapServer = bootstrapServer;
    }

    // Creates the admin client from the stored settings, so the setters must be called first.
    // Setter changes made afterwards do not reach the existing client. The two replacement strings
    // matter only for SASL protocols and go straight to getSaslJaasConfig. For an unsupported
    // mechanism that method throws before any client is created.
    [LineNumberTable(20)]
    public virtual void init(string plainLoginModuleReplace, string scramLoginModuleReplace)
    {
        java.util.Properties properties = new java.util.Properties();
        properties.put("bootstrap.servers", this.bootstrapServer);
        // Any set protocol is passed on; the SASL settings are added for SASL_PLAINTEXT and SASL_SSL.
        if (!com.tellavex.jkafka.StringUtil.isNullOrEmpty(this.securityProtocol))
        {
            properties.put("security.protocol", this.securityProtocol);
            if (java.lang.String.instancehelper_equals(this.securityProtocol, "SASL_PLAINTEXT") || java.lang.String.instancehelper_equals(this.securityProtocol, "SASL_SSL"))
            {
                properties.put("sasl.mechanism", this.saslMechanism);
                properties.put("sasl.jaas.config", this.getSaslJaasConfig(plainLoginModuleReplace, scramLoginModuleReplace));
            }
        }
        this.adminClient = org.apache.kafka.clients.admin.AdminClient.create(properties);
    }

    // Returns a map from every group id the broker lists to its filled ConsumerGroupInfo. Entries
    // are put in the map before update runs, because update only attaches members and offsets to
    // groups already present as keys.
    [LineNumberTable(new byte[]
    {
        34, 134, 108, 113, 102, 127, 0, 105, 105, 112,
        98, 104
    })]
    public virtual java.util.Map getConsumerGroupInfo()
    {
        java.util.HashMap result = new java.util.HashMap();
        org.apache.kafka.clients.admin.ListConsumerGroupsResult listConsumerGroupsResult = this.adminClient.listConsumerGroups();
        // Blocks until the listing completes; if the listing fails, get rethrows and no map is
        // returned.
        java.util.Collection listings = (java.util.Collection)listConsumerGroupsResult.all().get();
        java.util.ArrayList groupIds = new java.util.ArrayList();
        java.util.Iterator iterator = listings.iterator();
        while (iterator.hasNext())
        {
            org.apache.kafka.clients.admin.ConsumerGroupListing listing = (org.apache.kafka.clients.admin.ConsumerGroupListing)iterator.next();
            string groupId = listing.groupId();
            groupIds.add(groupId);
            result.put(groupId, new com.tellavex.admin.dto.ConsumerGroupInfo(groupId));
        }
        this.update(groupIds, result);
        return result;
    }

    // Builds the same kind of map for one group id without listing groups first. When update
    // completes, the result holds exactly that one key.
    [LineNumberTable(new byte[]
    {
        52, 102, 102, 104, 110, 104
    })]
    public virtual java.util.Map getConsumerGroupInfo(string groupId)
    {
        java.util.HashMap result = new java.util.HashMap();
        java.util.ArrayList groupIds = new java.util.ArrayList();
        groupIds.add(groupId);
        result.put(groupId, new com.tellavex.admin.dto.ConsumerGroupInfo(groupId));
        this.update(groupIds, result);
        return result;
    }

    // Fills the given ConsumerGroupInfo values in place, in two passes. The first pass records
    // each described member with its assigned partitions. The second pass lists each group's
    // committed offsets, links each partition to the member that owns it, and adds the earliest
    // and latest offsets. The member pass must come first, because the ownership lookup reads the
    // member lists it builds.
    [LineNumberTable(new byte[]
    {
        62, 109, 113, 127, 4, 109, 99, 106, 143, 109,
        105, 127, 4, 135, 105, 105, 124, 127, 1, 111,
        98, 143, 101, 165, 127, 4, 109, 109, 105, 111,
        115, 103, 103, 103, 127, 9, 110, 111, 111, 142,
        103, 110, 110, 142, 105, 127, 4, 99, 127, 6,
        107, 110, 110, 110, 99, 130, 98, 100, 130, 101,
        106, 133, 108, 127, 4, 127, 9, 127, 26, 117,
        149, 101, 133, 101
    })]
    private void update(java.util.List groupIds, java.util.Map groupInfos)
    {
        // 这一段是用 consumer 的接口获取该组每个成员消费的分区
        org.apache.kafka.clients.admin.DescribeConsumerGroupsResult describeConsumerGroupsResult = this.adminClient.describeConsumerGroups(groupIds);
        // Blocks until every requested group is described; the result maps each group id to its
        // description.
        java.util.Map descriptions = (java.util.Map)describeConsumerGroupsResult.all().get();
        java.util.Iterator iterator = descriptions.entrySet().iterator();
        while (iterator.hasNext())
        {
            java.util.Map.Entry entry = (java.util.Map.Entry)iterator.next();
            string groupId = (string)entry.getKey();
            // Stays null for a described group that has no entry in groupInfos, and that group's
            // members are then skipped.
            com.tellavex.admin.dto.ConsumerGroupInfo consumerGroupInfo = null;
            if (groupInfos.containsKey(groupId))
            {
                consumerGroupInfo = (com.tellavex.admin.dto.ConsumerGroupInfo)groupInfos.get(groupId);
            }
            org.apache.kafka.clients.admin.ConsumerGroupDescription groupDescription = (org.apache.kafka.clients.admin.ConsumerGroupDescription)entry.getValue();
            java.util.Collection members = groupDescription.members();
            java.util.Iterator memberIterator = members.iterator();
            while (memberIterator.hasNext())
            {
                org.apache.kafka.clients.admin.MemberDescription description = (org.apache.kafka.clients.admin.MemberDescription)memberIterator.next();
                if (consumerGroupInfo != null)
                {
                    org.apache.kafka.clients.admin.MemberAssignment memberAssignment = description.assignment();
                    java.util.Set topicPartitions = memberAssignment.topicPartitions();
                    // Each member gets its own GroupMember holding every partition of its current
                    // assignment. A member with an empty assignment is still added, with an empty
                    // list.
                    com.tellavex.admin.dto.GroupMember groupMember = new com.tellavex.admin.dto.GroupMember(description.host(), description.clientId(), description.consumerId());
                    java.util.Iterator partitionIterator = topicPartitions.iterator();
                    while (partitionIterator.hasNext())
                    {
                        org.apache.kafka.common.TopicPartition topicPartition = (org.apache.kafka.common.TopicPartition)partitionIterator.next();
                        groupMember.getTopicPartitions().add(topicPartition);
                    }
                    consumerGroupInfo.getGroupMembers().add(groupMember);
                }
            }
        }

        // The second pass iterates groupInfos rather than the descriptions, so it sends one
        // listConsumerGroupOffsets request per requested group.
        iterator = groupInfos.entrySet().iterator();
        while (iterator.hasNext())
        {
            java.util.Map.Entry entry = (java.util.Map.Entry)iterator.next();
            string groupId = (string)entry.getKey();
            com.tellavex.admin.dto.ConsumerGroupInfo groupInfo = (com.tellavex.admin.dto.ConsumerGroupInfo)entry.getValue();
            java.util.List offsets = groupInfo.getGroupTopicPartitionOffsets();
            org.apache.kafka.clients.admin.ListConsumerGroupOffsetsResult listConsumerGroupOffsetsResult = this.adminClient.listConsumerGroupOffsets(groupId);
            // Maps each partition that has a committed offset to that offset. A partition the
            // group never committed produces no row.
            java.util.Map committed = (java.util.Map)listConsumerGroupOffsetsResult.partitionsToOffsetAndMetadata().get();
            if (committed != null)
            {
                // These two maps hold the same partitions, one asking for the earliest offset and
                // one for the latest. That lets getTopicPartitionWater fetch both bounds for all
                // committed partitions in two requests.
                java.util.HashMap topicPartitionOffsetEarliest = new java.util.HashMap();
                java.util.HashMap topicPartitionOffsetLatest = new java.util.HashMap();
                java.util.Iterator committedIterator = committed.entrySet().iterator();
                while (committedIterator.hasNext())
                {
                    java.util.Map.Entry committedEntry = (java.util.Map.Entry)committedIterator.next();
                    org.apache.kafka.common.TopicPartition topicPartition = (org.apache.kafka.common.TopicPartition)committedEntry.getKey();
                    topicPartitionOffsetEarliest.put(topicPartition, org.apache.kafka.clients.admin.OffsetSpec.earliest());
                    topicPartitionOffsetLatest.put(topicPartition, org.apache.kafka.clients.admin.OffsetSpec.latest());
                    org.apache.kafka.clients.consumer.OffsetAndMetadata offsetAndMetadata = (org.apache.kafka.clients.consumer.OffsetAndMetadata)committedEntry.getValue();
                    com.tellavex.admin.dto.GroupTopicPartitionOffset groupTopicPartitionOffset = new com.tellavex.admin.dto.GroupTopicPartitionOffset();
                    groupTopicPartitionOffset.setTopic(topicPartition.topic());
                    groupTopicPartitionOffset.setPartitionId(topicPartition.partition());
                    groupTopicPartitionOffset.setOffset(offsetAndMetadata.offset());
                    // Takes the first member whose assignment contains this partition. When no
                    // member has it, the row's client id, host and member id stay null.
                    java.util.List groupMembers = groupInfo.getGroupMembers();
                    java.util.Iterator memberIterator = groupMembers.iterator();
                    while (memberIterator.hasNext())
                    {
                        com.tellavex.admin.dto.GroupMember member = (com.tellavex.admin.dto.GroupMember)memberIterator.next();
                        // The inner break leaves only the partition loop, so this flag carries the
                        // match out to stop the member loop as well.
                        bool found = false;
                        java.util.Iterator partitionIterator = member.getTopicPartitions().iterator();
                        while (partitionIterator.hasNext())
                        {
                            org.apache.kafka.common.TopicPartition tp = (org.apache.kafka.common.TopicPartition)partitionIterator.next();
                            if (tp.equals(topicPartition))
                            {
                                groupTopicPartitionOffset.setClientId(member.getClientId());
                                groupTopicPartitionOffset.setClientHost(member.getClientHost());
                                groupTopicPartitionOffset.setMemberId(member.getMemberId());
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                    offsets.add(groupTopicPartitionOffset);
                }
                // Runs after all of the group's rows are built, so one pair of offset requests
                // serves every partition of the group.
                java.util.Map waters = this.getTopicPartitionWater(topicPartitionOffsetEarliest, topicPartitionOffsetLatest);
                java.util.Iterator offsetIterator = offsets.iterator();
                while (offsetIterator.hasNext())
                {
                    // Each row is compared with every bounds entry by topic name and partition
                    // number. Index 0 of the array is the earliest offset and index 1 the latest.
                    // A row with no matching entry keeps start and end at 0.
                    com.tellavex.admin.dto.GroupTopicPartitionOffset cur = (com.tellavex.admin.dto.GroupTopicPartitionOffset)offsetIterator.next();
                    java.util.Iterator waterIterator = waters.entrySet().iterator();
                    while (waterIterator.hasNext())
                    {
                        java.util.Map.Entry water = (java.util.Map.Entry)waterIterator.next();
                        if (java.lang.String.instancehelper_equals(((org.apache.kafka.common.TopicPartition)water.getKey()).topic(), cur.getTopic()) && ((org.apache.kafka.common.TopicPartition)water.getKey()).partition() == cur.getPartitionId())
                        {
                            cur.setStart(((long[])water.getValue())[0]);
                            cur.setEnd(((long[])water.getValue())[1]);
                        }
                    }
                }
            }
        }
    }

    // Sets the group's committed offset for one partition to an exact value. The group is
    // described first, and the change is sent only when its state is Empty or Dead. Any other
    // state, such as Stable, throws a RuntimeException naming the state, and a group missing from
    // the description result also throws. Waiting on the alter result makes a rejected change come
    // back as an exception here.
    [LineNumberTable(new byte[]
    {
        160, 105, 114, 113, 108, 109, 108, 122, 103, 118,
        112, 109, 98, 159, 4, 98, 159, 0
    })]
    public virtual void resetConsumerGroupOffset(string groupId, string topic, int partitionId, long offset)
    {
        org.apache.kafka.clients.admin.DescribeConsumerGroupsResult describeConsumerGroupsResult = this.adminClient.describeConsumerGroups(java.util.Collections.singletonList(groupId));
        java.util.Map map = (java.util.Map)describeConsumerGroupsResult.all().get();
        if (map.containsKey(groupId))
        {
            org.apache.kafka.clients.admin.ConsumerGroupDescription groupDescription = (org.apache.kafka.clients.admin.ConsumerGroupDescription)map.get(groupId);
            // The state is compared by its string form, so only the exact names Empty and Dead
            // allow the change.
            string state = groupDescription.state().toString();
            if (java.lang.String.instancehelper_equals(state, "Empty") || java.lang.String.instancehelper_equals(state, "Dead"))
            {
                java.util.HashMap offsets = new java.util.HashMap();
                offsets.put(new org.apache.kafka.common.TopicPartition(topic, partitionId), new org.apache.kafka.clients.consumer.OffsetAndMetadata(offset));
                org.apache.kafka.clients.admin.AlterConsumerGroupOffsetsResult alterConsumerGroupOffsetsResult = this.adminClient.alterConsumerGroupOffsets(groupId, offsets);
                alterConsumerGroupOffsetsResult.all().get();
                return;
            }
            throw new java.lang.RuntimeException(java.lang.String.format("Assignments can only be reset if the group '%s' is inactive, but the current state is %s.", groupId, state));
        }
        throw new java.lang.RuntimeException(java.lang.String.format("未能查询到组 %s 的状态", groupId));
    }

    // Deletes all listed groups in one request and blocks until it completes. A failure for any
    // one group makes get throw.
    [LineNumberTable(new byte[]
    {
        160, 91, 109, 108
    })]
    public virtual void DeleteConsumerGroup(java.util.List groupIds)
    {
        org.apache.kafka.clients.admin.DeleteConsumerGroupsResult deleteConsumerGroupsResult = this.adminClient.deleteConsumerGroups(groupIds);
        deleteConsumerGroupsResult.all().get();
    }

    // Wraps the id in a one-element list and uses the list overload.
    [LineNumberTable(new byte[]
    {
        160, 82, 110
    })]
    public virtual void DeleteConsumerGroup(string groupId)
    {
        this.DeleteConsumerGroup(java.util.Collections.singletonList(groupId));
    }

    // Turns earliest or latest into a concrete offset for one partition, then calls the long
    // overload, so that overload's group-state rule still applies. For example, with an earliest
    // offset of 5 and a latest of 42, passing latest commits 42. The bounds are fetched before the
    // argument is checked. If the result has no entry for the partition, the method returns
    // without resetting or throwing.
    [LineNumberTable(new byte[]
    {
        160, 135, 104, 102, 102, 109, 109, 105, 108, 110,
        102, 102, 159, 63, 107, 130, 107, 130, 176
    })]
    public virtual void resetConsumerGroupOffset(string groupId, string topic, int partitionId, string offset)
    {
        org.apache.kafka.common.TopicPartition topicPartition = new org.apache.kafka.common.TopicPartition(topic, partitionId);
        java.util.HashMap topicPartitionOffsetEarliest = new java.util.HashMap();
        java.util.HashMap topicPartitionOffsetLatest = new java.util.HashMap();
        topicPartitionOffsetEarliest.put(topicPartition, org.apache.kafka.clients.admin.OffsetSpec.earliest());
        topicPartitionOffsetLatest.put(topicPartition, org.apache.kafka.clients.admin.OffsetSpec.latest());
        java.util.Map waters = this.getTopicPartitionWater(topicPartitionOffsetEarliest, topicPartitionOffsetLatest);
        if (waters.containsKey(topicPartition))
        {
            long[] value = (long[])waters.get(topicPartition);
            long earliest = value[0];
            long latest = value[1];
            // A null offset matches no case and takes the default branch.
            switch (offset)
            {
                case EARLIEST:
                    this.resetConsumerGroupOffset(groupId, topic, partitionId, earliest);
                    return;
                case LATEST:
                    this.resetConsumerGroupOffset(groupId, topic, partitionId, latest);
                    return;
                default:
                    throw new java.lang.IllegalArgumentException("offset 参数必须为 earliest 或 latest");
            }
        }
    }

    // Returns a map from each partition to a two-element array: earliest offset at index 0, latest
    // at index 1. It sends one listOffsets request per map argument, and both callers pass maps
    // with the same partitions. The array is created only while reading the earliest results, so a
    // latest result for a partition not already in the map is dropped. For example, a partition
    // with earliest 10 and latest 250 maps to {10, 250}.
    [LineNumberTable(new byte[]
    {
        160, 164, 134, 109, 113, 127, 2, 110, 110, 105,
        111, 113, 162, 109, 113, 127, 2, 110, 110, 105,
        106, 145, 98
    })]
    private java.util.Map getTopicPartitionWater(java.util.Map topicPartitionOffsetEarliest, java.util.Map topicPartitionOffsetLatest)
    {
        java.util.HashMap waters = new java.util.HashMap();
        org.apache.kafka.clients.admin.ListOffsetsResult listOffsetsResult = this.adminClient.listOffsets(topicPartitionOffsetEarliest);
        java.util.Map map = (java.util.Map)listOffsetsResult.all().get();
        java.util.Iterator iterator = map.entrySet().iterator();
        while (iterator.hasNext())
        {
            java.util.Map.Entry entry = (java.util.Map.Entry)iterator.next();
            org.apache.kafka.common.TopicPartition key = (org.apache.kafka.common.TopicPartition)entry.getKey();
            org.apache.kafka.clients.admin.ListOffsetsResult.ListOffsetsResultInfo value = (org.apache.kafka.clients.admin.ListOffsetsResult.ListOffsetsResultInfo)entry.getValue();
            long earliest = value.offset();
            // A zeroed array is stored first and index 0 is set through the map, so index 1 stays
            // 0 until the second loop finds the partition.
            waters.put(key, new long[2]);
            ((long[])waters.get(key))[0] = earliest;
        }
        listOffsetsResult = this.adminClient.listOffsets(topicPartitionOffsetLatest);
        map = (java.util.Map)listOffsetsResult.all().get();
        iterator = map.entrySet().iterator();
        while (iterator.hasNext())
        {
            java.util.Map.Entry entry = (java.util.Map.Entry)iterator.next();
            org.apache.kafka.common.TopicPartition tp = (org.apache.kafka.common.TopicPartition)entry.getKey();
            org.apache.kafka.clients.admin.ListOffsetsResult.ListOffsetsResultInfo tpOffsetInfo = (org.apache.kafka.clients.admin.ListOffsetsResult.ListOffsetsResultInfo)entry.getValue();
            long latest = tpOffsetInfo.offset();
            if (waters.containsKey(tp))
            {
                ((long[])waters.get(tp))[1] = latest;
            }
        }
        return waters;
    }

    // Skips the call when init never ran, so closing an instance that was never initialised does
    // nothing.
    [LineNumberTable(new byte[]
    {
        160, 192, 104, 141
    })]
    public virtual void close()
    {
        if (this.adminClient != null)
        {
            this.adminClient.close();
        }
    }

    // Lets a using block or any other IDisposable caller release the client through close.
    void global::System.IDisposable.Dispose()
    {
        this.close();
    }

    // Stored for init only; a client that already exists keeps the protocol it was created with.
    public virtual void setSecurityProtocol(string securityProtocol)
    {
        this.securityProtocol = securityProtocol;
    }

    // init writes this into sasl.mechanism, and getSaslJaasConfig uses it to pick the login
    // module.
    public virtual void setSaslMechanism(string saslMechanism)
    {
        this.saslMechanism = saslMechanism;
    }

    // The user name and password are written into the JAAS string by getSaslJaasConfig, and only
    // when the protocol is SASL_PLAINTEXT or SASL_SSL.
    public virtual void setSaslUsername(string saslUsername)
    {
        this.saslUsername = saslUsername;
    }

    public virtual void setSaslPassword(string saslPassword)
    {
        this.saslPassword = saslPassword;
    }
}
