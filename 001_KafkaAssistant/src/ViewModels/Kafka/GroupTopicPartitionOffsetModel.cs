/*
 * Describes one topic-partition of a consumer group: the partition's high and low watermarks, the
 * group's committed offset, and the member that owns it. Lag is derived rather than stored.
 */
namespace KafkaAssistant.ViewModels.Kafka
{
    public class GroupTopicPartitionOffsetModel : ViewModelBase
    {
        public string Topic
        {
            get => _topic;
            set => SetField(ref _topic, value);
        }
        private string _topic = string.Empty;
        public int PartitionId
        {
            get => _partitionId;
            set => SetField(ref _partitionId, value);
        }
        private int _partitionId;
        public long WatermarkHigh
        {
            get => _watermarkHigh;
            set => SetField(ref _watermarkHigh, value);
        }
        private long _watermarkHigh;
        public long WatermarkLow
        {
            get => _watermarkLow;
            set => SetField(ref _watermarkLow, value);
        }   
        private long _watermarkLow;
        public long Offset
        {
            get => _offset;
            set => SetField(ref _offset, value);
        }
        private long _offset;
        public long Lag
        {
            // Computed on every read as WatermarkHigh − Offset, with no clamping. Example: high
            // watermark 1200 and offset 1150 give a lag of 50; if Offset exceeds WatermarkHigh the
            // result is negative.
            get => WatermarkHigh - Offset;
        }

        public string ClientId
        {
            get=> _clientId;
            set => SetField(ref _clientId, value);
        }
        /// <summary>
        /// Client, host and member default to "-", so a partition with no assigned member still
        /// shows a placeholder.
        /// </summary>
        private string _clientId = "-";
        public string Host
        {
            get => _host;
            set => SetField(ref _host, value);
        }
        private string _host = "-";
        public string MemberId
        {
            get => _memberId;
            set => SetField(ref _memberId, value);
        }
        private string _memberId = "-";
    }
}
