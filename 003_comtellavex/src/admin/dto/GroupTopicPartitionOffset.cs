/*
 * Holds one row of a group's offset report: a topic partition, the offset the group committed
 * there, the partition's earliest and latest offsets, and the member that owns it.
 * AdminClient.update fills every field through the setters. getLag derives the distance from the
 * committed offset to the latest offset.
 */
using IKVM.Attributes;
using java.lang;

namespace com.tellavex.admin.dto
{
    public class GroupTopicPartitionOffset : java.lang.Object
    {
        private string topic;

        private int partitionId;

        /// <summary>
        /// Earliest available offset of the partition, taken from index 0 of the bounds array; it
        /// stays 0 if no bounds were found.
        /// </summary>
        private long start;

        /// <summary>
        /// Latest offset of the partition, taken from index 1 of the bounds array; getLag subtracts
        /// the committed offset from it.
        /// </summary>
        private long end;

        private long offset;

        /// <summary>
        /// The client id, host and member id stay null when no current member has this partition
        /// assigned.
        /// </summary>
        private string clientId;

        private string clientHost;

        private string memberId;

        public virtual string getTopic()
        {
            return this.topic;
        }

        public virtual void setTopic(string topic)
        {
            this.topic = topic;
        }

        public virtual int getPartitionId()
        {
            return this.partitionId;
        }
        public virtual void setPartitionId(int partitionId)
        {
            this.partitionId = partitionId;
        }

        public virtual void setStart(long start)
        {
            this.start = start;
        }

        public virtual void setEnd(long end)
        {
            this.end = end;
        }

        public virtual long getStart()
        {
            return this.start;
        }

        public virtual long getEnd()
        {
            return end;
        }
        public virtual void setOffset(long offset)
        {
            this.offset = offset;
        }

        public virtual long getOffset()
        {
            return offset;
        }

        /// <summary>
        /// Computed on each call as end minus offset, with no clamping. An end of 120 and a
        /// committed offset of 100 give 20; if end was never set, the result is the negated
        /// committed offset.
        /// </summary>
        public virtual long getLag()
        {
            return this.end - this.offset;
        }

        public virtual string getClientId()
        {
            return this.clientId;
        }

        public virtual void setClientId(string clientId)
        {
            this.clientId = clientId;
        }

        public virtual string getClientHost()
        {
            return this.clientHost;
        }
        public virtual void setClientHost(string clientHost)
        {
            this.clientHost = clientHost;
        }

        public virtual string getMemberId()
        {
            return this.memberId;
        }
        public virtual void setMemberId(string memberId)
        {
            this.memberId = memberId;
        }

        [LineNumberTable(88)]
        public override string toString()
        {
            return new java.lang.StringBuilder().append("GroupTopicPartitionOffset{topic='").append(topic).append('\'').append(", partitionId=").append(this.partitionId).append(", start=").append(this.start).append(", end=").append(end).append(", offset=").append(offset).append(", clientId='").append(clientId).append('\'').append(", clientHost='")
                .append(clientHost)
                .append('\'')
                .append(", memberId='")
                .append(memberId)
                .append('\'')
                .append('}')
                .toString();
        }

        /// <summary>
        /// Leaves the numbers at 0 and the strings null until the setters run.
        /// </summary>
        [LineNumberTable(6)]
        public GroupTopicPartitionOffset()
        {
        }
    }
}
