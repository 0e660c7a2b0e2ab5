/*
 * Takes one reading of the Value attribute of
 * "kafka.server:type=ReplicaManager,name=PartitionCount" in the constructor. The getter and
 * toString report only that stored boxed Integer.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using javax.management;
using java.io;
using java.lang;
namespace com.tellavex.jkafka.dto.replicamanager
{
	public class PartitionCount : Object
	{
		private static string ID;
		/// <summary>
		/// Attribute name for callers; the constructor passes the same text itself.
		/// </summary>
		public const string VALUE = "Value";
		private Integer value;

		static PartitionCount()
		{
			ID = "kafka.server:type=ReplicaManager,name=PartitionCount";
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public PartitionCount(javax.management.MBeanServerConnection conn)
		{
			ObjectName name = new ObjectName("kafka.server:type=ReplicaManager,name=PartitionCount");
			// Any exception from the fetch, or from a cast on a non-Integer result, escapes the
			// constructor.
			value = (Integer)JmxUtil.GetAttribute(conn, name, "Value");
		}

		public virtual Integer getValue()
		{
			return value;
		}

		[LineNumberTable(25)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string toString()
		{
			// For example, a value of 30 prints PartitionCount{value=30}.
			return new StringBuilder().append("PartitionCount{value=").append(value).append('}').toString();
		}
	}
}
