namespace KafkaAssistant.ViewModels
{
    /// <summary>
    /// A favourite server: a Kafka cluster's bootstrap servers with their security settings, or a
    /// Kafka Connect REST address when IsKafkaConnect is set.
    /// </summary>
    public class ServerModel
    {
        public string Name { get; set; } = string.Empty;
        public string Host { get; set; } = string.Empty;
        public bool IsKafkaConnect { get; set; }
        public string SecurityProtocol { get; set; } = string.Empty;
        public string SaslMechanism { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string SslCaLocation { get; set; } = string.Empty;
        public string SslCertificateLocation { get; set; } = string.Empty;
        public string SslKeyLocation { get; set; } = string.Empty;
        public string SslKeyPassword { get; set; } = string.Empty;
        public bool TwoWayAuthentication { get; set; }

        public override string ToString() => string.IsNullOrEmpty(Name) ? Host : $"{Name} ({Host})";
    }
}
