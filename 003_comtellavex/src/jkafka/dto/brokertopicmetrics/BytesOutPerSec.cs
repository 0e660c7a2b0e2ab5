/*
 * Snapshots the seven attributes of "kafka.server:type=BrokerTopicMetrics,name=BytesOutPerSec"
 * over a JMX connection, all inside the constructor. The getters hand back those stored values and
 * never query again, so each instance reflects the moment it was built.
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
	public class BytesOutPerSec : Object
	{
		private const string ID = "kafka.server:type=BrokerTopicMetrics,name=BytesOutPerSec";
		/// <summary>
		/// Names of the fetched attributes, exposed for callers. The constructor repeats them as
		/// literals, so changing a constant here leaves the query unchanged.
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
		/// Queries the same ObjectName seven times in field order through JmxUtil.GetAttribute.
		/// Each result is cast to Long, Double, TimeUnit or string; a type mismatch throws
		/// InvalidCastException out of the constructor, and a null result stays null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public BytesOutPerSec(javax.management.MBeanServerConnection conn)
		{
			ObjectName name = new ObjectName("kafka.server:type=BrokerTopicMetrics,name=BytesOutPerSec");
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
			// Numbers print unquoted, and only eventType is wrapped in single quotes. A count of
			// 1000 with meanRate 12.5 yields BytesOutPerSec{count=1000, ... , meanRate=12.5}.
			return new StringBuilder().append("BytesOutPerSec{count=").append(count).append(", fifteenMinuteRate=").append(fifteenMinuteRate)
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
