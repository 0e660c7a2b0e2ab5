/*
 * Holds one consumer group's id plus two lists that AdminClient.update fills in place: the group's
 * members and one offset row per committed partition.
 */
namespace com.tellavex.admin.dto;

using java.util;
using java.lang;
using java.text;

public class ConsumerGroupInfo : java.lang.Object
{
	public virtual string getGroupId()
	{
		return this.groupId;
	}
	public virtual void setGroupId(string groupId)
	{
		this.groupId = groupId;
	}
	/// <summary>
	/// Both lists start empty and the getters return them directly, so callers add to them rather
	/// than replace them.
	/// </summary>
	public ConsumerGroupInfo(string groupId)
	{
		this.groupId = groupId;
		this.groupMembers = new ArrayList();
		this.groupTopicPartitionOffsets = new ArrayList();
	}

	public virtual List getGroupMembers()
	{
		return this.groupMembers;
	}

	public virtual List getGroupTopicPartitionOffsets()
	{
		return this.groupTopicPartitionOffsets;
	}

	public override string toString()
	{
		return new StringBuilder().append("ConsumerGroupInfo{groupId='").append(this.groupId).append('\'').append(", groupMembers=").append(this.groupMembers).append(", groupTopicPartitionOffsets=").append(this.groupTopicPartitionOffsets).append('}')
			.toString();
	}

	private string groupId;

	internal List groupMembers;

	internal List groupTopicPartitionOffsets;
}
