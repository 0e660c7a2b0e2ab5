/*
 * Reads the MBean "kafka.server:type=BrokerTopicMetrics,name=BytesInPerSec" once over a JMX
 * connection and keeps seven attribute values: a count, four rates, a rate unit and an event type.
 * All fetching happens in the constructor; the getters and toString only return what was read
 * then, so a later reading needs a new instance.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using javax.management;
using java.io;
using java.lang;
using java.util;
using java.util.concurrent;
namespace com.tellavex.jkafka.dto.brokertopicmetrics
{
	public class BytesInPerSec : Object
	{
		private const string ID = "kafka.server:type=BrokerTopicMetrics,name=BytesInPerSec";
		/// <summary>
		/// Attribute names published for callers. The constructor passes its own identical
		/// literals, so editing these does not change what is fetched.
		/// </summary>
		public const string COUNT = "Count";
		public const string FIFTEEN_MINUTE_RATE = "FifteenMinuteRate";
		public const string FIVE_MINUTE_RATE = "FiveMinuteRate";
		public const string RATE_UNIT = "RateUnit";
		public const string ONE_MINUTE_RATE = "OneMinuteRate";
		public const string EVENT_TYPE = "EventType";
		public const string MEAN_RATE = "MeanRate";
		private Long count;
		private Double fifteenMinuteRate;
		private Double fiveMinuteRate;
		private TimeUnit rateUnit;
		private Double oneMinuteRate;
		private string eventType;
		private Double meanRate;
		/// <summary>
		/// Seven JmxUtil.GetAttribute calls in declaration order against one ObjectName. RateUnit
		/// must arrive as a java.util.concurrent.TimeUnit and the numbers as boxed Long or Double;
		/// otherwise the cast throws and no instance is returned.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public BytesInPerSec(javax.management.MBeanServerConnection conn)
		{
			ObjectName name = new ObjectName("kafka.server:type=BrokerTopicMetrics,name=BytesInPerSec");
			count = (Long)JmxUtil.GetAttribute(conn, name, "Count");
			fifteenMinuteRate = (Double)JmxUtil.GetAttribute(conn, name, "FifteenMinuteRate");
			fiveMinuteRate = (Double)JmxUtil.GetAttribute(conn, name, "FiveMinuteRate");
			rateUnit = (TimeUnit)JmxUtil.GetAttribute(conn, name, "RateUnit");
			oneMinuteRate = (Double)JmxUtil.GetAttribute(conn, name, "OneMinuteRate");
			eventType = (string)JmxUtil.GetAttribute(conn, name, "EventType");
			meanRate = (Double)JmxUtil.GetAttribute(conn, name, "MeanRate");
		}

		public virtual Long getCount()
		{
			return count;
		}

		public virtual Double getFifteenMinuteRate()
		{
			return fifteenMinuteRate;
		}

		public virtual Double getFiveMinuteRate()
		{
			return fiveMinuteRate;
		}

		public virtual TimeUnit getRateUnit()
		{
			return rateUnit;
		}

		public virtual Double getOneMinuteRate()
		{
			return oneMinuteRate;
		}

		public virtual string getEventType()
		{
			return eventType;
		}

		public virtual Double getMeanRate()
		{
			return meanRate;
		}

		[LineNumberTable(68)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string toString()
		{
			// With count 42 and a null eventType, the output starts BytesInPerSec{count=42, and
			// contains eventType='null'. The rate unit is appended in TimeUnit's own string form.
			return new StringBuilder().append("BytesInPerSec{count=").append(count).append(", fifteenMinuteRate=").append(fifteenMinuteRate)
				.append(", fiveMinuteRate=")
				.append(fiveMinuteRate)
				.append(", rateUnit=")
				.append(rateUnit)
				.append(", oneMinuteRate=")
				.append(oneMinuteRate)
				.append(", eventType='")
				.append(eventType)
				.append('\'')
				.append(", meanRate=")
				.append(meanRate)
				.append('}')
				.toString();
		}
	}
}
