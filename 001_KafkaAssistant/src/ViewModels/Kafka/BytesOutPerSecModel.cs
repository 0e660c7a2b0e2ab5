/*
 * Holds the same meter fields as BytesInPerSecModel, but for outgoing bytes. Its string fields
 * start empty instead of null. Only OneMinuteRate is charted by BrokerMetadataModel.Circle.
 */
namespace KafkaAssistant.ViewModels.Kafka
{
    public class BytesOutPerSecModel : ViewModelBase
    {
        public string EventType
        {
            get => _eventType;
            set => SetField(ref _eventType, value);
        }
        /// <summary>
        /// Empty-string defaults mean bindings see "" rather than null until a reading is assigned.
        /// </summary>
        private string _eventType = string.Empty;
        public string RateUnit
        {
            get => _rateUnit;
            set => SetField(ref _rateUnit, value);
        }
        private string _rateUnit = string.Empty;
        public long Count
        {
            get => _count;
            set => SetField(ref _count, value);
        }
        private long _count;
        /// <summary>
        /// Copied into BytesOutPerMinDataPoints on every successful tick.
        /// </summary>
        public double OneMinuteRate
        {
            get => _oneMinuteRate;
            set => SetField(ref _oneMinuteRate, value);
        }
        private double _oneMinuteRate;
        /// <summary>
        /// The five- and fifteen-minute rates and MeanRate are not charted; they are only bound
        /// directly.
        /// </summary>
        public double FiveMinuteRate
        {
            get => _fiveMinuteRate;
            set => SetField(ref _fiveMinuteRate, value);
        }
        private double _fiveMinuteRate;
        public double FifteenMinuteRate
        {
            get => _fifteenMinuteRate;
            set => SetField(ref _fifteenMinuteRate, value);
        }
        private double _fifteenMinuteRate;
        public double MeanRate
        {
            get => _meanRate;
            set => SetField(ref _meanRate, value);
        }
        private double _meanRate;
    }
}
