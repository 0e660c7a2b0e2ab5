/*
 * Reads the Value attribute of "kafka.server:type=ReplicaManager,name=LeaderCount" once at
 * construction over a JMX connection. getValue returns the stored boxed Integer without querying
 * again.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using javax.management;
using java.io;
using java.lang;
namespace com.tellavex.jkafka.dto.replicamanager
{
	public class LeaderCount : Object
	{
		private static string ID;
		/// <summary>
		/// Attribute name for callers; the constructor passes an identical literal.
		/// </summary>
		public const string VALUE = "Value";
		private Integer value;

		static LeaderCount()
		{
			ID = "kafka.server:type=ReplicaManager,name=LeaderCount";
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LeaderCount(javax.management.MBeanServerConnection conn)
		{
			ObjectName name = new ObjectName("kafka.server:type=ReplicaManager,name=LeaderCount");
			// A non-Integer result makes this cast throw; null passes through as null.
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
			// For example, 12 leaders print as LeaderCount{value=12}.
			return new StringBuilder().append("LeaderCount{value=").append(value).append('}').toString();
		}
	}
}
