/*
 * Holds the same meter fields as the byte models, but for incoming messages.
 * BrokerMetadataModel.Circle charts three of its rates: one-minute, five-minute and
 * fifteen-minute, each in its own array.
 */
namespace KafkaAssistant.ViewModels.Kafka
{
    public class MessagesInPerSecModel : ViewModelBase
    {
        public string EventType
        {
            get => _eventType;
            set => SetField(ref _eventType, value);
        }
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
        /// Copied into MessagesPerMinDataPoints on each successful tick.
        /// </summary>
        public double OneMinuteRate
        {
            get => _oneMinuteRate;
            set => SetField(ref _oneMinuteRate, value);
        }
        private double _oneMinuteRate;
        /// <summary>
        /// This rate and FifteenMinuteRate feed MessagesPerFiveMinDataPoints and
        /// MessagesPerFifteenMinDataPoints.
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
        /// <summary>
        /// MeanRate, Count and the strings are not charted; they are only bound directly.
        /// </summary>
        public double MeanRate
        {
            get => _meanRate;
            set => SetField(ref _meanRate, value);
        }
        private double _meanRate;

    }
}
