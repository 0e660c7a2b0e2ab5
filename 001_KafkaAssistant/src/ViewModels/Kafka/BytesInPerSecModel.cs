/*
 * Holds one meter reading for incoming bytes: event type, unit, cumulative count, and one-, five-,
 * fifteen-minute and mean rates. BrokerMetadataModel.Circle charts only OneMinuteRate; the other
 * values are available for direct binding.
 */
namespace KafkaAssistant.ViewModels.Kafka
{
    public class BytesInPerSecModel : ViewModelBase
    {
        /// <summary>
        /// BytesInPerSec
        /// </summary>
        public string EventType
        {
            get => _eventType;
            set => SetField(ref _eventType, value);
        }
        /// <summary>
        /// Unlike the sibling rate models, the string fields here have no initializer, so they
        /// start as null rather than empty.
        /// </summary>
        private string _eventType;
        /// <summary>
        /// bytes/second
        /// </summary>
        public string RateUnit
        {
            get => _rateUnit;
            set => SetField(ref _rateUnit, value);
        }
        private string _rateUnit;
        /// <summary>
        /// 数
        /// </summary>
        public long Count
        {
            get => _count;
            set => SetField(ref _count, value);
        }
        /// <summary>
        /// Cumulative count held as long; the rates are doubles.
        /// </summary>
        private long _count;
        /// <summary>
        /// 每1分钟
        /// </summary>
        public double OneMinuteRate
        {
            get => _oneMinuteRate;
            set => SetField(ref _oneMinuteRate, value);
        }
        /// <summary>
        /// Copied into BytesInPerMinDataPoints on every successful sampling tick.
        /// </summary>
        private double _oneMinuteRate;
        /// <summary>
        /// 每5分钟
        /// </summary>
        public double FiveMinuteRate
        {
            get => _fiveMinuteRate;
            set => SetField(ref _fiveMinuteRate, value);
        }
        private double _fiveMinuteRate;
        /// <summary>
        /// 每15分钟
        /// </summary>
        public double FifteenMinuteRate
        {
            get => _fifteenMinuteRate;
            set => SetField(ref _fifteenMinuteRate, value);
        }
        private double _fifteenMinuteRate;
        /// <summary>
        /// 平均
        /// </summary>
        public double MeanRate
        {
            get => _meanRate;
            set => SetField(ref _meanRate, value);
        }
        private double _meanRate;
    }
}
