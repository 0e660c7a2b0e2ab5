/*
 * Describes one configuration entry as a bindable row: name, current value, default value and
 * description, plus default, read-only and sensitive flags. BrokerMetadataModel keeps these both
 * in a plain list and in an observable collection.
 */
namespace KafkaAssistant.ViewModels.Kafka
{
    public class ConfigEntryResultModel : ViewModelBase
    {
        /// <summary>
        /// The flags start false, so an entry counts as non-default, writable and not sensitive
        /// until it is set otherwise.
        /// </summary>
        public bool IsDefault 
        {
            get => _isDefault;
            set => SetField(ref _isDefault, value);
        }
        private bool _isDefault;
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => SetField(ref _isReadOnly, value);
        }
        private bool _isReadOnly;
        public bool IsSensitive
        {
            get => _isSensitive;
            set => SetField(ref _isSensitive, value);
        }
        private bool _isSensitive;
        public string Name
        {
            get => _name;
            set => SetField(ref _name, value);
        }
        /// <summary>
        /// String fields default to empty, so a freshly created row binds "" rather than null.
        /// </summary>
        private string _name = string.Empty;
        public string Value
        {
            get => _value;
            set => SetField(ref _value, value);
        }
        private string _value = string.Empty;
        public string DefaultValue
        {
            get => _defaultValue;
            set => SetField(ref _defaultValue, value);
        }
        private string _defaultValue = string.Empty;
        public string Desc
        {
            get => _desc;
            set => SetField(ref _desc, value);
        }
        private string _desc = string.Empty;

    }
}
