/*
 * Reads only the MeanRate attribute of
 * "kafka.server:type=KafkaRequestHandlerPool,name=RequestHandlerAvgIdlePercent", once in the
 * constructor. The value is kept as a boxed Double for getMeanRate and toString.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using javax.management;
using java.io;
using java.lang;
namespace com.tellavex.jkafka.dto.kafkarequesthandlerpool
{
	public class RequestHandlerAvgIdlePercent : Object
	{
		private const string ID = "kafka.server:type=KafkaRequestHandlerPool,name=RequestHandlerAvgIdlePercent";
		/// <summary>
		/// Static but not const, set by the static constructor. The constructor uses its own
		/// literal, so reassigning this has no effect on what is fetched.
		/// </summary>
		public static string MEAN_RATE;
		private Double meanRate;

		static RequestHandlerAvgIdlePercent()
		{
			MEAN_RATE = "MeanRate";
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public RequestHandlerAvgIdlePercent(javax.management.MBeanServerConnection conn)
		{
			ObjectName name = new ObjectName("kafka.server:type=KafkaRequestHandlerPool,name=RequestHandlerAvgIdlePercent");
			// The cast throws if MeanRate is not a Double, and null is stored as null.
			meanRate = (Double)JmxUtil.GetAttribute(conn, name, "MeanRate");
		}

		public virtual Double getMeanRate()
		{
			return meanRate;
		}

		[LineNumberTable(27)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string toString()
		{
			// For example, a mean rate of 0.97 prints RequestHandlerAvgIdlePercent{meanRate=0.97}.
			return new StringBuilder().append("RequestHandlerAvgIdlePercent{meanRate=").append(meanRate).append('}')
				.toString();
		}
	}
}
