using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using KafkaAssistant.Properties;
using KafkaAssistant.Views;
using log4net;

namespace KafkaAssistant.ViewModels
{
    /// <summary>
    /// The home tab: the favourite servers kept in the settings, a form to add one, and opening a
    /// favourite as a cluster tab or a Kafka Connect tab.
    /// </summary>
    public class HomeTabViewModel : TabViewModelBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(HomeTabViewModel));
        private readonly MainViewModel _mainViewModel;
        private ServerModel _newServer = new ServerModel();

        public HomeTabViewModel(MainViewModel mainViewModel)
        {
            _mainViewModel = mainViewModel;
            FavoriteServers = new ObservableCollection<ServerModel>(Settings.Default.FavoriteServers);
            AddServerCommand = new DelegateCommand(AddServer);
        }

        public override string Header => "Home";

        public ObservableCollection<ServerModel> FavoriteServers { get; }

        /// <summary>
        /// The server being entered in the form.
        /// </summary>
        public ServerModel NewServer
        {
            get => _newServer;
            set => SetField(ref _newServer, value);
        }

        public ICommand AddServerCommand { get; }

        /// <summary>
        /// Stores the entered server as a favourite and clears the form; a server without a host is
        /// ignored.
        /// </summary>
        public void AddServer()
        {
            if (string.IsNullOrWhiteSpace(NewServer.Host))
            {
                return;
            }

            FavoriteServers.Add(NewServer);
            Settings.Default.FavoriteServers.Add(NewServer);
            Settings.Default.Save();
            NewServer = new ServerModel();
        }

        public void ConnectToServer(ServerModel server)
        {
            _mainViewModel.Open(new ServerTabViewModel(server));
        }

        /// <summary>
        /// Opens the Kafka Connect tab, then lists its connectors; a failure is logged and shown.
        /// </summary>
        public async Task ConnectToKafkaConnectAsync(ServerModel server)
        {
            try
            {
                var viewModel = new KafkaConnectViewModel(server);
                _mainViewModel.Open(viewModel);
                await viewModel.LoadAsync();
            }
            catch (Exception e)
            {
                Logger.Error(e);
                XMessageBox.Show(e.Message, Application.Current.MainWindow, false, null, "warning");
            }
        }
    }
}
