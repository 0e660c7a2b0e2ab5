/*
 * Describes one consumer group for display: its id, simple-group flag, state, members and
 * per-partition offsets. The offsets are kept both in a plain list and in an observable
 * collection. All three collections are get-only, so callers fill and clear them but never replace
 * them.
 */
using Confluent.Kafka;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace KafkaAssistant.ViewModels.Kafka
{
    public class GroupInfoModel : ViewModelBase
    {

        public bool IsSimpleConsumerGroup
        {
            get => _isSimpleConsumerGroup;
            set => SetField(ref _isSimpleConsumerGroup, value);
        }
        private bool _isSimpleConsumerGroup;

        public string Group
        {
            get => _group;
            set => SetField(ref _group, value);
        }
        private string _group = string.Empty;
        /// <summary>
        /// 组状态(其值由GroupState转化而来)
        /// </summary>
        public string State
        {
            // The getter returns an upper-cased copy and leaves the stored value unchanged, so
            // "stable" reads as "STABLE". A null state reads as null because of the ?. operator,
            // and ToUpper uses the current culture.
            get => _state?.ToUpper();
            set => SetField(ref _state, value);
        }
        private string _state = string.Empty;
        /// <summary>
        /// Created once per instance.
        /// </summary>
        public ObservableCollection<GroupMemberInfoModel> GroupMemberInfoModels { get; } =
            new ObservableCollection<GroupMemberInfoModel>();

        public List<GroupTopicPartitionOffsetModel> GroupTopicPartitionOffsetModelsCache { get; } =
            new List<GroupTopicPartitionOffsetModel>();
        public ObservableCollection<GroupTopicPartitionOffsetModel> GroupTopicPartitionOffsetModels { get; } =
            new ObservableCollection<GroupTopicPartitionOffsetModel>();
    }
}
