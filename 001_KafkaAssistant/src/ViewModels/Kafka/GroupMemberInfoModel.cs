/*
 * Describes one member of a consumer group: client host, client id, member id, a selection flag
 * for the UI, and the Confluent.Kafka TopicPartitions assigned to it.
 */
using Confluent.Kafka;
using log4net;
using System.Collections.ObjectModel;

namespace KafkaAssistant.ViewModels.Kafka
{
    public class GroupMemberInfoModel : ViewModelBase
    {
        /// <summary>
        /// 客户端IP
        /// </summary>
        public string ClientHost
        {
            get => _clientHost;
            set => SetField(ref _clientHost, value);
        }
        private string _clientHost = string.Empty;

        /// <summary>
        /// 客户端编号，方便阅读为人为约定的非必备属性
        /// </summary>
        public string ClientId
        {
            get => _clientId;
            set => SetField(ref _clientId, value);
        }
        private string _clientId = string.Empty;

        /// <summary>
        /// UI selection state only; nothing else here reads it.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set => SetField(ref _isSelected, value);
        }

        private bool _isSelected;

        /// <summary>
        /// 成员Id，以clientId加GUID组成。
        /// </summary>
        public string MemberId
        {
            get => _memberId;
            set => SetField(ref _memberId, value);
        }
        private string _memberId = string.Empty;

        /// <summary>
        /// Get-only and created once, so assignments are changed by editing this collection in
        /// place.
        /// </summary>
        public ObservableCollection<TopicPartition> TopicPartitions { get; } =
            new ObservableCollection<TopicPartition>();
    }
}
