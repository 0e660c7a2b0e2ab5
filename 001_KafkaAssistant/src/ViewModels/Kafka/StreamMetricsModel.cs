/*
 * Holds the metrics of one Kafka Streams client in bindable properties, as copied from a JMX
 * stream-metrics entry by MetricsServiceJmx.BuildStreamAppModel.
 */
using System.Text.Json.Serialization;

namespace KafkaAssistant.ViewModels.Kafka
{
    public class StreamMetricsModel : ViewModelBase
    {
        private bool _isExpanded;
        private string _clientId = string.Empty;
        private string _applicationId = string.Empty;
        private string _topology = string.Empty;
        /// <summary>
        /// Starts as an empty array rather than null, so a fresh instance has an image of length
        /// zero.
        /// </summary>
        private byte[] _topologyImage = [];
        private double _failedStreamThreads;
        private int _aliveStreamThreads;
        private string _commitId = string.Empty;
        private string _version = string.Empty;
       
        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetField(ref _isExpanded, value);
        }
        
        public string ClientId
        {
            get => _clientId;
            set => SetField(ref _clientId, value);
        }
        
        public string ApplicationId
        {
            get => _applicationId;
            set => SetField(ref _applicationId, value);
        }
        
        /// <summary>
        /// Holds the topology description text exactly as the JMX entry reports it.
        /// </summary>
        public string Topology
        {
            get => _topology;
            set => SetField(ref _topology, value);
        }

        /// <summary>
        /// Excluded from System.Text.Json serialization and deserialization, so the image bytes
        /// never travel with this model's JSON form. BuildStreamAppModel does not set it.
        /// </summary>
        [JsonIgnore]
        public byte[] TopologyImage
        {
            get => _topologyImage;
            set => SetField(ref _topologyImage, value);
        }
        
        /// <summary>
        /// A double even though it counts threads, matching the double.Parse in
        /// BuildStreamAppModel, where -1 means the reading was absent.
        /// </summary>
        public double FailedStreamThreads
        {
            get => _failedStreamThreads;
            set => SetField(ref _failedStreamThreads, value);
        }
        
        /// <summary>
        /// Here too, -1 marks an absent reading rather than zero live threads.
        /// </summary>
        public int AliveStreamThreads
        {
            get => _aliveStreamThreads;
            set => SetField(ref _aliveStreamThreads, value);
        }
        
        public string CommitId
        {
            get => _commitId;
            set => SetField(ref _commitId, value);
        }
        
        public string Version
        {
            get => _version;
            set => SetField(ref _version, value);
        }
    }
}
