/*
 * Holds the Kafka version and commit id strings as bindable properties, both starting empty.
 */
namespace KafkaAssistant.ViewModels.Kafka
{
    public class KafkaAppInfoModel : ViewModelBase
    {
        public string Version
        {
            get => _version;
            set => SetField(ref _version, value);
        }
        private string _version = string.Empty;
        public string CommitId
        {
            get => _commitId;
            set => SetField(ref _commitId, value);
        }
        private string _commitId = string.Empty;
    }
}
