/*
 * Builds one KafkaConnect client per tab from a favourite's address. LoadAsync lists connectors
 * through it and hands the same client to every connector view model. Close disposes the client,
 * so after Close the connectors' update calls would go to a disposed client.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using KafkaAssistant.ViewModels.Kafka.Connect;
using KafkaConnectApi;
using KafkaConnectApi.Auth;

namespace KafkaAssistant.ViewModels
{
    /// <summary>
    /// A Kafka Connect tab: the connectors of one Connect service, reached with the favourite's
    /// address and, when it has a username, basic authentication.
    /// </summary>
    public class KafkaConnectViewModel : TabViewModelBase
    {
        private readonly ServerModel _server;
        private readonly KafkaConnect _kafkaConnect;

        public KafkaConnectViewModel(ServerModel server)
        {
            _server = server;
            // The favourite's Host serves here as the REST base URL of the Connect service, not as
            // Kafka bootstrap servers.
            var builder = KafkaConnect.Builder().ServiceHttpUrl(server.Host);
            // An empty username means no authentication, and the password is then not used.
            if (!string.IsNullOrEmpty(server.Username))
            {
                builder.Authentication(new AuthenticationBasic(server.Username, server.Password));
            }

            _kafkaConnect = builder.Build();
        }

        public override string Header => string.IsNullOrEmpty(_server.Name) ? _server.Host : _server.Name;

        public ObservableCollection<KafkaConnectorViewModel> KafkaConnectorViewModels { get; } = new ObservableCollection<KafkaConnectorViewModel>();

        /// <summary>
        /// Holds every connector from the last load. The observable list beside it is the one the
        /// view binds to, and both are refilled together.
        /// </summary>
        public List<KafkaConnectorViewModel> KafkaConnectorViewModelsCache { get; } = new List<KafkaConnectorViewModel>();

        /// <summary>
        /// Lists the connectors off the calling thread and shows them all.
        /// </summary>
        public async Task LoadAsync()
        {
            var connectors = await Task.Run(() => _kafkaConnect.Connectors());
            // Both lists are cleared only after the listing returned, so a failed reload throws
            // before this point and keeps the previous connectors.
            KafkaConnectorViewModelsCache.Clear();
            KafkaConnectorViewModels.Clear();
            foreach (var connector in connectors)
            {
                // Each connector view model shares this tab's single client rather than opening
                // its own.
                var viewModel = new KafkaConnectorViewModel(_kafkaConnect, connector);
                KafkaConnectorViewModelsCache.Add(viewModel);
                KafkaConnectorViewModels.Add(viewModel);
            }
        }

        public override void Close()
        {
            _kafkaConnect.Dispose();
        }
    }
}
