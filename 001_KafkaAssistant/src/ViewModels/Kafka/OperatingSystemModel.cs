
/*
 * Holds one snapshot of the broker JVM's operating-system readings for data binding, with every
 * setter routed through ViewModelBase.SetField. It is filled either by JSON deserialization of the
 * Jolokia OperatingSystem attribute object, or by MetricsServiceJmx, which writes -1 for any
 * numeric reading that came back null.
 */
namespace KafkaAssistant.ViewModels.Kafka
{
    public class OperatingSystemModel : ViewModelBase
    {
        /// <summary>
        /// Numeric fields start at 0 and string fields at empty, so an instance that was never
        /// filled reads as zeros and blanks rather than -1.
        /// </summary>
        private long _openFileDescriptorCount;
        private long _committedVirtualMemorySize;
        private long _freePhysicalMemorySize;
        private double _systemLoadAverage;
        private string _arch = string.Empty;
        private double _processCpuLoad;
        private long _freeSwapSpaceSize;
        private long _totalPhysicalMemorySize;
        private string _name = string.Empty;
        private long _totalSwapSpaceSize;
        private long _processCpuTime;
        private long _maxFileDescriptorCount;
        private double _systemCpuLoad;
        private string _version = string.Empty;
        private long _availableProcessors;

        /// <summary>
        /// Property names double as the JSON attribute names matched during Jolokia deserialization
        /// under StaticValue.JsonSerializerOptions, so renaming one can change which attribute
        /// fills it.
        /// </summary>
        public long OpenFileDescriptorCount
        {
            get => _openFileDescriptorCount;
            set => SetField(ref _openFileDescriptorCount, value);
        }
        
        public long CommittedVirtualMemorySize
        {
            get => _committedVirtualMemorySize;
            set => SetField(ref _committedVirtualMemorySize, value);
        }
        
        public long FreePhysicalMemorySize
        {
            get => _freePhysicalMemorySize;
            set => SetField(ref _freePhysicalMemorySize, value);
        }
        
        public double SystemLoadAverage
        {
            get => _systemLoadAverage;
            set => SetField(ref _systemLoadAverage, value);
        }
        
        public string Arch
        {
            get => _arch;
            set => SetField(ref _arch, value);
        }
        
        /// <summary>
        /// The CPU loads are doubles; the JMX mapper parses them from the DTO's text form and uses
        /// -1 when a load is absent.
        /// </summary>
        public double ProcessCpuLoad
        {
            get => _processCpuLoad;
            set => SetField(ref _processCpuLoad, value);
        }
        
        public long FreeSwapSpaceSize
        {
            get => _freeSwapSpaceSize;
            set => SetField(ref _freeSwapSpaceSize, value);
        }
        
        /// <summary>
        /// Memory sizes and counts are long because byte totals easily exceed int's limit of about
        /// 2.1 billion.
        /// </summary>
        public long TotalPhysicalMemorySize
        {
            get => _totalPhysicalMemorySize;
            set => SetField(ref _totalPhysicalMemorySize, value);
        }
        
        public string Name
        {
            get => _name;
            set => SetField(ref _name, value);
        }
        
        public long TotalSwapSpaceSize
        {
            get => _totalSwapSpaceSize;
            set => SetField(ref _totalSwapSpaceSize, value);
        }
        
        public long ProcessCpuTime
        {
            get => _processCpuTime;
            set => SetField(ref _processCpuTime, value);
        }
        
        public long MaxFileDescriptorCount
        {
            get => _maxFileDescriptorCount;
            set => SetField(ref _maxFileDescriptorCount, value);
        }
        
        public double SystemCpuLoad
        {
            get => _systemCpuLoad;
            set => SetField(ref _systemCpuLoad, value);
        }
        
        public string Version
        {
            get => _version;
            set => SetField(ref _version, value);
        }
        
        /// <summary>
        /// Copied straight from the DTO getter, with no -1 fallback, when filled over JMX.
        /// </summary>
        public long AvailableProcessors
        {
            get => _availableProcessors;
            set => SetField(ref _availableProcessors, value);
        }
    }
}
