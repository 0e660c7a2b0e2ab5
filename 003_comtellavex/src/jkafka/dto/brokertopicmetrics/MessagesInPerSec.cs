/*
 * Captures the attributes of "kafka.server:type=BrokerTopicMetrics,name=MessagesInPerSec" once
 * through JmxUtil: a Long count, four Double rates, a TimeUnit and an event-type string. The
 * constructor does every remote read; the getters and toString work only on the stored copies.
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
	public class MessagesInPerSec : Object
	{
		private const string ID = "kafka.server:type=BrokerTopicMetrics,name=MessagesInPerSec";
		/// <summary>
		/// Attribute names offered to callers. The constructor does not read them but passes
		/// matching literals of its own.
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
		/// Fetches the seven attributes one after another in declaration order over the same
		/// connection and ObjectName. If any call throws or a cast fails on an unexpected type,
		/// construction aborts and no object is produced.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public MessagesInPerSec(javax.management.MBeanServerConnection conn)
		{
			ObjectName name = new ObjectName("kafka.server:type=BrokerTopicMetrics,name=MessagesInPerSec");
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
			// Lists the fields in declaration order, with eventType in single quotes and nulls
			// shown as "null". For example, oneMinuteRate 3.0 appears as ", oneMinuteRate=3.0".
			return new StringBuilder().append("MessagesInPerSec{count=").append(count).append(", fifteenMinuteRate=").append(fifteenMinuteRate)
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
