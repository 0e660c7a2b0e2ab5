/*
 * Records one consumer group member as reported when the group is described: its host, client id,
 * member id and assigned partitions. AdminClient.update creates one per member. It then matches
 * committed partitions against getTopicPartitions to decide which member owns each partition.
 */
using System;
using IKVM.Attributes;
using java.lang;
using java.text;
using java.util;

namespace com.tellavex.admin.dto
{
	public class GroupMember : java.lang.Object
	{
    public virtual string getClientHost()
        {
            return clientHost;
        }
    public virtual void setClientHost(string clientHost)
        {
            this.clientHost = clientHost;
        }

    public virtual string getClientId()
        {
            return this.clientId;
        }
    public virtual void setClientId(string clientId)
        {
            this.clientId = clientId;
        }

    public virtual string getMemberId()
        {
            return memberId;
        }
    public virtual void setMemberId(string memberId)
        {
            this.memberId = memberId;
        }

    /// <summary>
    /// Returns the live list rather than a copy, and callers add partitions to it directly.
    /// Ownership matching compares these entries using TopicPartition equality.
    /// </summary>
    [Signature("()Ljava/util/List<Lorg/apache/kafka/common/TopicPartition;>;")]
        public virtual List getTopicPartitions()
        {
            return topicPartitions;
        }
    /// <summary>
    /// Starts with an empty partition list; the three strings are stored as given, nulls included.
    /// </summary>
    [LineNumberTable(new byte[]
    {
        159, 160, 104, 103, 103, 103, 107
    })]
        public GroupMember(string clientHost, string clientId, string memberId)
        {
            this.clientHost = clientHost;
            this.clientId = clientId;
            this.memberId = memberId;
            topicPartitions = new ArrayList();
        }

    [LineNumberTable(55)]
        public override string toString()
        {
            return new StringBuilder().append("GroupMember{clientHost='").append(clientHost).append('\'').append(", clientId='").append(this.clientId).append('\'').append(", memberId='").append(memberId).append('\'').append(", topicPartitions=").append(topicPartitions).append('}')
                .toString();
        }
        private string clientHost;

        private string clientId;

        private string memberId;
        /// <summary>
        /// Created once in the constructor and never reassigned, so the reference the getter hands
        /// out stays valid for the object's lifetime.
        /// </summary>
        [Modifiers(Modifiers.Final | Modifiers.Private), Signature("Ljava/util/List<Lorg/apache/kafka/common/TopicPartition;>;")]
        private List topicPartitions;
	}
}
