/*
 * Fetches the Value attribute of
 * "kafka.controller:type=KafkaController,name=OfflinePartitionsCount" once when constructed and
 * keeps it as a boxed Integer. getValue and toString only report that stored reading.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using javax.management;
using com.tellavex.jkafka.dto.replicamanager;
using java.io;
using java.lang;
namespace com.tellavex.jkafka.dto.kafkacontroller
{
	public class OfflinePartitionsCount : Object
	{
		private static string ID;
		/// <summary>
		/// Attribute name for callers; the constructor passes the same literal directly.
		/// </summary>
		public const string VALUE = "Value";
		private Integer value;

		static OfflinePartitionsCount()
		{
			ID = "kafka.controller:type=KafkaController,name=OfflinePartitionsCount";
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public OfflinePartitionsCount(javax.management.MBeanServerConnection conn)
		{
			ObjectName name = new ObjectName("kafka.controller:type=KafkaController,name=OfflinePartitionsCount");
			// A non-Integer result makes the cast throw out of the constructor, and null is kept
			// as null.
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
			// For example, a value of 0 prints OfflinePartitionsCount{value=0}.
			return new StringBuilder().append("OfflinePartitionsCount{value=").append(value).append('}').toString();
		}
	}
}
