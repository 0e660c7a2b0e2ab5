/*
 * Holds one stream application's host, port and credential fields, plus the StreamMetricsModel
 * list that MetricsServiceJmx.BuildStreamAppModel clears and refills.
 */
using System.Collections.ObjectModel;

namespace KafkaAssistant.ViewModels.Kafka
{
    public class StreamAppModel : ViewModelBase
    {
        private bool _isExpanded;
        private string _host = string.Empty;
        private int _port = 0;
        private int _authIndex = 1;
        private string _username = string.Empty;
        private string _password = string.Empty;

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetField(ref _isExpanded, value);
        }

        /// <summary>
        /// Derived on every read from Host and Port, e.g. "broker1" and 9999 give "broker1:9999";
        /// with the defaults it reads ":0".
        /// </summary>
        public string StreamAppId
        {
            get => $"{Host}:{Port}";
        }

        /// <summary>
        /// BuildStreamAppModel mutates this same instance in place. Unlike the other properties,
        /// its auto-property setter raises no change notification.
        /// </summary>
        public ObservableCollection<StreamMetricsModel> StreamMetricsModels { get; set; } = new ObservableCollection<StreamMetricsModel>();

        public string Host
        {
            get => _host;
            set => SetField(ref _host, value);
        }

        public int Port
        {
            get => _port;
            set => SetField(ref _port, value);
        }

        public int AuthIndex
        {
            get => _authIndex;
            set => SetField(ref _authIndex, value);
        }

        public string Username
        {
            get => _username;
            set => SetField(ref _username, value);
        }

        public string Password
        {
            get => _password;
            set => SetField(ref _password, value);
        }
    }
}
