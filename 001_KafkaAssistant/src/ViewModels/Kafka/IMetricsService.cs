using System;

namespace KafkaAssistant.ViewModels.Kafka
{
    /// <summary>
    /// Broker metrics from one source, Jolokia over HTTP or JMX; BrokerMetadataModel samples
    /// through whichever the broker is configured for.
    /// </summary>
    public interface IMetricsService : IDisposable
    {
        BrokerModel GetBrokerModel(bool getOs = true);

        BrokerModel Dashboard(bool getOs = false);
    }
}
