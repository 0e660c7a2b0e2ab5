/*
 * Reads the seven values of one stream-metrics MBean into fields in the constructor, and the
 * getters only return those fields without going back to the server, so each SMetrics is a
 * snapshot. JmxApi.StreamMetrics builds one for each matching MBean name.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using javax.management;
using java.lang;
namespace com.tellavex.jkafka.dto.streammetrics
{
	/// <summary>
	/// Client metrics of one Kafka Streams instance (one stream-metrics MBean), read once on
	/// construction. The client id is taken from the MBean name, not read as an attribute.
	/// </summary>
	public class SMetrics : Object
	{
		private string topologyDescription;
		private string version;
		private string applicationId;
		private string clientId;
		private string commitId;
		private Integer aliveStreamThreads;
		private Double failedStreamThreads;

		public SMetrics(MBeanServerConnection conn, ObjectName name)
		{
			clientId = name.getKeyProperty("client-id");
			// Each attribute is a separate remote read. If any one throws, the constructor throws
			// and no SMetrics is made. A null value is kept as null, while a value of another type
			// makes the cast throw.
			topologyDescription = (string)JmxUtil.GetAttribute(conn, name, "topology-description");
			version = (string)JmxUtil.GetAttribute(conn, name, "version");
			applicationId = (string)JmxUtil.GetAttribute(conn, name, "application-id");
			commitId = (string)JmxUtil.GetAttribute(conn, name, "commit-id");
			aliveStreamThreads = (Integer)JmxUtil.GetAttribute(conn, name, "alive-stream-threads");
			// Unlike the thread count above, failed threads are read as a Double, so the MBean has
			// to return a Double for this attribute.
			failedStreamThreads = (Double)JmxUtil.GetAttribute(conn, name, "failed-stream-threads");
		}

		public virtual string getTopologyDescription()
		{
			return topologyDescription;
		}

		public virtual string getVersion()
		{
			return version;
		}

		public virtual string getApplicationId()
		{
			return applicationId;
		}

		public virtual string getClientId()
		{
			return clientId;
		}

		public virtual string getCommitId()
		{
			return commitId;
		}

		public virtual Integer getAliveStreamThreads()
		{
			return aliveStreamThreads;
		}

		public virtual Double getFailedStreamThreads()
		{
			return failedStreamThreads;
		}

		public override string toString()
		{
			// Leaves out topologyDescription, and a null field is written as the text null by
			// append.
			return new StringBuilder().append("SMetrics{clientId='").append(clientId).append('\'').append(", applicationId='").append(applicationId).append('\'').append(", version='").append(version).append('\'').append(", commitId='").append(commitId).append('\'').append(", aliveStreamThreads=").append(aliveStreamThreads).append(", failedStreamThreads=").append(failedStreamThreads).append('}')
				.toString();
		}
	}
}
