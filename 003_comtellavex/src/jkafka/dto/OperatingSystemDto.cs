/*
 * Takes a one-time snapshot of the JVM operating-system MBean "java.lang:type=OperatingSystem"
 * over a JMX connection. The constructor asks JmxUtil for fifteen attributes, one call each, casts
 * each result to its Java type and stores it. The getters then return those stored values without
 * touching the connection again, so a fresh reading needs a new instance. The static constructor
 * fills the public name fields with the same attribute names the constructor passes as literals,
 * and toString lists every stored value.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using javax.management;
using java.io;
using java.lang;
namespace com.tellavex.jkafka.dto
{
	public class OperatingSystemDto : Object
	{
		/// <summary>
		/// Same literal that the constructor passes to ObjectName.
		/// </summary>
		private const string ID = "java.lang:type=OperatingSystem";
		/// <summary>
		/// Attribute names for callers, assigned in the static constructor. They are plain mutable
		/// statics, and the constructor uses its own string literals, so reassigning them does not
		/// change which attributes are fetched.
		/// </summary>
		public static string OPEN_FILE_DESCRIPTOR_COUNT;
		public static string MAX_FILE_DESCRIPTOR_COUNT;
		public static string COMMITTED_VIRTUAL_MEMORY_SIZE;
		public static string TOTAL_SWAP_SPACE_SIZE;
		public static string FREE_SWAP_SPACE_SIZE;
		public static string PROCESS_CPU_TIME;
		public static string FREE_PHYSICAL_MEMORY_SIZE;
		public static string TOTAL_PHYSICAL_MEMORY_SIZE;
		public static string SYSTEM_CPU_LOAD;
		public static string PROCESS_CPU_LOAD;
		public static string ARCH;
		public static string SYSTEM_LOAD_AVERAGE;
		public static string VERSION;
		public static string AVAILABLE_PROCESSORS;
		public static string NAME;
		/// <summary>
		/// Sizes, counts and times are boxed java.lang.Long and the loads boxed Double, so a null
		/// fetched value is stored as null. Only availableProcessors is a primitive int.
		/// </summary>
		private Long openFileDescriptorCount;
		private Long maxFileDescriptorCount;
		private Long committedVirtualMemorySize;
		private Long totalSwapSpaceSize;
		private Long freeSwapSpaceSize;
		private Long processCpuTime;
		private Long freePhysicalMemorySize;
		private Long totalPhysicalMemorySize;
		private Double systemCpuLoad;
		private Double processCpuLoad;
		private string arch;
		private Double systemLoadAverage;
		private string version;
		private int availableProcessors;
		private string name;

		static OperatingSystemDto()
		{
			OPEN_FILE_DESCRIPTOR_COUNT = "OpenFileDescriptorCount";
			MAX_FILE_DESCRIPTOR_COUNT = "MaxFileDescriptorCount";
			COMMITTED_VIRTUAL_MEMORY_SIZE = "CommittedVirtualMemorySize";
			TOTAL_SWAP_SPACE_SIZE = "TotalSwapSpaceSize";
			FREE_SWAP_SPACE_SIZE = "FreeSwapSpaceSize";
			PROCESS_CPU_TIME = "ProcessCpuTime";
			FREE_PHYSICAL_MEMORY_SIZE = "FreePhysicalMemorySize";
			TOTAL_PHYSICAL_MEMORY_SIZE = "TotalPhysicalMemorySize";
			SYSTEM_CPU_LOAD = "SystemCpuLoad";
			PROCESS_CPU_LOAD = "ProcessCpuLoad";
			ARCH = "Arch";
			SYSTEM_LOAD_AVERAGE = "SystemLoadAverage";
			VERSION = "Version";
			AVAILABLE_PROCESSORS = "AvailableProcessors";
			NAME = "Name";
		}

		/// <summary>
		/// Makes fifteen sequential JmxUtil.GetAttribute calls against one ObjectName, in field
		/// order. A result of a different Java type makes its cast throw InvalidCastException. Any
		/// exception escapes the constructor, so no partly filled instance is returned.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public OperatingSystemDto(javax.management.MBeanServerConnection conn)
		{
			ObjectName name = new ObjectName("java.lang:type=OperatingSystem");
			openFileDescriptorCount = (Long)JmxUtil.GetAttribute(conn, name, "OpenFileDescriptorCount");
			maxFileDescriptorCount = (Long)JmxUtil.GetAttribute(conn, name, "MaxFileDescriptorCount");
			committedVirtualMemorySize = (Long)JmxUtil.GetAttribute(conn, name, "CommittedVirtualMemorySize");
			totalSwapSpaceSize = (Long)JmxUtil.GetAttribute(conn, name, "TotalSwapSpaceSize");
			freeSwapSpaceSize = (Long)JmxUtil.GetAttribute(conn, name, "FreeSwapSpaceSize");
			processCpuTime = (Long)JmxUtil.GetAttribute(conn, name, "ProcessCpuTime");
			freePhysicalMemorySize = (Long)JmxUtil.GetAttribute(conn, name, "FreePhysicalMemorySize");
			totalPhysicalMemorySize = (Long)JmxUtil.GetAttribute(conn, name, "TotalPhysicalMemorySize");
			systemCpuLoad = (Double)JmxUtil.GetAttribute(conn, name, "SystemCpuLoad");
			processCpuLoad = (Double)JmxUtil.GetAttribute(conn, name, "ProcessCpuLoad");
			arch = (string)JmxUtil.GetAttribute(conn, name, "Arch");
			systemLoadAverage = (Double)JmxUtil.GetAttribute(conn, name, "SystemLoadAverage");
			version = (string)JmxUtil.GetAttribute(conn, name, "Version");
			// AvailableProcessors is unboxed with intValue(), so a null result throws here instead
			// of being stored as null like the other fields.
			availableProcessors = ((Integer)JmxUtil.GetAttribute(conn, name, "AvailableProcessors")).intValue();
			// The this. prefix is required because the local ObjectName variable, also called
			// name, shadows the field inside the constructor.
			this.name = (string)JmxUtil.GetAttribute(conn, name, "Name");
		}

		public virtual Long getOpenFileDescriptorCount()
		{
			return openFileDescriptorCount;
		}

		public virtual Long getMaxFileDescriptorCount()
		{
			return maxFileDescriptorCount;
		}

		public virtual Long getCommittedVirtualMemorySize()
		{
			return committedVirtualMemorySize;
		}

		public virtual Long getTotalSwapSpaceSize()
		{
			return totalSwapSpaceSize;
		}

		public virtual Long getFreeSwapSpaceSize()
		{
			return freeSwapSpaceSize;
		}

		public virtual Long getProcessCpuTime()
		{
			return processCpuTime;
		}

		public virtual Long getFreePhysicalMemorySize()
		{
			return freePhysicalMemorySize;
		}

		public virtual Long getTotalPhysicalMemorySize()
		{
			return totalPhysicalMemorySize;
		}

		public virtual Double getSystemCpuLoad()
		{
			return systemCpuLoad;
		}

		public virtual Double getProcessCpuLoad()
		{
			return processCpuLoad;
		}

		public virtual string getArch()
		{
			return arch;
		}

		public virtual Double getSystemLoadAverage()
		{
			return systemLoadAverage;
		}

		public virtual string getVersion()
		{
			return version;
		}

		public virtual int getAvailableProcessors()
		{
			return availableProcessors;
		}

		public virtual string getName()
		{
			return name;
		}

		[LineNumberTable(124)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string toString()
		{
			// Appends fields in declaration order and wraps only the three string fields in single
			// quotes. A null boxed value appends as "null". For example, arch "amd64" and 8
			// processors give ", arch='amd64'" and ", availableProcessors=8".
			return new StringBuilder().append("OperatingSystemDto{openFileDescriptorCount=").append(openFileDescriptorCount).append(", maxFileDescriptorCount=")
				.append(maxFileDescriptorCount)
				.append(", committedVirtualMemorySize=")
				.append(committedVirtualMemorySize)
				.append(", totalSwapSpaceSize=")
				.append(totalSwapSpaceSize)
				.append(", freeSwapSpaceSize=")
				.append(freeSwapSpaceSize)
				.append(", processCpuTime=")
				.append(processCpuTime)
				.append(", freePhysicalMemorySize=")
				.append(freePhysicalMemorySize)
				.append(", totalPhysicalMemorySize=")
				.append(totalPhysicalMemorySize)
				.append(", systemCpuLoad=")
				.append(systemCpuLoad)
				.append(", processCpuLoad=")
				.append(processCpuLoad)
				.append(", arch='")
				.append(arch)
				.append('\'')
				.append(", systemLoadAverage=")
				.append(systemLoadAverage)
				.append(", version='")
				.append(version)
				.append('\'')
				.append(", availableProcessors=")
				.append(availableProcessors)
				.append(", name='")
				.append(name)
				.append('\'')
				.append('}')
				.toString();
		}
	}
}
