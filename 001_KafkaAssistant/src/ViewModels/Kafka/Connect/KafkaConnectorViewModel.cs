/*
 * Wraps one connector from a Connect listing. The name and state are fixed when it is built, while
 * the topic and config lists start empty and are refilled by the two update methods.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using KafkaConnectApi;

namespace KafkaAssistant.ViewModels.Kafka.Connect
{
    /// <summary>
    /// One connector of a Kafka Connect tab; its topics and config are read on demand.
    /// </summary>
    public class KafkaConnectorViewModel : ViewModelBase
    {
        /// <summary>
        /// Borrowed from the parent Connect tab, which creates this client and disposes it in its
        /// Close.
        /// </summary>
        private readonly KafkaConnect _kafkaConnect;

        public KafkaConnectorViewModel(KafkaConnect kafkaConnect, KafkaConnectApi.Dtos.KafkaConnector connector)
        {
            _kafkaConnect = kafkaConnect;
            Name = connector.Name;
            // A listing without a status, or without a connector status, gives an empty state
            // rather than null.
            State = connector.Status?.Connector?.State ?? string.Empty;
        }

        public string Name { get; }

        /// <summary>
        /// The connector's state when the list was read, e.g. RUNNING or PAUSED.
        /// </summary>
        public string State { get; }

        public ObservableCollection<string> Topics { get; } = new ObservableCollection<string>();

        public ObservableCollection<KeyValuePair<string, string>> Configs { get; } = new ObservableCollection<KeyValuePair<string, string>>();

        public async Task UpdateTopicsAsync()
        {
            // The REST call runs on a pool thread. The clear and refill after the await run back
            // on the caller's context, so a call from the UI thread updates the bound list there.
            var topics = await Task.Run(() => _kafkaConnect.Topics(Name));
            Topics.Clear();
            foreach (var topic in topics)
            {
                Topics.Add(topic);
            }
        }

        public async Task UpdateConfigsAsync()
        {
            var configs = await Task.Run(() => _kafkaConnect.GetConnectorConfig(Name));
            Configs.Clear();
            foreach (var config in configs)
            {
                // Config values are objects: null shows as empty text, and anything else is shown
                // through ToString.
                Configs.Add(new KeyValuePair<string, string>(config.Key, config.Value?.ToString() ?? string.Empty));
            }
        }
    }
}
