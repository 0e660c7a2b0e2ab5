/*
 * Reads the single Value attribute of
 * "kafka.controller:type=KafkaController,name=ActiveControllerCount" once, in the constructor,
 * over the given JMX connection. getValue returns that stored boxed Integer.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using javax.management;
using com.tellavex.jkafka.dto.replicamanager;
using java.io;
using java.lang;
namespace com.tellavex.jkafka.dto.kafkacontroller
{
	public class ActiveControllerCount : Object
	{
		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private string id;

		public static string VALUE = "Value";

		private Integer value;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ActiveControllerCount(MBeanServerConnection conn)
		{
			id = "kafka.controller:type=KafkaController,name=ActiveControllerCount";
			ObjectName name = new ObjectName("kafka.controller:type=KafkaController,name=ActiveControllerCount");
			// A result that is not an Integer makes the cast throw, while a null result is stored
			// as null.
			value = (Integer)JmxUtil.GetAttribute(conn, name, "Value");
		}

		public virtual Integer getValue()
		{
			return value;
		}

		[LineNumberTable(27)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string toString()
		{
			// The label is KafkaActiveControllerCountDto, not the class name, e.g.
			// KafkaActiveControllerCountDto{value=1}.
			return new StringBuilder().append("KafkaActiveControllerCountDto{value=").append(value).append('}').toString();
		}
	}
}
