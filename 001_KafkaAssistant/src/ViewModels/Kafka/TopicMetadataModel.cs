using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace KafkaAssistant.ViewModels.Kafka
{
    /// <summary>
    /// One topic of the server tab, with its config (shown list and cache), its partitions and the
    /// message filter settings BrokerService.FilterMessage reads.
    /// </summary>
    public class TopicMetadataModel : ViewModelBase
    {
        private string _topic = string.Empty;
        private bool _enableFilter;
        private string _filterKey = string.Empty;
        private string _filterValue = string.Empty;
        private int _filterTypeIndex;

        public string Topic
        {
            get => _topic;
            set => SetField(ref _topic, value);
        }

        public List<ConfigEntryResultModel> ConfigEntryResultModelsCache { get; } = new List<ConfigEntryResultModel>();

        public ObservableCollection<ConfigEntryResultModel> ConfigEntryResultModels { get; } = new ObservableCollection<ConfigEntryResultModel>();

        public ObservableCollection<PartitionModel> PartitionModels { get; } = new ObservableCollection<PartitionModel>();

        public bool EnableFilter
        {
            get => _enableFilter;
            set => SetField(ref _enableFilter, value);
        }

        public string FilterKey
        {
            get => _filterKey;
            set => SetField(ref _filterKey, value);
        }

        public string FilterValue
        {
            get => _filterValue;
            set => SetField(ref _filterValue, value);
        }

        /// <summary>
        /// 0 contains, 1 does not contain, 2 equals, 3 regular expression, 4 longer than.
        /// </summary>
        public int FilterTypeIndex
        {
            get => _filterTypeIndex;
            set => SetField(ref _filterTypeIndex, value);
        }
    }

    /// <summary>
    /// One partition of a topic: its leader, replicas, in-sync replicas and watermarks.
    /// </summary>
    public class PartitionModel
    {
        public int PartitionId { get; set; }
        public int Leader { get; set; }
        public string Replicas { get; set; } = string.Empty;
        public string InSyncReplicas { get; set; } = string.Empty;
        public long WatermarkLow { get; set; }
        public long WatermarkHigh { get; set; }
    }
}
