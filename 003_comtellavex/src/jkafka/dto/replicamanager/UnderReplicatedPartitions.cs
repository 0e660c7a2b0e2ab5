/*
 * Reads the Value attribute of "kafka.server:type=ReplicaManager,name=UnderReplicatedPartitions"
 * once while constructing. getValue and toString return that single stored boxed Integer.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using javax.management;
using java.io;
using java.lang;
namespace com.tellavex.jkafka.dto.replicamanager
{
	public class UnderReplicatedPartitions : Object
	{
		private const string ID = "kafka.server:type=ReplicaManager,name=UnderReplicatedPartitions";
		/// <summary>
		/// Mutable static filled by the static constructor. The constructor passes its own literal,
		/// so changing this does not alter the query.
		/// </summary>
		public static string VALUE;
		private Integer value;

		static UnderReplicatedPartitions()
		{
			VALUE = "Value";
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public UnderReplicatedPartitions(javax.management.MBeanServerConnection conn)
		{
			ObjectName name = new ObjectName("kafka.server:type=ReplicaManager,name=UnderReplicatedPartitions");
			// The cast throws on a non-Integer result, and a null result is stored as null.
			value = (Integer)JmxUtil.GetAttribute(conn, name, "Value");
		}

		public virtual Integer getValue()
		{
			return value;
		}

		[LineNumberTable(26)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string toString()
		{
			// The label is KafkaUnderReplicatedPartitionsDto, e.g.
			// KafkaUnderReplicatedPartitionsDto{value=0}.
			return new StringBuilder().append("KafkaUnderReplicatedPartitionsDto{value=").append(value).append('}')
				.toString();
		}
	}
}
