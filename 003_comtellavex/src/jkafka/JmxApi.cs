using IKVM.Attributes;
using IKVM.Runtime;
using com.tellavex.jkafka.dto;
using com.tellavex.jkafka.dto.brokertopicmetrics;
using com.tellavex.jkafka.dto.kafkacontroller;
using com.tellavex.jkafka.dto.kafkarequesthandlerpool;
using com.tellavex.jkafka.dto.replicamanager;
using com.tellavex.jkafka.dto.streammetrics;
using java.lang;
using java.util;
using javax.management;
using javax.management.remote;

namespace com.tellavex.jkafka
{
	/// <summary>
	/// One JMX connection to a broker or a Kafka Streams JVM. The constructor connects, sending
	/// the credentials only when a username is given, and fails when the JVM cannot be reached.
	/// Each metric method reads a fresh DTO and returns null when its MBean is not registered on
	/// that JVM; other failures are thrown.
	/// </summary>
	public class JmxApi : Object
	{
		private JMXConnector connector;

		private MBeanServerConnection connection;

		public JmxApi(string hostname, int port, string username, string password)
		{
			JMXServiceURL url = new JMXServiceURL(new StringBuilder().append("service:jmx:rmi:///jndi/rmi://").append(hostname).append(':').append(port).append("/jmxrmi").toString());
			HashMap env = new HashMap();
			if (!StringUtil.isNullOrEmpty(username))
			{
				env.put("jmx.remote.credentials", new string[] { username, password });
			}
			connector = JMXConnectorFactory.connect(url, env);
			connection = connector.getMBeanServerConnection();
		}

		public virtual void close()
		{
			connector.close();
		}

		public virtual OperatingSystemDto operatingSystem()
		{
			try
			{
				return new OperatingSystemDto(connection);
			}
			catch (InstanceNotFoundException)
			{
				return null;
			}
		}

		public virtual UnderReplicatedPartitions underReplicatedPartitions()
		{
			try
			{
				return new UnderReplicatedPartitions(connection);
			}
			catch (InstanceNotFoundException)
			{
				return null;
			}
		}

		public virtual ActiveControllerCount activeControllerCount()
		{
			try
			{
				return new ActiveControllerCount(connection);
			}
			catch (InstanceNotFoundException)
			{
				return null;
			}
		}

		public virtual RequestHandlerAvgIdlePercent requestHandlerAvgIdlePercent()
		{
			try
			{
				return new RequestHandlerAvgIdlePercent(connection);
			}
			catch (InstanceNotFoundException)
			{
				return null;
			}
		}

		public virtual PartitionCount partitionCount()
		{
			try
			{
				return new PartitionCount(connection);
			}
			catch (InstanceNotFoundException)
			{
				return null;
			}
		}

		public virtual LeaderCount leaderCount()
		{
			try
			{
				return new LeaderCount(connection);
			}
			catch (InstanceNotFoundException)
			{
				return null;
			}
		}

		public virtual OfflinePartitionsCount offlinePartitionsCount()
		{
			try
			{
				return new OfflinePartitionsCount(connection);
			}
			catch (InstanceNotFoundException)
			{
				return null;
			}
		}

		public virtual BytesInPerSec bytesInPerSec()
		{
			try
			{
				return new BytesInPerSec(connection);
			}
			catch (InstanceNotFoundException)
			{
				return null;
			}
		}

		public virtual BytesOutPerSec bytesOutPerSec()
		{
			try
			{
				return new BytesOutPerSec(connection);
			}
			catch (InstanceNotFoundException)
			{
				return null;
			}
		}

		public virtual MessagesInPerSec messagesInPerSec()
		{
			try
			{
				return new MessagesInPerSec(connection);
			}
			catch (InstanceNotFoundException)
			{
				return null;
			}
		}

		/// <summary>
		/// One SMetrics per Kafka Streams client registered on the JVM; an empty list when there is
		/// none.
		/// </summary>
		public virtual List StreamMetrics()
		{
			Set names = connection.queryNames(new ObjectName("kafka.streams:type=stream-metrics,client-id=*"), null);
			ArrayList result = new ArrayList();
			Iterator iterator = names.iterator();
			while (iterator.hasNext())
			{
				result.add(new SMetrics(connection, (ObjectName)iterator.next()));
			}
			return result;
		}
	}
}
