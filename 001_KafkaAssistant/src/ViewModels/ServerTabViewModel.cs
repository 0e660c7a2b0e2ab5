/*
 * Turns one favourite cluster's settings into a BrokerService and shows what it reads as paired
 * lists: each Cache list keeps everything last read, and the observable collection beside it is
 * what the view shows. The constructor starts the first load without waiting, so the tab appears
 * before brokers, topics and groups arrive. Config, partition, group offset and ACL reads run on
 * demand, and each catches, logs and shows its own errors. Stream applications are read from their
 * own JMX endpoint rather than through the BrokerService. Close disposes the service and the
 * broker models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using BrokerService = KafkaAssistant.Services.BrokerService;
using KafkaAssistant.Utils;
using KafkaAssistant.ViewModels.Kafka;
using KafkaAssistant.Views;
using log4net;
using Microsoft.ClearScript.V8;

namespace KafkaAssistant.ViewModels
{
    /// <summary>
    /// A connected cluster's tab: brokers, topics, consumer groups, ACLs and Kafka Streams
    /// applications, each shown list filtered from its cache. The cluster is reached through one
    /// BrokerService built with the favourite's security settings.
    /// </summary>
    public class ServerTabViewModel : TabViewModelBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ServerTabViewModel));
        private readonly ServerModel _server;
        /// <summary>
        /// Serves every read of this tab: the first load on a pool thread, and the later reads on
        /// the thread that calls them. It is disposed in Close.
        /// </summary>
        private readonly BrokerService _brokerService;
        /// <summary>
        /// Bound to the Streams form. AddStreamApp takes this very instance as the new application
        /// and replaces it with a fresh one only on success.
        /// </summary>
        private StreamAppModel _newStreamApp = new StreamAppModel();

        /// <summary>
        /// The script engine shared by all tabs; MainWindow disposes it when it closes.
        /// </summary>
        public static V8ScriptEngine V8ScriptEngine { get; set; }

        public ServerTabViewModel(ServerModel server)
        {
            _server = server;
            // Security fields that are null in a favourite become empty strings, so the service
            // never sees null for an unset option.
            _brokerService = new BrokerService(server.Host)
            {
                SecurityProtocol = server.SecurityProtocol ?? string.Empty,
                SaslMechanism = server.SaslMechanism ?? string.Empty,
                Username = server.Username ?? string.Empty,
                Password = server.Password ?? string.Empty,
                SslCaLocation = server.SslCaLocation ?? string.Empty,
                SslCertificateLocation = server.SslCertificateLocation ?? string.Empty,
                SslKeyLocation = server.SslKeyLocation ?? string.Empty,
                SslKeyPassword = server.SslKeyPassword ?? string.Empty,
                TwoWayAuthentication = server.TwoWayAuthentication
            };
            AddStreamAppCommand = new DelegateCommand(AddStreamApp);
            // Not awaited. LoadAsync reports its own failures, so the constructor returns at once
            // and the lists fill in later.
            LoadAsync();
        }

        /// <summary>
        /// A favourite without a name is labelled by its host.
        /// </summary>
        public override string Header => string.IsNullOrEmpty(_server.Name) ? _server.Host : _server.Name;

        public ObservableCollection<BrokerMetadataModel> BrokerMetadataModels { get; } = new ObservableCollection<BrokerMetadataModel>();
        public List<BrokerMetadataModel> BrokerMetadataModelsCache { get; } = new List<BrokerMetadataModel>();
        public ObservableCollection<TopicMetadataModel> TopicMetadataModels { get; } = new ObservableCollection<TopicMetadataModel>();
        public List<TopicMetadataModel> TopicMetadataModelsCache { get; } = new List<TopicMetadataModel>();
        public ObservableCollection<GroupInfoModel> GroupInfoModels { get; } = new ObservableCollection<GroupInfoModel>();
        public List<GroupInfoModel> GroupInfoModelsCache { get; } = new List<GroupInfoModel>();
        public ObservableCollection<AclModel> AclModels { get; } = new ObservableCollection<AclModel>();
        public List<AclModel> AclModelsCache { get; } = new List<AclModel>();
        public ObservableCollection<StreamAppModel> StreamAppModels { get; } = new ObservableCollection<StreamAppModel>();
        public List<StreamAppModel> StreamAppModelsCache { get; } = new List<StreamAppModel>();

        /// <summary>
        /// The stream application being entered in the Streams form.
        /// </summary>
        public StreamAppModel NewStreamApp
        {
            get => _newStreamApp;
            set => SetField(ref _newStreamApp, value);
        }

        public ICommand AddStreamAppCommand { get; }

        /// <summary>
        /// Reads brokers, topics and consumer groups off the UI thread and shows them; a failure is
        /// logged and shown.
        /// </summary>
        private async void LoadAsync()
        {
            try
            {
                // Init runs before the three reads inside the same pool task, so they use a
                // prepared service. A throw from any step skips all three lists.
                var (brokers, topics, groups) = await Task.Run(() =>
                {
                    _brokerService.Init();
                    return (_brokerService.GetAllBrokers(), _brokerService.GetAllTopics(), _brokerService.GetGroupInfoModels());
                });
                // Brokers, topics and groups are sorted by id or name. Entries are appended
                // without clearing, and only the constructor calls this method.
                foreach (var broker in brokers.OrderBy(b => b.BrokerId))
                {
                    var model = new BrokerMetadataModel { BrokerId = broker.BrokerId, Host = broker.Host, Port = broker.Port };
                    BrokerMetadataModelsCache.Add(model);
                    BrokerMetadataModels.Add(model);
                }

                foreach (var topic in topics.OrderBy(t => t.Topic))
                {
                    // Topic models start with just the name. Their configs and partitions are
                    // filled later by RefreshTopicConfig and RefreshTopicPartition.
                    var model = new TopicMetadataModel { Topic = topic.Topic };
                    TopicMetadataModelsCache.Add(model);
                    TopicMetadataModels.Add(model);
                }

                foreach (var group in groups.OrderBy(g => g.Group))
                {
                    // Group models from the service are used as they are, so the cache and the
                    // shown list hold the same objects.
                    GroupInfoModelsCache.Add(group);
                    GroupInfoModels.Add(group);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                XMessageBox.Show(e.Message, Application.Current.MainWindow, false, null, "warning");
            }
        }

        /// <summary>
        /// Reads the broker's config into its cache and shows the entries whose name contains the
        /// filter, ignoring case.
        /// </summary>
        public void FlushBrokerConfig(BrokerMetadataModel broker, string filter)
        {
            // The read runs synchronously on the calling thread inside Fill.
            Fill(broker.ConfigEntryResultModelsCache, broker.ConfigEntryResultModels,
                () => _brokerService.GetBrokerConfigs(broker.BrokerId), filter);
        }

        public void RefreshTopicConfig(string topic, string filter)
        {
            // The lookup goes by exact name in the cache, so a topic hidden from the shown list is
            // still found. An unknown name does nothing.
            var model = TopicMetadataModelsCache.FirstOrDefault(t => t.Topic == topic);
            if (model != null)
            {
                Fill(model.ConfigEntryResultModelsCache, model.ConfigEntryResultModels,
                    () => _brokerService.GetTopicConfigs(topic), filter);
            }
        }

        /// <summary>
        /// Shared by both config refreshes. The read runs first, so a failing read leaves the cache
        /// and the shown list unchanged. Only then is the cache replaced and the shown list rebuilt
        /// from it.
        /// </summary>
        private static void Fill(List<ConfigEntryResultModel> cache, ObservableCollection<ConfigEntryResultModel> shown,
            Func<List<ConfigEntryResultModel>> read, string filter)
        {
            try
            {
                var entries = read();
                cache.Clear();
                cache.AddRange(entries);
                shown.Clear();
                // With filter "RETENTION", an entry named retention.ms passes and cleanup.policy
                // does not. A null or empty filter shows every entry.
                foreach (var entry in cache.Where(c => string.IsNullOrEmpty(filter) ||
                                                       c.Name.Contains(filter, StringComparison.OrdinalIgnoreCase)))
                {
                    shown.Add(entry);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                XMessageBox.Show(e.Message, Application.Current.MainWindow, false, null, "warning");
            }
        }

        /// <summary>
        /// Reads the topic's partitions with their leader, replicas, in-sync replicas and
        /// watermarks.
        /// </summary>
        public void RefreshTopicPartition(TopicMetadataModel topicModel)
        {
            try
            {
                // Partition metadata is read first, then the watermarks for those partitions,
                // which are keyed as "topic:partition".
                var topics = _brokerService.GetTopic(topicModel.Topic);
                var offsets = _brokerService.TopicPartitionOffset(topics);
                topicModel.PartitionModels.Clear();
                // Partitions from all returned topic entries are flattened and sorted by id. The
                // list is cleared only after both reads succeeded.
                foreach (var partition in topics.SelectMany(t => t.Partitions).OrderBy(p => p.PartitionId))
                {
                    // For topic orders, partition 2 is looked up as "orders:2". A partition
                    // missing from the map leaves watermarks null, and both watermarks become 0.
                    offsets.TryGetValue($"{topicModel.Topic}:{partition.PartitionId}", out var watermarks);
                    topicModel.PartitionModels.Add(new PartitionModel
                    {
                        PartitionId = partition.PartitionId,
                        Leader = partition.Leader,
                        Replicas = string.Join(",", partition.Replicas),
                        InSyncReplicas = string.Join(",", partition.InSyncReplicas),
                        WatermarkLow = watermarks?["low"] ?? 0,
                        WatermarkHigh = watermarks?["high"] ?? 0
                    });
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                XMessageBox.Show(e.Message, Application.Current.MainWindow, false, null, "warning");
            }
        }

        /// <summary>
        /// Reads the group's committed offsets with watermarks, lag and owning member.
        /// </summary>
        public void ListConsumerGroupOffsets(string group)
        {
            // An unknown group returns silently without calling the service.
            var model = GroupInfoModelsCache.FirstOrDefault(g => g.Group == group);
            if (model == null)
            {
                return;
            }

            try
            {
                // ToList produces the offsets once before anything is cleared. The cache and the
                // shown list get the same items, and a failure while producing them leaves both
                // untouched.
                var offsets = _brokerService.ConsumerGroupOffset(group).ToList();
                model.GroupTopicPartitionOffsetModelsCache.Clear();
                model.GroupTopicPartitionOffsetModelsCache.AddRange(offsets);
                model.GroupTopicPartitionOffsetModels.Clear();
                foreach (var offset in offsets)
                {
                    model.GroupTopicPartitionOffsetModels.Add(offset);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                XMessageBox.Show(e.Message, Application.Current.MainWindow, false, null, "warning");
            }
        }

        public async Task FlushAclsAsync()
        {
            try
            {
                // Awaited without Task.Run, so the lists are replaced after the await on the
                // caller's context. A failure keeps the previous ACLs.
                var acls = await _brokerService.GetAclsAsync();
                AclModelsCache.Clear();
                AclModelsCache.AddRange(acls);
                AclModels.Clear();
                foreach (var acl in acls)
                {
                    AclModels.Add(acl);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                XMessageBox.Show(e.Message, Application.Current.MainWindow, false, null, "warning");
            }
        }

        /// <summary>
        /// Reads the instances of the stream application entered in the form over JMX, renders each
        /// instance's topology, and adds the application to the list.
        /// </summary>
        private async void AddStreamApp()
        {
            // The form's instance is captured before the await, so the application added is the
            // one whose fields were read.
            var app = NewStreamApp;
            try
            {
                await Task.Run(() =>
                {
                    // AuthIndex 0 connects without credentials, and any other value passes the
                    // username and password. The connection is disposed when the pool task ends.
                    using var metricsService = app.AuthIndex == 0
                        ? new MetricsServiceJmx(app.Host, app.Port)
                        : new MetricsServiceJmx(app.Host, app.Port, app.Username, app.Password);
                    // Filling the application and rendering each instance's topology both happen
                    // on the pool thread, before anything is added to the lists.
                    metricsService.BuildStreamAppModel(app);
                    foreach (var instance in app.StreamMetricsModels)
                    {
                        instance.TopologyImage = TopologyUtil.Topology2Image(instance.Topology);
                    }
                });
                // The application is added to both lists, and the form is reset, only on success.
                // After a failure the entered values stay in the form for another try.
                StreamAppModelsCache.Add(app);
                StreamAppModels.Add(app);
                NewStreamApp = new StreamAppModel();
            }
            catch (Exception e)
            {
                Logger.Error(e);
                XMessageBox.Show(e.Message, Application.Current.MainWindow, false, null, "warning");
            }
        }

        /// <summary>
        /// Releases the cluster connection and stops every broker's sampling.
        /// </summary>
        public override void Close()
        {
            // The service is disposed first. Broker models are taken from the cache, so brokers
            // hidden from the shown list are disposed too.
            _brokerService.Dispose();
            foreach (var broker in BrokerMetadataModelsCache)
            {
                broker.Dispose();
            }
        }
    }
}
