/*
 * Describes a Jolokia agent: agent and protocol strings plus nested Config and Info objects.
 * JolokiaModel raises changes through SetField, but Config and Info are plain classes with
 * auto-properties and no change notification, so replacing the whole object is the only change a
 * binding on JolokiaModel sees. BrokerModel exposes this through its JolokiaModel property.
 */
namespace KafkaAssistant.ViewModels.Kafka
{
    public class JolokiaModel : ViewModelBase
    {
        public string Agent
        {
            get => _agent;
            set => SetField(ref _agent, value);
        }
        private string _agent = string.Empty;

        public string Protocol
        {
            get => _protocol;
            set => SetField(ref _protocol, value);
        }
        private string _protocol = string.Empty;

        public Config Config
        {
            get => _config;
            set => SetField(ref _config, value);
        }
        /// <summary>
        /// No initializer, so Config and Info are null until assigned.
        /// </summary>
        private Config _config;

        public Info Info
        {
            get => _info;
            set => SetField(ref _info, value);
        }
        private Info _info;

    }

    /// <summary>
    /// Every agent setting is held as a string, including settings that look numeric or boolean, so
    /// no value is parsed or checked here.
    /// </summary>
    public class Config
    {
        public string ListenForHttpService { get; set; }
        public string MaxCollectionSize { get; set; }
        public string AuthIgnoreCerts { get; set; }
        public string AgentId { get; set; }
        public string AgentType { get; set; }
        public string PolicyLocation { get; set; }
        public string AgentContext { get; set; }
        public string MimeType { get; set; }
        public string DiscoveryEnabled { get; set; }
        public string Streaming { get; set; }
        public string HistoryMaxEntries { get; set; }
        public string AllowDnsReverseLookup { get; set; }
        public string MaxObjects { get; set; }
        public string Debug { get; set; }
        public string SerializeException { get; set; }
        public string MulticastGroup { get; set; }
        public string MaxDepth { get; set; }
        public string AuthMode { get; set; }
        public string AuthMatch { get; set; }
        public string CanonicalNaming { get; set; }
        public string AllowErrorDetails { get; set; }
        public string Realm { get; set; }
        public string IncludeStackTrace { get; set; }
        public string MulticastPort { get; set; }
        public string UseRestrictorService { get; set; }
        public string DebugMaxEntries { get; set; }
    }

    /// <summary>
    /// Also plain string auto-properties with no defaults, so each is null until set.
    /// </summary>
    public class Info
    {
        public string Product { get; set; }
        public string Vendor { get; set; }
        public string Version { get; set; }
    }
}
