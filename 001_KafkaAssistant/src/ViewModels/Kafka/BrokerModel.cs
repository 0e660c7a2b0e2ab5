/*
 * Holds one snapshot of a broker's metrics as bindable properties. BrokerMetadataModel.Circle
 * stores the snapshot a metrics client returns and copies its partition, leader and offline
 * counts, idle percent and rate values into chart arrays. The three rate models are created up
 * front, so a default instance can be read without null checks.
 */
namespace KafkaAssistant.ViewModels.Kafka
{
    public class BrokerModel : ViewModelBase
    {
        /// <summary>
        /// Jolokia版
        /// </summary>
        public JolokiaModel JolokiaModel
        {
            // No initializer, so this stays null until a snapshot assigns it, unlike the rate
            // models below.
            get => _jolokiaModel;
            set => SetField(ref _jolokiaModel, value);
        }
        private JolokiaModel _jolokiaModel;

        public OperatingSystemModel OperatingSystemModel
        {
            get => _operatingSystemModel;
            set => SetField(ref _operatingSystemModel, value);
        }
        /// <summary>
        /// Also null by default.
        /// </summary>
        private OperatingSystemModel _operatingSystemModel;

        /// <summary>
        /// 副本不足的分区数
        /// </summary>
        public int UnderReplicatedPartitions
        {
            // Circle does not copy this or ActiveControllerCount into any chart array; they are
            // only bound directly.
            get => _underReplicatedPartitions;
            set => SetField(ref _underReplicatedPartitions, value);
        }
        private int _underReplicatedPartitions;
        /// <summary>
        /// 激活的控制器
        /// </summary>
        public int ActiveControllerCount
        {
            get => _activeControllerCount;
            set => SetField(ref _activeControllerCount, value);
        }
        private int _activeControllerCount;
        /// <summary>
        /// 低的话过载了
        /// </summary>
        public double RequestHandlerAvgIdlePercent
        {
            // Copied into RequestHandlerAvgIdlePercentDataPoints on every successful tick.
            get => _requestHandlerAvgIdlePercent;
            set => SetField(ref _requestHandlerAvgIdlePercent, value);
        }
        private double _requestHandlerAvgIdlePercent;
        /// <summary>
        /// 分区数
        /// </summary>
        public int PartitionCount
        {
            // The int counts are widened to double when Circle stores them in the chart arrays.
            get => _partitionCount;
            set => SetField(ref _partitionCount, value);
        }
        private int _partitionCount;
        /// <summary>
        /// leader数
        /// </summary>
        public int LeaderCount
        {
            get => _leaderCount;
            set => SetField(ref _leaderCount, value);
        }
        private int _leaderCount;
        /// <summary>
        /// 离线分区数
        /// </summary>
        public int OfflinePartitionsCount
        {
            get => _offlinePartitionsCount;
            set => SetField(ref _offlinePartitionsCount, value);
        }
        private int _offlinePartitionsCount;

        /// <summary>
        /// 每秒每分钟、每5分钟、每15分钟 写入（produce）的字节数
        /// </summary>
        public BytesInPerSecModel BytesInPerSecModel
        {
            get => _bytesInPerSecModel;
            set => SetField(ref _bytesInPerSecModel, value);
        }
        /// <summary>
        /// Circle reads OneMinuteRate from this without a null check, so it must stay non-null; the
        /// same holds for the two models below.
        /// </summary>
        private BytesInPerSecModel _bytesInPerSecModel = new BytesInPerSecModel();

        /// <summary>
        /// 每秒每分钟、每5分钟、每15分钟 流出（consume）的字节数
        /// </summary>
        public BytesOutPerSecModel BytesOutPerSecModel
        {
            get => _bytesOutPerSecModel;
            set => SetField(ref _bytesOutPerSecModel, value);
        }
        private BytesOutPerSecModel _bytesOutPerSecModel = new BytesOutPerSecModel();

        /// <summary>
        /// 每秒每分钟、每5分钟、每15分钟写入的消息（message）数
        /// </summary>
        public MessagesInPerSecModel MessagesInPerSecModel
        {
            get => _messagesInPerSecModel;
            set => SetField(ref _messagesInPerSecModel, value);
        }
        private MessagesInPerSecModel _messagesInPerSecModel= new MessagesInPerSecModel();
    }
}
