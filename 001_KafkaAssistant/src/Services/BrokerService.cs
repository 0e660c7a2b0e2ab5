/*
 * Wraps one Kafka cluster behind a long-lived admin client, short-lived consumers and an optional
 * producer, so the cluster can be browsed, edited and probed. Every client config starts from the
 * bootstrap address and then passes through ConfigSecurity, so the security properties must be set
 * before Init or any call that builds a client. Init must run before the admin methods, and
 * DeleteTopic rebuilds the admin client afterwards. Message reads run on a BackgroundWorker: a
 * consumer with a random group reads messages and pushes each one that passes FilterMessage
 * through ReportProgress. Producing needs PreCreateMessage, then CreateMessage calls, then
 * PostCreateMessage; the health checks report failures as Unhealthy results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;
using Confluent.Kafka;
using System.Text.Json;
using System.Text.RegularExpressions;
using Confluent.Kafka.Admin;
using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace KafkaAssistant.Services
{
    /// <summary>
    /// Disposal covers only the admin client; the producer built by PreCreateMessage is released
    /// separately through PostCreateMessage.
    /// </summary>
    public class BrokerService : IDisposable
    {
        /// <summary>
        /// Bootstrap address copied into every admin, consumer and producer config; it is fixed for
        /// the lifetime of the instance.
        /// </summary>
        private readonly string _bootstrapServer;
        /// <summary>
        /// Null until Init runs; DeleteTopic disposes and rebuilds it, and Dispose releases it. The
        /// admin methods dereference it without a null check, so calling them before Init throws
        /// NullReferenceException.
        /// </summary>
        private IAdminClient _adminClient;
        /// <summary>
        /// Exists only between PreCreateMessage and PostCreateMessage; while it is null,
        /// CreateMessage sends nothing.
        /// </summary>
        private IProducer<string, byte[]> _producer;
        /// <summary>
        /// Read only for the SSL and SASL_SSL protocols, where true adds the client certificate,
        /// key and key password for mutual TLS.
        /// </summary>
        public bool TwoWayAuthentication { get; set; }
        /// <summary>
        /// Matched case-sensitively against SASL_PLAINTEXT, SSL and SASL_SSL in ConfigSecurity; any
        /// other value, including the empty default, leaves the config's security settings
        /// untouched.
        /// </summary>
        public string SecurityProtocol { get; set; } = string.Empty;
        /// <summary>
        /// Matched case-sensitively against PLAIN, SCRAM-SHA-256 and SCRAM-SHA-512; an unmatched
        /// value leaves the mechanism unset, but the username and password are still applied.
        /// </summary>
        public string SaslMechanism { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string SslCaLocation { get; set; } = string.Empty;
        public string SslCertificateLocation { get; set; } = string.Empty;
        public string SslKeyLocation { get; set; } = string.Empty;
        public string SslKeyPassword { get; set; } = string.Empty;

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(BrokerService));

        /// <summary>
        /// Topic that the three health checks look for, create, write to and read from;
        /// HealthCheckSendMessage repeats the same literal instead of reading this field.
        /// </summary>
        public static readonly string HealthCheckTopic = "health-check-topic";

        /// <summary>
        /// Only stores the address; no connection is made until Init or a method that builds its
        /// own client.
        /// </summary>
        public BrokerService(string bootstrapServer)
        {
            _bootstrapServer = bootstrapServer;
        }

        /// <summary>
        /// The admin config, security included, is captured when the client is built, so security
        /// properties changed afterwards only reach the admin client after Init runs again.
        /// </summary>
        public void Init()
        {
            var adminClientBuilder = new AdminClientBuilder(GetAdminClientConfig());
            _adminClient = adminClientBuilder.Build();
        }

        /// <summary>
        /// Copies the security properties onto any client config, so admin, consumer and producer
        /// clients get the same settings. The SASL_PLAINTEXT and SASL_SSL branches set the same
        /// SASL fields, and SSL and SASL_SSL share the CA and mutual-TLS handling.
        /// </summary>
        private void ConfigSecurity(ClientConfig config)
        {
            if (SecurityProtocol.Equals("SASL_PLAINTEXT"))
            {
                config.SecurityProtocol = Confluent.Kafka.SecurityProtocol.SaslPlaintext;
                if (SaslMechanism.Equals("PLAIN"))
                {
                    config.SaslMechanism = Confluent.Kafka.SaslMechanism.Plain;
                }
                else if (SaslMechanism.Equals("SCRAM-SHA-256"))
                {
                    config.SaslMechanism = Confluent.Kafka.SaslMechanism.ScramSha256;
                }
                else if (SaslMechanism.Equals("SCRAM-SHA-512"))
                {
                    config.SaslMechanism = Confluent.Kafka.SaslMechanism.ScramSha512;
                }
                // Credentials are applied for every SASL mechanism string, matched or not.
                config.SaslUsername = Username;
                config.SaslPassword = Password;
            }
            else if (SecurityProtocol.Equals("SSL"))
            {
                config.SecurityProtocol = Confluent.Kafka.SecurityProtocol.Ssl;
                // A blank CA path is skipped, so the library keeps its own default instead of
                // receiving an empty path.
                if (!string.IsNullOrWhiteSpace(SslCaLocation))
                {
                    config.SslCaLocation = SslCaLocation;
                }

                // Certificate, key and key password are copied as they are, even when blank,
                // whenever two-way authentication is on.
                if (TwoWayAuthentication)
                {
                    config.SslCertificateLocation = SslCertificateLocation;
                    config.SslKeyLocation = SslKeyLocation;
                    config.SslKeyPassword = SslKeyPassword;
                }
            }
            else if (SecurityProtocol.Equals("SASL_SSL"))
            {
                // Same SASL handling as the SASL_PLAINTEXT branch, followed by the same CA and
                // mutual-TLS handling as the SSL branch.
                config.SecurityProtocol = Confluent.Kafka.SecurityProtocol.SaslSsl;
                if (SaslMechanism.Equals("PLAIN"))
                {
                    config.SaslMechanism = Confluent.Kafka.SaslMechanism.Plain;
                }
                else if (SaslMechanism.Equals("SCRAM-SHA-256"))
                {
                    config.SaslMechanism = Confluent.Kafka.SaslMechanism.ScramSha256;
                }
                else if (SaslMechanism.Equals("SCRAM-SHA-512"))
                {
                    config.SaslMechanism = Confluent.Kafka.SaslMechanism.ScramSha512;
                }
                config.SaslUsername = Username;
                config.SaslPassword = Password;

                if (!string.IsNullOrWhiteSpace(SslCaLocation))
                {
                    config.SslCaLocation = SslCaLocation;
                }

                if (TwoWayAuthentication)
                {
                    config.SslCertificateLocation = SslCertificateLocation;
                    config.SslKeyLocation = SslKeyLocation;
                    config.SslKeyPassword = SslKeyPassword;
                }
            }
        }

        /// <summary>
        /// The admin config carries only the address and security settings; Init builds the admin
        /// client from it.
        /// </summary>
        private AdminClientConfig GetAdminClientConfig()
        {
            var config = new AdminClientConfig
            {
                BootstrapServers = _bootstrapServer
            };
            ConfigSecurity(config);
            return config;
        }

        /// <summary>
        /// Each call gets a new random group id, so a consumer built from it never joins an
        /// existing group. Auto-commit is off, so reading messages through it does not commit
        /// offsets automatically. Every consumer in this class starts from this config.
        /// </summary>
        private ConsumerConfig GetConsumerConfig()
        {
            var config = new ConsumerConfig()
            {
                BootstrapServers = _bootstrapServer,
                GroupId = Guid.NewGuid().ToString(),
                EnableAutoCommit = false,
            };
            ConfigSecurity(config);
            return config;
        }

        /// <summary>
        /// Base producer config; PreCreateMessage and HealthCheckSendMessage set compression and
        /// acks on top of it.
        /// </summary>
        private ProducerConfig GetProducerConfig()
        {
            var config = new ProducerConfig
            {
                BootstrapServers = _bootstrapServer
            };
            ConfigSecurity(config);
            return config;
        }

        /// <summary>
        /// Each metadata call here sends a fresh request with a 10 second timeout; nothing is
        /// cached between calls.
        /// </summary>
        public Metadata GetBrokerMetadata()
        {
            return _adminClient.GetMetadata(TimeSpan.FromSeconds(10));
        }

        public List<BrokerMetadata> GetAllBrokers()
        {
            return _adminClient.GetMetadata(TimeSpan.FromSeconds(10)).Brokers;
        }

        public List<TopicMetadata> GetAllTopics()
        {
            return _adminClient.GetMetadata(TimeSpan.FromSeconds(10)).Topics;
        }
        /// <summary>
        /// The break at the end of the loop body stops after the first broker in the metadata, so
        /// only that broker's configs are returned. With no brokers the result is an empty list.
        /// </summary>
        public List<ViewModels.Kafka.ConfigEntryResultModel> GetBrokerConfigs()
        {
            var ret = new List<ViewModels.Kafka.ConfigEntryResultModel>();
            var allBrokers = _adminClient.GetMetadata(TimeSpan.FromSeconds(10)).Brokers;
            foreach (var brokerMetadata in allBrokers)
            {
                // The broker id becomes the resource name as its decimal string, e.g. broker 1 is
                // described as "1".
                var configResource = new ConfigResource() {Name = brokerMetadata.BrokerId.ToString(), Type = ResourceType.Broker};
                var rss = new List<ConfigResource>() {configResource};
                // Reading Result blocks the caller until the describe request finishes; a failure
                // surfaces as an AggregateException.
                var taskResult = _adminClient.DescribeConfigsAsync(rss);
                foreach (var describeConfigsResult in taskResult.Result)
                {
                    foreach (var configEntryResult in describeConfigsResult.Entries.Values)
                    {
                        // Looked up by config name; the result is read with the default value at
                        // index 0 and the description at index 1.
                        var tuple = Utils.TopicConfigUtil.GetBrokerDefaultValueAndDesc(configEntryResult.Name);
                        ret.Add(new ViewModels.Kafka.ConfigEntryResultModel()
                        {Name = configEntryResult.Name, IsDefault = configEntryResult.IsDefault, IsReadOnly = configEntryResult.IsReadOnly, IsSensitive = configEntryResult.IsSensitive, Value = configEntryResult.Value, DefaultValue = tuple[0], Desc = tuple[1]});
                    }
                }

                break;
            }

            // Ordinal comparison sorts by config name in a culture-independent, case-sensitive
            // order.
            ret.Sort((x, y) => { return string.Compare(x.Name, y.Name, StringComparison.Ordinal); });
            return ret;
        }

        /// <summary>
        /// Same result shape as the parameterless overload, but for one broker id that the caller
        /// chooses.
        /// </summary>
        public List<ViewModels.Kafka.ConfigEntryResultModel> GetBrokerConfigs(int brokerId)
        {
            var ret = new List<ViewModels.Kafka.ConfigEntryResultModel>();
            var configResource = new ConfigResource() {Name = brokerId.ToString(), Type = ResourceType.Broker};
            var rss = new List<ConfigResource>() {configResource};
            var taskResult = _adminClient.DescribeConfigsAsync(rss);
            foreach (var describeConfigsResult in taskResult.Result)
            {
                foreach (var configEntryResult in describeConfigsResult.Entries.Values)
                {
                    var tuple = Utils.TopicConfigUtil.GetBrokerDefaultValueAndDesc(configEntryResult.Name);
                    ret.Add(new ViewModels.Kafka.ConfigEntryResultModel()
                    {Name = configEntryResult.Name, IsDefault = configEntryResult.IsDefault, IsReadOnly = configEntryResult.IsReadOnly, IsSensitive = configEntryResult.IsSensitive, Value = configEntryResult.Value, DefaultValue = tuple[0], Desc = tuple[1]});
                }
            }
            
            ret.Sort((x, y) => { return string.Compare(x.Name, y.Name, StringComparison.Ordinal); });
            return ret;
        }

        /// <summary>
        /// Describes one topic's configs; default values and descriptions come from the topic
        /// table, not the broker table.
        /// </summary>
        public List<ViewModels.Kafka.ConfigEntryResultModel> GetTopicConfigs(string topic)
        {
            var ret = new List<ViewModels.Kafka.ConfigEntryResultModel>();
            var configResource = new ConfigResource() {Name = topic, Type = ResourceType.Topic};
            var rss = new List<ConfigResource>() {configResource};
            // Blocks on Result like the broker overloads, so a missing topic or failed request
            // surfaces here as an AggregateException.
            var taskResult = _adminClient.DescribeConfigsAsync(rss);
            foreach (var describeConfigsResult in taskResult.Result)
            {
                foreach (var configEntryResult in describeConfigsResult.Entries.Values)
                {
                    var tuple = Utils.TopicConfigUtil.GetTopicDefaultValueAndDesc(configEntryResult.Name);
                    ret.Add(new ViewModels.Kafka.ConfigEntryResultModel()
                    {
                        Name = configEntryResult.Name, IsDefault = configEntryResult.IsDefault, IsReadOnly = configEntryResult.IsReadOnly, 
                        IsSensitive = configEntryResult.IsSensitive, Value = configEntryResult.Value, 
                        DefaultValue = tuple[0], Desc = tuple[1]
                    });
                }
            }

            ret.Sort((x, y) => { return string.Compare(x.Name, y.Name, StringComparison.Ordinal); });
            return ret;
        }

        /// <summary>
        /// A null or empty key makes the call do nothing. The incremental Set operation changes
        /// only this key and leaves the topic's other overrides as they are, and Wait blocks until
        /// the broker answers.
        /// </summary>
        public void UpdateTopicConfig(string topic, string key, string value)
        {
            if (!string.IsNullOrEmpty(key))
            {
                var configResource = new ConfigResource() {Name = topic, Type = ResourceType.Topic};
                var rss = new Dictionary<ConfigResource, List<ConfigEntry>>()
                {
                    {configResource, new List<ConfigEntry>() {new ConfigEntry() {Name = key, Value = value, IncrementalOperation = AlterConfigOpType.Set}}}
                };
                var taskResult = _adminClient.IncrementalAlterConfigsAsync(rss);
                taskResult.Wait();
            }
        }

        /// <summary>
        /// Requests metadata naming only this topic, with a 4 second timeout, and returns the topic
        /// list as it comes back.
        /// </summary>
        public List<TopicMetadata> GetTopic(string topic)
        {
            var metadata = _adminClient.GetMetadata(topic, TimeSpan.FromSeconds(4));
            var topics = metadata.Topics;
            return topics;
        }

        /// <summary>
        /// Builds a consumer only to query watermarks, one partition at a time with a 4 second
        /// timeout each. Keys take the form topic:partition, e.g. orders:2, and map to "low" and
        /// "high" entries: the first offset still stored and the offset the next message will get.
        /// A later duplicate key overwrites an earlier one.
        /// </summary>
        public Dictionary<string, Dictionary<string, long>> TopicPartitionOffset(List<TopicMetadata> topics)
        {
            var topicPartitionOffsets = new Dictionary<string, Dictionary<string, long>>();
            using (var consumer = new ConsumerBuilder<Null, string>(GetConsumerConfig()).Build())
            {
                foreach (var topic in topics)
                {
                    foreach (var metadataPartition in topic.Partitions)
                    {
                        var topicPartition = new TopicPartition(topic.Topic, metadataPartition.PartitionId);
                        // Each query blocks separately, so the total wait grows with the number of
                        // partitions.
                        var watermarkOffsets = consumer.QueryWatermarkOffsets(topicPartition, TimeSpan.FromSeconds(4));
                        var key = $"{topic.Topic}:{metadataPartition.PartitionId}";
                        var value = new Dictionary<String, long>()
                        {
                            ["low"] = watermarkOffsets.Low.Value,
                            ["high"] = watermarkOffsets.High.Value,
                        };
                        topicPartitionOffsets[key] = value;
                    }
                }
            }
            return topicPartitionOffsets;
        }

        /// <summary>
        /// Same as the metadata overload, but for partitions the caller chooses; GetMessages and
        /// ResetConsumerGroupOffset look up its keys.
        /// </summary>
        public Dictionary<string, Dictionary<string, long>> TopicPartitionOffset(List<TopicPartition> topicPartitions)
        {
            var topicPartitionOffsets = new Dictionary<string, Dictionary<string, long>>();
            using (var consumer = new ConsumerBuilder<Null, string>(GetConsumerConfig()).Build())
            {
                foreach (var topicPartition in topicPartitions)
                {
                    var watermarkOffsets = consumer.QueryWatermarkOffsets(topicPartition, TimeSpan.FromSeconds(4));
                    // The cast to int keeps the key in the plain topic:number form, so it matches
                    // the keys built from metadata and the lookups elsewhere.
                    var key = $"{topicPartition.Topic}:{(int)topicPartition.Partition}";
                    var value = new Dictionary<String, long>()
                    {
                        ["low"] = watermarkOffsets.Low.Value,
                        ["high"] = watermarkOffsets.High.Value,
                    };
                    topicPartitionOffsets[key] = value;
                }
            }
            return topicPartitionOffsets;
        }

        /// <summary>
        /// Starts a send batch by building the shared producer with the chosen compression and
        /// acks. CreateMessage sends only while this producer exists.
        /// </summary>
        public void PreCreateMessage(CompressionType compressionType, Acks acks)
        {
            var producerConfig = GetProducerConfig();
            producerConfig.CompressionType = compressionType;
            producerConfig.Acks = acks;
            _producer = new ProducerBuilder<string, byte[]>(producerConfig).Build();
        }

        /// <summary>
        /// With no producer, the null-conditional call skips disposal and the field stays null.
        /// </summary>
        public void PostCreateMessage()
        {
            _producer?.Dispose();
            _producer = null;
        }

        /// <summary>
        /// Encodes the text as UTF-8 bytes and delegates, so both overloads share the key, header
        /// and partition handling.
        /// </summary>
        public void CreateMessage(string topic, string key, string value, int? partitionId = null, string messageHeader = null)
        {
            var message = System.Text.Encoding.UTF8.GetBytes(value);
            CreateMessage(topic, key, message, partitionId, messageHeader);
        }

        /// <summary>
        /// Does nothing, without any error, unless PreCreateMessage has built the producer.
        /// </summary>
        public void CreateMessage(string topic, string key, byte[] value, int? partitionId = null, string messageHeader = null)
        {
            if (_producer != null)
            {
                // A blank or whitespace-only key is sent as a null key.
                var message = new Message<string, byte[]>
                {
                    Key = string.IsNullOrWhiteSpace(key) ? null : key,
                    Value = value
                };

                // The header text must be a JSON object of string to string; e.g. {"trace":"a1"}
                // becomes one header named trace holding the UTF-8 bytes of a1. A parse error is
                // logged and rethrown, so nothing is produced for that call.
                if (!string.IsNullOrWhiteSpace(messageHeader))
                {
                    try
                    {
                        var headers = new Confluent.Kafka.Headers();
                        var dictionary = JsonSerializer.Deserialize<Dictionary<string, string>>(messageHeader);
                        foreach (var entry in dictionary)
                        {
                            headers.Add(entry.Key, System.Text.Encoding.UTF8.GetBytes(entry.Value));
                        }
                        message.Headers = headers;
                    }
                    catch (Exception e)
                    {
                        Logger.Error("解析MessageHeader失败：", e);
                        throw;
                    }

                }
                

                // With a partition id, the message goes to that exact partition; without one, the
                // producer's partitioner chooses. Either way Wait blocks until delivery completes
                // under the configured acks, and a delivery failure surfaces as an
                // AggregateException.
                if (partitionId != null)
                {
                    Partition partition = new Partition(partitionId.Value);
                    var produceAsync = _producer.ProduceAsync(new TopicPartition(topic, partition), message);
                    produceAsync.Wait();
                }
                else
                {
                    var produceAsync = _producer.ProduceAsync(topic, message);
                    produceAsync.Wait();
                }
            }
        }

        /// <summary>
        /// Decides whether a consumed message is shown. With filtering off, every message passes.
        /// Otherwise FilterTypeIndex picks contains, not contains, equals, regex or
        /// length-greater-than, applied to the key, the value or both. When both filter fields are
        /// set, both tests must hold; when one is set, only that side is tested; when neither is
        /// set, the message passes. A message whose tested key or value is null or empty fails, and
        /// any index outside 0 to 4 rejects every message.
        /// </summary>
        private bool FilterMessage(ViewModels.Kafka.TopicMetadataModel topicMetadataModel, ViewModels.Kafka.MessageModel messageModel)
        {
            if (topicMetadataModel.EnableFilter)
            {
                //Source
                var filterKey = topicMetadataModel.FilterKey;
                var filterValue = topicMetadataModel.FilterValue;
                //Pattern
                switch (topicMetadataModel.FilterTypeIndex)
                {
                    case 0: //包含
                        // Contains compares ordinally and case-sensitively, e.g. key text "ord"
                        // matches key "order-1" but not "ORDER-1".
                        if (!string.IsNullOrEmpty(filterKey) && !string.IsNullOrEmpty(filterValue))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && messageModel.StringKey.Contains(filterKey) &&
                                !string.IsNullOrEmpty(messageModel.StringValue) && messageModel.StringValue.Contains(filterValue))
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(filterKey))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && messageModel.StringKey.Contains(filterKey))
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(filterValue))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringValue) &&
                                messageModel.StringValue.Contains(filterValue))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }

                        break;
                    case 1: //不包含
                        // Both sides must avoid their text. A message whose key avoids the key
                        // text but whose value contains the value text is rejected, and so is a
                        // message with an empty key.
                        if (!string.IsNullOrEmpty(filterKey) && !string.IsNullOrEmpty(filterValue))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && !messageModel.StringKey.Contains(filterKey) &&
                                !string.IsNullOrEmpty(messageModel.StringValue) && !messageModel.StringValue.Contains(filterValue))
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(filterKey))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && !messageModel.StringKey.Contains(filterKey))
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(filterValue))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringValue) &&
                                !messageModel.StringValue.Contains(filterValue))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }

                        break;
                    case 2: //等于
                        // Equals compares the whole string exactly and case-sensitively.
                        if (!string.IsNullOrEmpty(filterKey) && !string.IsNullOrEmpty(filterValue))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && messageModel.StringKey.Equals(filterKey) &&
                                !string.IsNullOrEmpty(messageModel.StringValue) && messageModel.StringValue.Equals(filterValue))
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(filterKey))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && messageModel.StringKey.Equals(filterKey))
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(filterValue))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringValue) &&
                                messageModel.StringValue.Equals(filterValue))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }

                        break;
                    case 3: //正则表达式
                        // Each pattern is compiled again for every message, and Match succeeds on
                        // a match anywhere in the string unless the pattern is anchored. An
                        // invalid pattern throws ArgumentException, which the GetMessages loops do
                        // not catch.
                        if (!string.IsNullOrEmpty(filterKey) && !string.IsNullOrEmpty(filterValue))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) &&
                                new Regex(filterKey).Match(messageModel.StringKey).Success &&
                                !string.IsNullOrEmpty(messageModel.StringValue) &&
                                new Regex(filterValue).Match(messageModel.StringValue).Success)
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(filterKey))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) &&
                                new Regex(filterKey).Match(messageModel.StringKey).Success)
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(filterValue))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringValue) &&
                                new Regex(filterValue).Match(messageModel.StringValue).Success)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }

                        break;
                    case 4: //长度大于
                        // Lengths are measured on the raw key and value bytes, so a filter of 3
                        // passes a 5-byte key. Filter text that is not an integer rejects the
                        // message.
                        if (!string.IsNullOrEmpty(filterKey) && !string.IsNullOrEmpty(filterValue))
                        {
                            if (messageModel.Key != null && int.TryParse(filterKey, out var keyLength) && messageModel.Key.Length > keyLength &&
                                messageModel.Value != null && int.TryParse(filterValue, out var valLength) &&
                                messageModel.Value.Length > valLength)
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(filterKey))
                        {
                            if (messageModel.Key != null && int.TryParse(filterKey, out var keyLength) && messageModel.Key.Length > keyLength)
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(filterValue))
                        {
                            if (messageModel.Value != null && int.TryParse(filterValue, out var valLength) &&
                                messageModel.Value.Length > valLength)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }

                        break;
                    default:
                        return false;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps the saved timeout choice to the wait used for consuming and for offset lookups by
        /// time: index 0 to 4 gives 2, 4, 6, 8 and 10 seconds, and anything else falls back to 4.
        /// The setting is read on every call, so a changed setting applies to the next Consume.
        /// </summary>
        private static TimeSpan GetTimeSpan()
        {
            switch (Properties.Settings.Default.TimeoutIndex)
            {
                case 0:
                    return TimeSpan.FromSeconds(2);
                case 1:
                    return TimeSpan.FromSeconds(4);
                case 2:
                    return TimeSpan.FromSeconds(6);
                case 3:
                    return TimeSpan.FromSeconds(8);
                case 4:
                    return TimeSpan.FromSeconds(10);
                default:
                    return TimeSpan.FromSeconds(4);
            }
        }

        /// <summary>
        /// Reads up to maxMessageSize filtered messages from the given partitions, starting at each
        /// partition's beginning. When fromBegin is false it starts at the end, so only messages
        /// that arrive during the consume wait are seen. Each passing message reaches the worker's
        /// progress handler.
        /// </summary>
        public void GetMessages(ViewModels.Kafka.TopicMetadataModel topicMetadataModel, List<int> partitions, BackgroundWorker backgroundWorker, int maxMessageSize, bool fromBegin = true)
        {
            // Zero or negative sizes fall back to 100, so the loop always has a positive limit.
            var messageSize = maxMessageSize > 0 ? maxMessageSize : 100;
            var topic = topicMetadataModel.Topic;
            using (var consumer = new ConsumerBuilder<byte[], byte[]>(GetConsumerConfig()).Build())
            {
                try
                {
                    var topicPartitionOffsets = new List<TopicPartitionOffset>();
                    foreach (var partitionId in partitions)
                    {
                        if (fromBegin)
                        {
                            topicPartitionOffsets.Add(new TopicPartitionOffset( new TopicPartition(topic, partitionId), Offset.Beginning));
                        }
                        else
                        {
                            topicPartitionOffsets.Add(new TopicPartitionOffset( new TopicPartition(topic, partitionId), Offset.End));
                        }
                    }
                    // Assign fixes the partitions and starting offsets directly without a group
                    // rebalance, so the random group id plays no part in where reading starts.
                    consumer.Assign(topicPartitionOffsets);

                    // Counts only messages that pass the filter, so with a narrow filter the loop
                    // keeps reading until a consume times out instead of stopping at the limit.
                    var preCnt = 0;
                    while (true)
                    {
                        try
                        {
                            //最大100
                            if (preCnt >= messageSize)
                            {
                                Logger.Info($"达到pageSize:{messageSize}限制值，退出循环");
                                break;
                            }

                            //当后台任务停止时，直接跳出循环
                            if (backgroundWorker.CancellationPending)
                            {
                                // On cancellation the method returns at once; messages already
                                // reported stay reported.
                                return;
                            }

                            // Consume returns null when no message arrives within the timeout.
                            // That null ends the loop, so a pause longer than the timeout ends the
                            // read even if later messages exist.
                            var cr = consumer.Consume(GetTimeSpan());
                            if (cr != null)
                            {
                                var messageModel = new ViewModels.Kafka.MessageModel
                                {
                                    Key = cr.Message.Key,
                                    Value = cr.Message.Value,
                                    DateTime = Utils.Common.GetDateTime(cr.Message.Timestamp.UnixTimestampMs),
                                    Topic = cr.Topic,
                                    Partition = cr.Partition,
                                    Offset = cr.Offset
                                };
                                // Header values are decoded as UTF-8 text; bytes that are not
                                // valid UTF-8 become replacement characters.
                                if (cr.Message.Headers != null)
                                {
                                    foreach (var messageHeader in cr.Message.Headers)
                                    {
                                        messageModel.Headers.Add(new ViewModels.Kafka.Header()
                                        {
                                            Key = messageHeader.Key,
                                            Value = System.Text.Encoding.UTF8.GetString(messageHeader.GetValueBytes()),
                                        });
                                    }
                                }

                                if (FilterMessage(topicMetadataModel, messageModel))
                                {
                                    preCnt++;
                                    // The percentage argument is always 1 and carries no progress
                                    // meaning; the handler receives the topic model and the
                                    // message model together in one array.
                                    backgroundWorker.ReportProgress(1, new object[] {topicMetadataModel, messageModel});
                                }
                            }
                            else
                            {
                                Logger.Info($"没有消息，退出循环");
                                break;
                            }
                        }
                        catch (ConsumeException e)
                        {
                            Logger.Error(e);
                            break;
                        }
                    }
                    return;
                }
                catch (OperationCanceledException)
                {
                    consumer.Close();
                    return;
                }
            }
        }

        /// <summary>
        /// Starts each partition at the first offset whose message timestamp is at or after start,
        /// then reads with the same limit, cancellation, timeout and filter rules as the other
        /// overloads.
        /// </summary>
        public void GetMessages(ViewModels.Kafka.TopicMetadataModel topicMetadataModel, List<int> partitions, DateTime start, BackgroundWorker backgroundWorker, int maxMessageSize)
        {
            var topic = topicMetadataModel.Topic;
            var messageSize = maxMessageSize > 0 ? maxMessageSize : 100;
            using (var consumer = new ConsumerBuilder<byte[], byte[]>(GetConsumerConfig()).Build())
            {
                try
                {
                    Logger.Info($"获取指定时间{start}之后的消息");
                    // specific DateTime to Timestamp
                    var time = new Timestamp(start);
                    var list = new List<TopicPartitionTimestamp>();
                    foreach (var partitionId in partitions)
                    {
                        list.Add(new TopicPartitionTimestamp(new TopicPartition(topic, partitionId), time));
                    }
                    // Get the offsets.
                    var result = consumer.OffsetsForTimes(list, GetTimeSpan());

                    // Seek to the retrieved offsets:
                    consumer.Assign(result);

                    var preCnt = 0;
                    while (true)
                    {
                        try
                        {
                            //最大100
                            if (preCnt >= messageSize)
                            {
                                Logger.Info($"达到pageSize:{messageSize}限制值，退出循环");
                                break;
                            }
                            
                            //当后台任务停止时，直接跳出循环
                            if (backgroundWorker.CancellationPending)
                            {
                                return;
                            }
                            var cr = consumer.Consume(GetTimeSpan());
                            if (cr != null)
                            {
                                var messageModel = new ViewModels.Kafka.MessageModel
                                {
                                    Key = cr.Message.Key,
                                    Value = cr.Message.Value,
                                    DateTime = Utils.Common.GetDateTime(cr.Message.Timestamp.UnixTimestampMs),
                                    Topic = cr.Topic,
                                    Partition = cr.Partition,
                                    Offset = cr.Offset
                                };

                                // Only messages that pass the filter count toward the limit, as in
                                // the other overloads.
                                if (FilterMessage(topicMetadataModel, messageModel))
                                {
                                    preCnt++;
                                    backgroundWorker.ReportProgress(1, new object[] {topicMetadataModel, messageModel});
                                }
                            }
                            else
                            {
                                Logger.Info($"没有消息，退出循环");
                                break;
                            }
                        }
                        catch (ConsumeException e)
                        {
                            Logger.Error(e);
                            break;
                        }
                    }
                    return;
                }
                catch (OperationCanceledException e)
                {
                    Logger.Error(e);
                    // Ensure the consumer leaves the group cleanly and final offsets are committed.
                    consumer.Close();
                    return;
                }
            }
        }

        /// <summary>
        /// An offsetStart of zero or more is used as an absolute starting offset on every
        /// partition; a negative value counts back from each partition's end.
        /// </summary>
        public void GetMessages(ViewModels.Kafka.TopicMetadataModel topicMetadataModel, List<int> partitions, long offsetStart, BackgroundWorker backgroundWorker, int maxMessageSize)
        {
            var topic = topicMetadataModel.Topic;
            var messageSize = maxMessageSize > 0 ? maxMessageSize : 100;
            using (var consumer = new ConsumerBuilder<byte[], byte[]>(GetConsumerConfig()).Build())
            {
                try
                {
                    //start from Offset
                    var topicPartitionOffsets = new List<TopicPartitionOffset>();
                    // Negative values are added to the high watermark and clamped at the low one.
                    // Example: with low 950 and high 1000, -20 starts at 980 and reads the last 20
                    // messages, while -100 gives 900, which is below 950, so reading starts at
                    // 950. A partition missing from the watermark result is left out of the
                    // assignment.
                    if (offsetStart < 0)
                    {
                        var topicPartitions = new List<TopicPartition>();
                        foreach (var partitionId in partitions)
                        {
                            topicPartitions.Add(new TopicPartition(topic, partitionId));
                        }
                        // Watermarks are fetched through a second, separate consumer, so each
                        // selected partition adds a 4 second timeout before reading starts.
                        var result = TopicPartitionOffset(topicPartitions);
                        foreach (var partitionId in partitions)
                        {
                            if (result.ContainsKey($"{topic}:{partitionId}"))
                            {
                                var watermarkOffsetsValue = result[$"{topic}:{partitionId}"];
                                var offset = watermarkOffsetsValue["high"] + offsetStart;
                                if (offset < watermarkOffsetsValue["low"])
                                {
                                    offset = watermarkOffsetsValue["low"];
                                }
                                topicPartitionOffsets.Add(new TopicPartitionOffset( new TopicPartition(topic, partitionId), offset));
                            }
                        }
                    }
                    else
                    {
                        foreach (var partitionId in partitions)
                        {
                            // The same absolute offset is applied to every selected partition;
                            // e.g. 500 starts partitions 0 and 1 both at offset 500.
                            topicPartitionOffsets.Add(new TopicPartitionOffset(new TopicPartition(topic, partitionId), offsetStart));
                        }
                    }
                    consumer.Assign(topicPartitionOffsets);

                    var preCnt = 0;
                    while (true)
                    {
                        try
                        {
                            //最大maxMessageSize
                            if (preCnt >= messageSize)
                            {
                                Logger.Info($"达到pageSize:{messageSize}限制值，退出循环");
                                break;
                            }

                            //当后台任务停止时，直接跳出循环
                            if (backgroundWorker.CancellationPending)
                            {
                                return;
                            }
                            var cr = consumer.Consume(GetTimeSpan());
                            if (cr != null)
                            {
                                var messageModel = new ViewModels.Kafka.MessageModel
                                {
                                    Key = cr.Message.Key,
                                    Value = cr.Message.Value,
                                    DateTime = Utils.Common.GetDateTime(cr.Message.Timestamp.UnixTimestampMs),
                                    Topic = cr.Topic,
                                    Partition = cr.Partition,
                                    Offset = cr.Offset
                                };

                                if (FilterMessage(topicMetadataModel, messageModel))
                                {
                                    preCnt++;
                                    backgroundWorker.ReportProgress(1, new object[] {topicMetadataModel, messageModel});
                                }
                            }
                            else
                            {
                                Logger.Info($"没有消息，退出循环");
                                break;
                            }
                        }
                        catch (ConsumeException e)
                        {
                            Logger.Error(e);
                            break;
                        }
                    }
                    return;
                }
                catch (OperationCanceledException)
                {
                    consumer.Close();
                    return;
                }
            }
        }

        /// <summary>
        /// Creates the topic and blocks until the request completes, then waits one second before
        /// reading its metadata back so the new topic has time to appear. Topics[0] is read because
        /// the metadata request names only this topic. A creation failure, such as an existing
        /// name, surfaces through Wait as an AggregateException.
        /// </summary>
        public TopicMetadata CreateTopic(string topic, int partitionCount = 1, short replicaCount = 1)
        {
            var topicSpecifications = new List<TopicSpecification>();
            topicSpecifications.Add(new TopicSpecification()
            {
                Name = topic,
                NumPartitions = partitionCount,
                ReplicationFactor = replicaCount
            });
            var taskResult = _adminClient.CreateTopicsAsync(topicSpecifications);
            taskResult.Wait();
            Thread.Sleep(TimeSpan.FromSeconds(1));
            var metadata = _adminClient.GetMetadata(topic, TimeSpan.FromSeconds(1));
            return metadata.Topics[0];
        }

        /// <summary>
        /// increaseTo is the new total partition count, not the number to add: a topic with 3
        /// partitions and increaseTo 5 gains partitions 3 and 4. Kafka cannot shrink a topic, so a
        /// value at or below the current count fails through Wait.
        /// </summary>
        public void CreatePartitions(string topic, int increaseTo)
        {
            var partitionsSpecificationsList = new List<PartitionsSpecification>();
            partitionsSpecificationsList.Add(new PartitionsSpecification()
            {
                Topic = topic,
                IncreaseTo = increaseTo
            });
            var taskResult = _adminClient.CreatePartitionsAsync(partitionsSpecificationsList);
            taskResult.Wait();
        }

        /// <summary>
        /// Blocks for up to the 30 second request timeout, then disposes and rebuilds the admin
        /// client through Dispose and Init. A failed delete throws from Wait before the rebuild, so
        /// the old client stays in place.
        /// </summary>
        public void DeleteTopic(string topic)
        {
            var taskResult = _adminClient.DeleteTopicsAsync(new List<string>() {topic}, new DeleteTopicsOptions()
            {
                RequestTimeout = TimeSpan.FromSeconds(30)
            });
            taskResult.Wait();
            Dispose();
            Init();
        }

        /// <summary>
        /// Lists consumer groups through the admin client and keeps only the valid listings. Any
        /// failure is logged and swallowed, so callers get an empty list instead of an exception,
        /// and the elapsed time is logged either way.
        /// </summary>
        public List<ConsumerGroupListing> GetGroups()
        {
            Logger.Info("enter GetGroups, start stopwatch");
            var groups = new List<ConsumerGroupListing>();
            var sw = new Stopwatch();
            sw.Start();
            try
            {
                var task = _adminClient.ListConsumerGroupsAsync();
                var list = task.Result;
                foreach (var valid in list.Valid)
                {
                    groups.Add(valid);
                }
            }
            catch (Exception e)
            {
                Logger.Error("捕获到 ListConsumerGroupsAsync 异常", e);
            }
            sw.Stop();
            Logger.Info($"exit GetGroups, stop stopwatch: {sw.ElapsedMilliseconds}ms");
            return groups;
        }

        /// <summary>
        /// Deletes records by moving the start of the partition: every record with an offset below
        /// the given one is removed, not just the record at that offset. Example: offset 100
        /// removes offsets up to 99, and the low watermark becomes 100.
        /// </summary>
        public void DeleteMessage(string topic, int partitionId, int offset)
        {
            var topicPartitionOffsets = new List<TopicPartitionOffset>();
            var topicPartitionOffset = new TopicPartitionOffset( new TopicPartition(topic, partitionId), offset);
            topicPartitionOffsets.Add(topicPartitionOffset);
            var result = _adminClient.DeleteRecordsAsync(topicPartitionOffsets);
            result.Wait();
        }

        public void DeleteConsumerGroup(string groupId)
        {
            DeleteConsumerGroup(new List<string>() {groupId});
        }
        
        /// <summary>
        /// An empty list returns without sending a request. The ids are copied into a new list
        /// before the call, and Wait blocks until the deletion finishes or fails with an
        /// AggregateException.
        /// </summary>
        public void DeleteConsumerGroup(List<string> groupIds)
        {
            if (groupIds.Count == 0)
            {
                return;
            }
            var groups = new List<string>();
            foreach (var groupId in groupIds)
            {
                groups.Add(groupId);
            }

            var result = _adminClient.DeleteGroupsAsync(groups);
            result.Wait();
        }

        /// <summary>
        /// Builds one row for each partition where the group has a committed offset, across every
        /// topic in the cluster. It then fills in watermarks and, for assigned partitions, the
        /// member that owns them. Partitions without a commit come back with a special offset and
        /// are skipped, and rows for partitions that no member owns keep "-" for client, host and
        /// member.
        /// </summary>
        public IEnumerable<ViewModels.Kafka.GroupTopicPartitionOffsetModel> ConsumerGroupOffset(string groupId)
        {
            Logger.Info("enter ConsumerGroupOffset, start stopwatch");
            var sw = new Stopwatch();
            sw.Start();
            var ret = new List<ViewModels.Kafka.GroupTopicPartitionOffsetModel>();
            //topics和partitions
            var topicPartitions = _adminClient.GetMetadata(TimeSpan.FromSeconds(10)).Topics.SelectMany(t =>
                t.Partitions.Select(p => new TopicPartition(t.Topic, new Partition(p.PartitionId)))).ToList();
            //获取指定group的offset
            var listConsumerGroupOffsetsResults =
                _adminClient.ListConsumerGroupOffsetsAsync(
                        new List<ConsumerGroupTopicPartitions>() {new ConsumerGroupTopicPartitions(groupId, topicPartitions)})
                    .Result;
            
            // Watermarks for every partition in the cluster are queried one at a time, so this
            // step grows with the total partition count, at up to 4 seconds per partition.
            var topicPartitionOffsets = TopicPartitionOffset(topicPartitions);
            

            //保存到模型对象
            foreach (var listConsumerGroupOffsetsResult in listConsumerGroupOffsetsResults)
            {
                //kafka sdk问题导致partition无效
                foreach (var topicPartitionOffsetError in listConsumerGroupOffsetsResult.Partitions)
                {
                    if (!topicPartitionOffsetError.Offset.IsSpecial)
                    {
                        //设计为每个partition都有消费组:成员 键值对，因此直接覆盖
                        var item = new ViewModels.Kafka.GroupTopicPartitionOffsetModel()
                        {
                            Topic = topicPartitionOffsetError.Topic,
                            PartitionId = topicPartitionOffsetError.Partition,
                            Offset = topicPartitionOffsetError.Offset,
                            ClientId = "-",
                            Host = "-",
                            MemberId = "-"
                        };
                        
                        // Uses the same topic:partition key form as TopicPartitionOffset so the
                        // lookup lines up; when the key is missing, the watermark fields are not
                        // set.
                        var key = $"{topicPartitionOffsetError.Topic}:{(int)topicPartitionOffsetError.Partition}";
                        if (topicPartitionOffsets.ContainsKey(key))
                        {
                            item.WatermarkLow = topicPartitionOffsets[key]["low"];
                            item.WatermarkHigh = topicPartitionOffsets[key]["high"];
                        }

                        ret.Add(item);
                    }
                }

                // Only the first result is read; the request asked about a single group, so that
                // result holds all its partitions.
                break;
            }

            //获取groupId详细状态
            var describeConsumerGroupsResult = _adminClient.DescribeConsumerGroupsAsync(new List<string>() {groupId},
                new DescribeConsumerGroupsOptions()
                {
                    RequestTimeout = TimeSpan.FromSeconds(10)
                });
            //保存到模型对象
            var consumerGroupDescriptions = describeConsumerGroupsResult.Result.ConsumerGroupDescriptions;
            // Matches each member's assignment against the rows by topic name and partition; if
            // two members list the same partition, the later one overwrites the earlier.
            foreach (var consumerGroupDescription in consumerGroupDescriptions)
            {
                foreach (var consumerGroupDescriptionMember in consumerGroupDescription.Members)
                {
                    var memberAssignment = consumerGroupDescriptionMember.Assignment;
                    foreach (var item in ret)
                    {
                        foreach (var topicPartition in memberAssignment.TopicPartitions)
                        {
                            if (item.Topic.Equals(topicPartition.Topic) && item.PartitionId == topicPartition.Partition)
                            {
                                item.MemberId = consumerGroupDescriptionMember.ConsumerId;
                                item.Host = consumerGroupDescriptionMember.Host;
                                item.ClientId = consumerGroupDescriptionMember.ClientId;
                            }
                        }
                    }
                }
            }

            sw.Stop();
            Logger.Info($"exit ConsumerGroupOffset, stop stopwatch: {sw.ElapsedMilliseconds}ms");

            return ret;
        }

        /// <summary>
        /// offset is either a long for an absolute position or the string earliest or latest; any
        /// other type or string changes nothing. Strings are resolved through the partition's
        /// current watermarks: earliest sets the low watermark and latest sets the high one.
        /// Example: with low 40 and high 120, latest sets 120, so the group's next read starts with
        /// the next new message.
        /// </summary>
        public void ResetConsumerGroupOffset(string groupId, string topic, int partitionId, object offset)
        {
            if (offset is long)
            {
                var offsetNum = (long) offset;
                var consumerGroupTopicPartitionOffsetsList = new List<ConsumerGroupTopicPartitionOffsets>();
                var consumerGroupTopicPartitionOffsets = new ConsumerGroupTopicPartitionOffsets(groupId,
                    new List<TopicPartitionOffset>()
                    {
                        new TopicPartitionOffset( new TopicPartition(topic, partitionId), offsetNum),
                    });
                consumerGroupTopicPartitionOffsetsList.Add(consumerGroupTopicPartitionOffsets);
                // Wait blocks until the broker applies the new offset; a rejection surfaces as an
                // AggregateException.
                _adminClient.AlterConsumerGroupOffsetsAsync(consumerGroupTopicPartitionOffsetsList).Wait();
            }
            else if (offset is string)
            {
                var str = (string) offset;
                List<ConsumerGroupTopicPartitionOffsets> consumerGroupTopicPartitionOffsetsList = null;
                //value from kafka is "earliest" or "latest"
                var partitionWatermarkOffsets = TopicPartitionOffset(new List<TopicPartition>()
                {
                    new TopicPartition(topic, partitionId)
                });
                var key = $"{topic}:{partitionId}";
                if (partitionWatermarkOffsets.ContainsKey(key))
                {
                    var low = partitionWatermarkOffsets[key]["low"];
                    var high = partitionWatermarkOffsets[key]["high"];
                    switch (str)
                    {
                        case "earliest":
                            consumerGroupTopicPartitionOffsetsList = new List<ConsumerGroupTopicPartitionOffsets>()
                            {
                                new ConsumerGroupTopicPartitionOffsets(groupId, new List<TopicPartitionOffset>()
                                {
                                    new TopicPartitionOffset( new TopicPartition(topic, partitionId), low),
                                })
                            };
                            break;
                        case "latest":
                            consumerGroupTopicPartitionOffsetsList = new List<ConsumerGroupTopicPartitionOffsets>()
                            {
                                new ConsumerGroupTopicPartitionOffsets(groupId, new List<TopicPartitionOffset>()
                                {
                                    new TopicPartitionOffset( new TopicPartition(topic, partitionId), high),
                                })
                            };
                            break;
                    }

                    // Stays null for any string other than earliest or latest, in which case no
                    // request is sent.
                    if (consumerGroupTopicPartitionOffsetsList != null)
                    {
                        _adminClient.AlterConsumerGroupOffsetsAsync(consumerGroupTopicPartitionOffsetsList).Wait();
                    }
                }
                else
                {
                    // Reached when the watermark result has no entry for the partition; the
                    // exception is thrown before any offset changes.
                    throw new Exception($"无法获取{key}的高低水位");
                }
            }
        }

        /// <summary>
        /// Joins the group listing (id, state, simple flag) with the describe result (members and
        /// their assigned partitions) by group id. Groups absent from the description are left out,
        /// and a group with no members yields a model with an empty member list. When listing fails
        /// or finds nothing, no describe request is made and the result is empty.
        /// </summary>
        public List<ViewModels.Kafka.GroupInfoModel> GetGroupInfoModels()
        {
            Logger.Info("enter GetGroupInfoModels, start stopwatch");
            var sw = new Stopwatch();
            sw.Start();
            var result = new List<ViewModels.Kafka.GroupInfoModel>();
            var consumerGroupListings = GetGroups();
            if (consumerGroupListings.Count > 0)
            {
                var consumerGroupListingDictionary = new Dictionary<string, ConsumerGroupListing>();
                foreach (var consumerGroupListing in consumerGroupListings)
                {
                    // Add throws ArgumentException if a group id appears twice in the listing.
                    consumerGroupListingDictionary.Add(consumerGroupListing.GroupId, consumerGroupListing);
                }
                var groupIds = consumerGroupListingDictionary.Keys.ToList();
                Logger.Info("groups: " + Utils.Common.List2String(groupIds));
                var describeConsumerGroupsResult = _adminClient.DescribeConsumerGroupsAsync(groupIds, new DescribeConsumerGroupsOptions()
                {
                    RequestTimeout = TimeSpan.FromSeconds(10)
                });
                // Reading Result blocks for up to the 10 second request timeout set above.
                var consumerGroupDescriptions = describeConsumerGroupsResult.Result.ConsumerGroupDescriptions;
                foreach (var consumerGroupDescription in consumerGroupDescriptions)
                {
                    if (consumerGroupListingDictionary.ContainsKey(consumerGroupDescription.GroupId))
                    {
                        var consumerGroupListing = consumerGroupListingDictionary[consumerGroupDescription.GroupId];
                        //消费组
                        var groupInfoModel = new ViewModels.Kafka.GroupInfoModel()
                        {
                            Group = consumerGroupListing.GroupId,
                            State = consumerGroupListing.State.ToString(),
                            IsSimpleConsumerGroup = consumerGroupListing.IsSimpleConsumerGroup
                        };
                        result.Add(groupInfoModel);

                        //消费组中别的信息
                        foreach (var consumerGroupDescriptionMember in consumerGroupDescription.Members)
                        {
                            var groupMemberInfoModel = new ViewModels.Kafka.GroupMemberInfoModel()
                            {
                                ClientHost = consumerGroupDescriptionMember.Host,
                                ClientId = consumerGroupDescriptionMember.ClientId,
                                MemberId = consumerGroupDescriptionMember.ConsumerId,
                            };
                            foreach (var topicPartition in consumerGroupDescriptionMember.Assignment.TopicPartitions)
                            {
                                groupMemberInfoModel.TopicPartitions.Add(topicPartition);
                            }
                            groupInfoModel.GroupMemberInfoModels.Add(groupMemberInfoModel);
                        }
                    }
                }
            }
            sw.Stop();
            Logger.Info($"exit GetGroupInfoModels, stop stopwatch: {sw.ElapsedMilliseconds}ms");
            return result;
        }

        /// <summary>
        /// Looks for the health check topic and creates it with one partition and replication
        /// factor 1 when it is missing. The blocking metadata call runs on the thread pool so the
        /// awaiting caller is not held, and any error is reported as Unhealthy together with its
        /// message.
        /// </summary>
        public async Task<HealthCheckResult> HealthCheckSearchOrCreateTopic()
        {
            try
            {
                List<TopicMetadata> all = await Task.Run(GetAllTopics);
                bool found = false;
                foreach (var topicMetadata in all)
                {
                    if (topicMetadata.Topic.Equals(HealthCheckTopic))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    var topicSpecifications = new List<TopicSpecification>();
                    topicSpecifications.Add(new TopicSpecification()
                    {
                        Name = HealthCheckTopic,
                        NumPartitions = 1,
                        ReplicationFactor = 1
                    });
                    // Awaiting the create task makes a failed creation throw into the catch below.
                    await _adminClient.CreateTopicsAsync(topicSpecifications);
                }
            }
            catch (Exception e)
            {
                return new HealthCheckResult(HealthStatus.Unhealthy, "Unable to search or create topic " + HealthCheckTopic + ": " + e.Message);
            }
            return HealthCheckResult.Healthy();
        }

        /// <summary>
        /// Produces one timestamped message to partition 0 of the health check topic with acks from
        /// all in-sync replicas. It uses its own producer instead of the shared one, so it does not
        /// depend on PreCreateMessage.
        /// </summary>
        public async Task<HealthCheckResult> HealthCheckSendMessage()
        {
            var topic = "health-check-topic";
            var key = "health-check-key";
            var message = $"Check Kafka healthy on {DateTime.Now}";
            var producerConfig = GetProducerConfig();
            producerConfig.Acks = Acks.All;
            try
            {
                using (var builder = new ProducerBuilder<string, string>(producerConfig).Build())
                {
                    var deliveryResult = await builder.ProduceAsync(new TopicPartition(topic, new Partition(0)),
                        new Message<string, string>
                        {
                            Value = message,
                            Key = key,
                        });
                    // Only NotPersisted counts as a failure; PossiblyPersisted still reports
                    // Healthy.
                    bool healthy = deliveryResult.Status != PersistenceStatus.NotPersisted;
                    if (!healthy)
                    {
                        return new HealthCheckResult(HealthStatus.Unhealthy, "Message is not persisted or a failure is raised on health check for kafka.");
                    }
                }
            }
            catch (Exception e)
            {
                return new HealthCheckResult(HealthStatus.Unhealthy, "Message is not persisted or a failure is raised on health check for kafka: " + e.ToString());
            }
            
            return HealthCheckResult.Healthy();
        }

        /// <summary>
        /// Assigns partition 0 of the health check topic at its end and waits up to 10 seconds, so
        /// only a message produced after the assignment is seen. Receiving nothing still returns
        /// Healthy; only an exception makes the result Unhealthy. The blocking Consume runs on the
        /// thread pool.
        /// </summary>
        public async Task<HealthCheckResult> HealthCheckReceiveMessage()
        {
            try
            {
                var consumerConfig = GetConsumerConfig();
                using (var consumer = new ConsumerBuilder<byte[], byte[]>(consumerConfig).Build())
                {
                    var topicPartitionOffsets = new List<TopicPartitionOffset>();
                    topicPartitionOffsets.Add(new TopicPartitionOffset(new TopicPartition(HealthCheckTopic, new Partition(0)), Offset.End));
                    consumer.Assign(topicPartitionOffsets);
                    var consumeResult = await Task.Run(() => consumer.Consume(TimeSpan.FromSeconds(10)));
                    if (consumeResult != null)
                    {
                        var key = consumeResult.Message.Key;
                        var message = consumeResult.Message.Value;
                        Logger.Info("receive from health-check-topic: " + System.Text.Encoding.UTF8.GetString(key) + "->" + System.Text.Encoding.UTF8.GetString(message));
                    }
                }
            }
            catch (Exception e)
            {
                return new HealthCheckResult(HealthStatus.Unhealthy, "Failed to receive message from health topic: " + e.ToString());
            }
            
            return HealthCheckResult.Healthy();
        }

        /// <summary>
        /// A null name, host and principal, together with Any operation, permission and pattern
        /// type, make the filter match every ACL of the chosen resource type, or of all types with
        /// the default Any. Enum fields are turned into their names with ToString for display.
        /// </summary>
        public async Task<List<ViewModels.Kafka.AclModel>> GetAclsAsync(ResourceType resourceType = ResourceType.Any)
        {
            var ret = new List<ViewModels.Kafka.AclModel>();

            var aclBindingFilter = new AclBindingFilter
            {
                PatternFilter = new ResourcePatternFilter()
                {
                    ResourcePatternType = ResourcePatternType.Any,
                    Type = resourceType,
                    Name = null
                },
                EntryFilter = new AccessControlEntryFilter()
                {
                    Host = null,
                    Operation = AclOperation.Any,
                    PermissionType = AclPermissionType.Any,
                    Principal = null
                }
            };
            var describeAclsResult = await _adminClient.DescribeAclsAsync(aclBindingFilter);
            foreach (var aclBinding in describeAclsResult.AclBindings)
            {
                var resourcePattern = aclBinding.Pattern;
                var accessControlEntry = aclBinding.Entry;
                ret.Add(new ViewModels.Kafka.AclModel()
                {
                    ResourceType = resourcePattern.Type.ToString(),
                    ResourceName = resourcePattern.Name,
                    ResourcePatternType = resourcePattern.ResourcePatternType.ToString(),
                    Principal = accessControlEntry.Principal,
                    Host = accessControlEntry.Host,
                    AclOperation = accessControlEntry.Operation.ToString(),
                    PermissionType = accessControlEntry.PermissionType.ToString(),
                });
            }

            return ret;
        }

        public void CreateAcl()
        {
            var aclBinding = new AclBinding()
            {
                Pattern = new ResourcePattern(),
                Entry = new AccessControlEntry(),
            };
            
            _ = _adminClient.CreateAclsAsync(new List<AclBinding>() {aclBinding});
        }


        /// <summary>
        /// Releases only the admin client; a producer left by PreCreateMessage must be released
        /// with PostCreateMessage. DeleteTopic also calls this before Init to rebuild the client.
        /// </summary>
        public void Dispose()
        {
            _adminClient?.Dispose();
        }
    }
}
