/*
 * Wraps one Kafka cluster, reached through a single bootstrap string, for a desktop client. It
 * covers admin queries (brokers, topics, configs, consumer groups), topic and partition changes,
 * producing messages, and reading messages page by page into the UI. Each public operation builds
 * its own admin client, consumer or producer and disposes it before returning. Three private
 * helpers build those configs, applying the SASL properties as they stand at call time.
 * Asynchronous library calls are blocked on with Result or Wait, so failures reach the caller as
 * AggregateException. The three GetMessages overloads differ only in where reading starts; all
 * pass each record through FilterMessage and report matches via BackgroundWorker.ReportProgress.
 */
using Confluent.Kafka;
using Confluent.Kafka.Admin;
using KafkaAssistant.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Controls;

namespace KafkaAssistant.ViewModels.Kafka
{
    public class BrokerService
    {
        /// <summary>
        /// Only the exact string "SaslPlaintext" changes the client configs. Any other value,
        /// including the empty default, leaves the library's default protocol and ignores the
        /// mechanism, username and password. The properties are read each time a config is built,
        /// so a change affects only later calls.
        /// </summary>
        public string SecurityProtocol { get; set; } = string.Empty;
        /// <summary>
        /// Matched against "PLAIN", "SCRAM-SHA-256" and "SCRAM-SHA-512" with case-sensitive ordinal
        /// equality. An unmatched value leaves the mechanism unset, though the username and
        /// password are still copied into the config.
        /// </summary>
        public string SaslMechanism { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// Passed unchanged as BootstrapServers to every client. GetBrokerConfigs also compares it
        /// as a whole string with each broker's host:port.
        /// </summary>
        private string _bootstrapServer;

        /// <summary>
        /// Nothing here checks the bootstrap string; a bad value only shows up when the first
        /// client tries to connect.
        /// </summary>
        public BrokerService(string bootstrapServer)
        {
            _bootstrapServer = bootstrapServer;
        }

        private AdminClientConfig GetAdminClientConfig()
        {
            var config = new AdminClientConfig()
            {
                BootstrapServers = _bootstrapServer
            };
            // string.Equals is ordinal here, so "saslplaintext" or "SASL_PLAINTEXT" would leave
            // the config unsecured.
            if (SecurityProtocol.Equals("SaslPlaintext"))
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
                // The credentials are set even when no mechanism matched above, leaving the choice
                // of mechanism to the library.
                config.SaslUsername = Username;
                config.SaslPassword = Password;
            }
            return config;
        }

        /// <summary>
        /// Every call gets a fresh random GUID as its group id, so a browsing read never joins an
        /// existing group or picks up its committed offsets. Auto-commit is off, and nothing in
        /// this class commits, so these reads leave no offsets behind.
        /// </summary>
        private ConsumerConfig GetConsumerConfig()
        {
            var config = new ConsumerConfig()
            {
                BootstrapServers = _bootstrapServer,
                GroupId = Guid.NewGuid().ToString(),
                EnableAutoCommit = false
            };
            if (SecurityProtocol.Equals("SaslPlaintext"))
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
                config.SaslUsername = Username;
                config.SaslPassword = Password;
            }
            return config;
        }

        /// <summary>
        /// Holds only the bootstrap and SASL settings; CreateMessage adds compression and acks to
        /// the config it gets back.
        /// </summary>
        private ProducerConfig GetProducerConfig()
        {
            var config = new ProducerConfig()
            {
                BootstrapServers = _bootstrapServer,
            };
            if (SecurityProtocol.Equals("SaslPlaintext"))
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
                config.SaslUsername = Username;
                config.SaslPassword = Password;
            }
            return config;
        }

        /// <summary>
        /// Fetches cluster metadata with a 3-second limit and returns its broker list. The list is
        /// plain metadata, still usable after the admin client is disposed at the end of the
        /// method.
        /// </summary>
        public List<BrokerMetadata> GetAllBrokers()
        {
            var adminClientBuilder = new AdminClientBuilder(GetAdminClientConfig());
            using var adminClient = adminClientBuilder.Build();
            var metadata = adminClient.GetMetadata(TimeSpan.FromSeconds(3));
            return metadata.Brokers;
        }

        /// <summary>
        /// Describes the configuration of a single broker and returns its entries sorted by name.
        /// It returns an empty list when no broker passes the match test below.
        /// </summary>
        public List<ConfigEntryResultModel> GetBrokerConfigs()
        {
            var result = new List<ConfigEntryResultModel>();
            var adminClientBuilder = new AdminClientBuilder(GetAdminClientConfig());
            using var adminClient = adminClientBuilder.Build();
            var metadata = adminClient.GetMetadata(TimeSpan.FromSeconds(3));
            foreach (var brokerMetadata in metadata.Brokers)
            {
                // For a broker advertising host kafka-1 on port 9092 this yields "kafka-1:9092",
                // which matches the bootstrap string only when it is written exactly that way.
                var host = $"{brokerMetadata.Host}:{brokerMetadata.Port}";
                // A broker is described when its advertised host:port equals the bootstrap string
                // or when it answered the metadata request, so a bootstrap given as an IP address,
                // another name or a list still finds one.
                if (host.Equals(_bootstrapServer) || brokerMetadata.BrokerId == metadata.OriginatingBrokerId)
                {
                    // Broker resources are named by the numeric broker id in text form, so broker
                    // 1 is described as "1".
                    var configResource = new ConfigResource();
                    {
                        configResource.Name = brokerMetadata.BrokerId.ToString();
                        configResource.Type = ResourceType.Broker;
                    }
                    List<ConfigResource> configResources = new() { configResource };
                    // Result blocks this thread until the describe request completes; a failure is
                    // rethrown wrapped in an AggregateException.
                    var describeConfigResult = adminClient.DescribeConfigsAsync(configResources).Result;
                    foreach (var describeConfigsResult in describeConfigResult)
                    {
                        foreach (var item in describeConfigsResult.Entries.Values)
                        {
                            // The lookup result is indexed as [0] for the default value and [1]
                            // for the description, so it must hold at least two elements for every
                            // config name.
                            var info = TopicConfigUtil.GetBrokerDefaultValueAndDesc(item.Name);
                            result.Add(new ConfigEntryResultModel()
                            {
                                Name = item.Name,
                                IsDefault = item.IsDefault,
                                IsReadOnly = item.IsReadOnly,
                                IsSensitive = item.IsSensitive,
                                Value = item.Value,
                                DefaultValue = info[0],
                                Desc = info[1],
                            });
                        }
                    }
                    // Stops after the first matching broker, so the list holds one broker's
                    // entries rather than one copy per broker.
                    break;
                }
            }
            // Ordinal comparison orders by character code: "log.retention.hours" comes before
            // "log.segment.bytes" because 'r' < 's', and any upper-case name would sort before all
            // lower-case ones.
            result.Sort(delegate (ConfigEntryResultModel x, ConfigEntryResultModel y)
            {
                return string.Compare(x.Name, y.Name, StringComparison.Ordinal);
            });
            return result;
        }

        /// <summary>
        /// Same flow as GetBrokerConfigs but for one named topic, with no broker selection, and
        /// filled from the topic table of default values and descriptions.
        /// </summary>
        public List<ConfigEntryResultModel> GetTopicConfigs(string topic)
        {
            var result = new List<ConfigEntryResultModel>();
            var adminClientBuilder = new AdminClientBuilder(GetAdminClientConfig());
            using var adminClient = adminClientBuilder.Build();
            var configResource = new ConfigResource();
            {
                configResource.Name = topic;
                configResource.Type = ResourceType.Topic;
            }
            List<ConfigResource> configResources = new() { configResource };
            var describeConfigResult = adminClient.DescribeConfigsAsync(configResources).Result;
            foreach (var describeConfigsResult in describeConfigResult)
            {
                foreach (var item in describeConfigsResult.Entries.Values)
                {
                    var info = TopicConfigUtil.GetTopicDefaultValueAndDesc(item.Name);
                    result.Add(new ConfigEntryResultModel()
                    {
                        Name = item.Name,
                        IsDefault = item.IsDefault,
                        IsReadOnly = item.IsReadOnly,
                        IsSensitive = item.IsSensitive,
                        Value = item.Value,
                        DefaultValue = info[0],
                        Desc = info[1],
                    });
                }
            }
            result.Sort(delegate (ConfigEntryResultModel x, ConfigEntryResultModel y)
            {
                return string.Compare(x.Name, y.Name, StringComparison.Ordinal);
            });
            return result;
        }

        /// <summary>
        /// A null or empty key makes the call return silently without contacting the cluster. The
        /// value is sent as given, empty or not, and Wait blocks until the broker answers.
        /// </summary>
        public void UpdateTopicConfig(string topic, string key, string value)
        {
            if (!string.IsNullOrEmpty(key))
            {
                var adminClientBuilder = new AdminClientBuilder(GetAdminClientConfig());
                using var adminClient = adminClientBuilder.Build();
                var configResource = new ConfigResource();
                {
                    configResource.Name = topic;
                    configResource.Type = ResourceType.Topic;
                }
                // Maps the one topic resource to a list holding a single Set operation for the
                // given key.
                Dictionary<ConfigResource, List<ConfigEntry>> keyValueAlter = new()
            {
                {
                    configResource,
                    new()
                    {
                        new()
                        {
                            Name = key,
                            Value = value,
                            IncrementalOperation = AlterConfigOpType.Set
                        }
                    }
                }
            };
                // The incremental form sets only this key and keeps the topic's other overrides.
                adminClient.IncrementalAlterConfigsAsync(keyValueAlter).Wait();
            }
        }

        /// <summary>
        /// Returns metadata for every topic the cluster reports within 3 seconds, with each topic's
        /// partitions.
        /// </summary>
        public List<TopicMetadata> GetAllTopics()
        {
            var adminClientBuilder = new AdminClientBuilder(GetAdminClientConfig());
            using var adminClient = adminClientBuilder.Build();
            var metadata = adminClient.GetMetadata(TimeSpan.FromSeconds(3));
            return metadata.Topics;
        }

        /// <summary>
        /// Builds a map from "topic:partition" to the partition's low and high watermarks. For
        /// example, partition 0 of topic orders holding offsets 0 to 41 gives "orders:0" → {"low":
        /// 0, "high": 42}. It uses a consumer with a throwaway group, and each partition is queried
        /// in turn with its own 3-second limit, so the total time grows with partition count.
        /// </summary>
        public Dictionary<string, Dictionary<string, long>> TopicPartitionOffset(List<TopicMetadata> topicMetadatas)
        {
            var dictionary = new Dictionary<string, Dictionary<string, long>>();
            var consumerBuilder = new ConsumerBuilder<Null, string>(GetConsumerConfig());
            using var consumer = consumerBuilder.Build();
            foreach (var metadata in topicMetadatas)
            {
                foreach (var item in metadata.Partitions)
                {
                    var watermarkOffsets = consumer.QueryWatermarkOffsets(new(metadata.Topic, item.PartitionId), TimeSpan.FromSeconds(3));
                    var key = $"{metadata.Topic}:{item.PartitionId}";
                    var value = new Dictionary<string, long>
                    {
                        {"low", watermarkOffsets.Low.Value},
                        {"high", watermarkOffsets.High.Value}
                    };
                    // Indexer assignment lets a repeated topic in the input overwrite the earlier
                    // entry instead of throwing as Add would.
                    dictionary[key] = value;
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Sends one message through a producer built for this call alone. Compression and acks
        /// come from the caller, and an empty key is sent as a null key.
        /// </summary>
        public void CreateMessage(string topic, string key, string value, CompressionType compressionType, Acks acks)
        {
            var config = GetProducerConfig();
            config.CompressionType = compressionType;
            config.Acks = acks;
            var producerBuilder = new ProducerBuilder<string, string>(config);
            using var producer = producerBuilder.Build();
            // Wait blocks until the delivery report arrives, whose timing depends on the acks
            // setting; a failed delivery surfaces as an exception from Wait.
            producer.ProduceAsync(topic,
                new Message<string, string>
                {
                    Key = string.IsNullOrEmpty(key) ? null : key,
                    Value = value
                }).Wait();
        }

        /// <summary>
        /// Sends a batch with one producer. Each map must contain both "key" and "value" entries,
        /// or the indexer throws KeyNotFoundException partway through the batch.
        /// </summary>
        public void CreateMessage(string topic, List<Dictionary<string, string>> keyValueMaps, CompressionType compressionType, Acks acks)
        {
            var config = GetProducerConfig();
            config.CompressionType = compressionType;
            config.Acks = acks;
            var producerBuilder = new ProducerBuilder<string, string>(config);
            using var producer = producerBuilder.Build();
            foreach (var keyValueMap in keyValueMaps)
            {
                var k = keyValueMap["key"];
                var v = keyValueMap["value"];
                // Waiting on each send keeps one message in flight, so messages go out in list
                // order. A failure stops the loop, but messages sent before it are already
                // delivered.
                producer.ProduceAsync(topic,
                    new Message<string, string>
                    {
                        Key = string.IsNullOrEmpty(k) ? null : k,
                        Value = v
                    }).Wait();
            }
        }

        /// <summary>
        /// Decides whether a consumed message is shown; a disabled filter accepts every message.
        /// FilterTypeIndex picks the mode: 0 contains, 1 does-not-contain, 2 equals, 3 regex, 4
        /// longer-than. In every mode, filling both FilterKey and FilterValue requires both sides
        /// to pass, filling one checks only that side, and filling neither accepts all. An unknown
        /// index rejects all.
        /// </summary>
        private bool FilterMessage(TopicMetadataModel topicMetadataModel, MessageModel messageModel)
        {
            if (topicMetadataModel.EnableFilter)
            {
                var fk = topicMetadataModel.FilterKey;
                var fv = topicMetadataModel.FilterValue;
                switch (topicMetadataModel.FilterTypeIndex)
                {
                    // Ordinal, case-sensitive substring test: key filter "ab" accepts key "xaby"
                    // but not "XABY". A message with a null or empty key always fails a key
                    // filter.
                    case 0:
                        if (!string.IsNullOrEmpty(fk) && !string.IsNullOrEmpty(fv))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && messageModel.StringKey.Contains(fk)
                                && !string.IsNullOrEmpty(messageModel.StringValue) && messageModel.StringValue.Contains(fv))
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(fk))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && messageModel.StringKey.Contains(fk))
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(fv))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringValue) && messageModel.StringValue.Contains(fv))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                        break;
                    // Negated substring test, but the tested side must still be non-empty: with
                    // key filter "a", key "bcd" passes while a null or empty key is rejected. With
                    // both filters set, both sides must lack their text.
                    case 1:
                        if (!string.IsNullOrEmpty(fk) && !string.IsNullOrEmpty(fv))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && !messageModel.StringKey.Contains(fk)
                                && !string.IsNullOrEmpty(messageModel.StringValue) && !messageModel.StringValue.Contains(fv))
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(fk))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && !messageModel.StringKey.Contains(fk))
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(fv))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringValue) && !messageModel.StringValue.Contains(fv))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                        break;
                    // Whole-string ordinal equality, so key filter "ab" rejects key "abc".
                    case 2: // 和String类似 只是判断时从Contains替换为Equals
                        if (!string.IsNullOrEmpty(fk) && !string.IsNullOrEmpty(fv))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && messageModel.StringKey.Equals(fk)
                                && !string.IsNullOrEmpty(messageModel.StringValue) && messageModel.StringValue.Equals(fv))
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(fk))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && messageModel.StringKey.Equals(fk))
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(fv))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringValue) && messageModel.StringValue.Equals(fv))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                        break;
                    // Regex.Match is unanchored, so pattern "b" accepts "abc"; use ^ and $ to
                    // match the whole string. A new Regex is built per message. An invalid pattern
                    // makes its constructor throw ArgumentException, which the ConsumeException
                    // handler in GetMessages does not catch.
                    case 3: // 正则过滤
                        if (!string.IsNullOrEmpty(fk) && !string.IsNullOrEmpty(fv))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && new Regex(fk).Match(messageModel.StringKey).Success
                                && !string.IsNullOrEmpty(messageModel.StringValue) && new Regex(fv).Match(messageModel.StringValue).Success)
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(fk))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringKey) && new Regex(fk).Match(messageModel.StringKey).Success)
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(fv))
                        {
                            if (!string.IsNullOrEmpty(messageModel.StringValue) && new Regex(fv).Match(messageModel.StringValue).Success)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                        break;
                    // Compares the length of the raw Key and Value taken from the consumed
                    // message, not the string forms. A filter of "3" accepts a 4-element key and
                    // rejects a 3-element one. A filter that does not parse as an int rejects
                    // every message.
                    case 4: // 匹配长度大于`n`的
                        if (!string.IsNullOrEmpty(fk) && !string.IsNullOrEmpty(fv))
                        {
                            if (messageModel.Key != null && int.TryParse(fk, out var kc) && messageModel.Key.Length > kc
                                && messageModel.Value != null && int.TryParse(fv, out var vc) && messageModel.Value.Length > vc)
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(fk))
                        {
                            if (messageModel.Key != null && int.TryParse(fk, out var kc) && messageModel.Key.Length > kc)
                            {
                                return true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(fv))
                        {
                            if (messageModel.Value != null && int.TryParse(fv, out var vc) && messageModel.Value.Length > vc)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                        break;
                    // Any index outside 0 to 4 hides every message while filtering is enabled.
                    default:
                        return false;
                }
                // Reached through break when the selected mode's test failed.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads from the start of each listed partition and stops at the first of these: max
        /// matched messages (100 when maxMessageSize is 0 or less), cancellation, 5 seconds with no
        /// record, or a consume error. Only filtered-in messages count toward max, so a narrow
        /// filter can scan far more records. The throwaway group keeps the read from disturbing
        /// real consumer groups.
        /// </summary>
        public void GetMessages(TopicMetadataModel topicMetadataModel, List<int> partitions, BackgroundWorker backgroundWorker, ScrollViewer scrollViewer, int maxMessageSize)
        {
            var max = maxMessageSize > 0 ? maxMessageSize : 100;
            var topic = topicMetadataModel.Topic;
            var consumerBuilder = new ConsumerBuilder<byte[], byte[]>(GetConsumerConfig());
            using var consumer = consumerBuilder.Build();
            try
            {
                var offsets = new List<TopicPartitionOffset>();
                foreach (var partition in partitions)
                {
                    offsets.Add(new TopicPartitionOffset(new TopicPartition(topic, partition), Offset.Beginning));
                }
                // Assign rather than Subscribe reads exactly these partitions, with no group
                // rebalancing involved.
                consumer.Assign(offsets);
                var count = 0;
                while (count < max)
                {
                    // The inner try ends the loop on the first ConsumeException without rethrowing
                    // it, so the caller sees an ordinary return.
                    try
                    {
                        // Checked once per poll, so cancellation takes effect only after the
                        // current Consume returns, which can take up to its 5-second timeout.
                        if (backgroundWorker.CancellationPending)
                        {
                            break;
                        }
                        // A null result means nothing arrived within the timeout. It is treated as
                        // the end of the available data, even if fewer than max messages matched.
                        var result = consumer.Consume(TimeSpan.FromSeconds(5));
                        if (result is null)
                        {
                            break;
                        }
                        var model = new MessageModel()
                        {
                            Key = result.Message.Key,
                            Value = result.Message.Value,
                            DateTime = Common.GetDateTime(result.Message.Timestamp.UnixTimestampMs),
                            Topic = result.Topic,
                            Partition = result.Partition.Value,
                            Offset = result.Offset.Value
                        };
                        if (FilterMessage(topicMetadataModel, model))
                        {
                            count++;
                            // The progress value is always 1. The ProgressChanged handler must
                            // unpack the array in the order topic model, message model, scroll
                            // viewer.
                            backgroundWorker.ReportProgress(1, new object[]
                            {
                                topicMetadataModel,
                                model,
                                scrollViewer
                            });
                        }
                    }
                    catch (ConsumeException) { break; }
                }
            }
            catch (OperationCanceledException)
            {
                // Close runs only on this cancellation path; on every other exit the using
                // declaration disposes the consumer without calling Close.
                consumer.Close();
            }
        }

        /// <summary>
        /// Starts each partition at the first offset whose timestamp is at or after start, as
        /// resolved by OffsetsForTimes. The rest of the loop matches the other overloads, except
        /// for a 3-second poll timeout.
        /// </summary>
        public void GetMessages(TopicMetadataModel topicMetadataModel, List<int> partitions, DateTime start, BackgroundWorker backgroundWorker, ScrollViewer scrollViewer, int maxMessageSize)
        {
            var topic = topicMetadataModel.Topic;
            var max = maxMessageSize > 0 ? maxMessageSize : 100;
            var consumerBuilder = new ConsumerBuilder<byte[], byte[]>(GetConsumerConfig());
            using var consumer = consumerBuilder.Build();
            try
            {
                var timestamp = new Timestamp(start);
                var times = new List<TopicPartitionTimestamp>();
                foreach (var partition in partitions)
                {
                    times.Add(new TopicPartitionTimestamp(new TopicPartition(topic, partition), timestamp));
                }
                // Turns one timestamp per partition into a start offset with one lookup limited to
                // 3 seconds. The returned offsets are assigned as they are.
                var offsets = consumer.OffsetsForTimes(times, TimeSpan.FromSeconds(3));
                consumer.Assign(offsets);
                var count = 0;
                while (count < max)
                {
                    try
                    {
                        if (backgroundWorker.CancellationPending)
                        {
                            break;
                        }
                        // Uses a 3-second idle limit here, against 5 seconds in the from-beginning
                        // overload.
                        var result = consumer.Consume(TimeSpan.FromSeconds(3));
                        if (result is null)
                        {
                            break;
                        }
                        var model = new MessageModel()
                        {
                            Key = result.Message.Key,
                            Value = result.Message.Value,
                            DateTime = Common.GetDateTime(result.Message.Timestamp.UnixTimestampMs),
                            Topic = result.Topic,
                            Partition = result.Partition.Value,
                            Offset = result.Offset.Value
                        };
                        if (FilterMessage(topicMetadataModel, model))
                        {
                            count++;
                            backgroundWorker.ReportProgress(1, new object[]
                            {
                                topicMetadataModel,
                                model,
                                scrollViewer
                            });
                        }
                    }
                    catch (ConsumeException) { break; }
                }
            }
            catch (OperationCanceledException)
            {
                consumer.Close();
            }
        }

        /// <summary>
        /// Starts every listed partition at the same offset. offsetStart 100 with partitions 0 and
        /// 1 reads each from its own offset 100. An offset outside a partition's range falls to the
        /// consumer's auto.offset.reset policy, which this config leaves at the library default. A
        /// negative value is read as one of the library's special offsets.
        /// </summary>
        public void GetMessages(TopicMetadataModel topicMetadataModel, List<int> partitions, long offsetStart, BackgroundWorker backgroundWorker, ScrollViewer scrollViewer, int maxMessageSize)
        {
            var topic = topicMetadataModel.Topic;
            var max = maxMessageSize > 0 ? maxMessageSize : 100;
            var consumerBuilder = new ConsumerBuilder<byte[], byte[]>(GetConsumerConfig());
            using var consumer = consumerBuilder.Build();
            try
            {
                var offsets = new List<TopicPartitionOffset>();
                foreach (var partition in partitions)
                {
                    offsets.Add(new TopicPartitionOffset(new TopicPartition(topic, partition), new Offset(offsetStart)));
                }
                consumer.Assign(offsets);
                var count = 0;
                while (count < max)
                {
                    try
                    {
                        if (backgroundWorker.CancellationPending)
                        {
                            break;
                        }
                        var result = consumer.Consume(TimeSpan.FromSeconds(3));
                        if (result is null)
                        {
                            break;
                        }
                        var model = new MessageModel()
                        {
                            Key = result.Message.Key,
                            Value = result.Message.Value,
                            DateTime = Common.GetDateTime(result.Message.Timestamp.UnixTimestampMs),
                            Topic = result.Topic,
                            Partition = result.Partition.Value,
                            Offset = result.Offset.Value
                        };
                        if (FilterMessage(topicMetadataModel, model))
                        {
                            count++;
                            backgroundWorker.ReportProgress(1, new object[]
                            {
                                topicMetadataModel,
                                model,
                                scrollViewer
                            });
                        }
                    }
                    catch (ConsumeException) { break; }
                }
            }
            catch (OperationCanceledException)
            {
                consumer.Close();
            }
        }

        /// <summary>
        /// Creates the topic (defaults: one partition, replication factor one) and blocks until the
        /// request completes. An error such as an existing name surfaces as an exception from Wait.
        /// It then returns the topic's metadata.
        /// </summary>
        public TopicMetadata CreateTopic(string topic, int partitionCount = 1, short replicaCount = 1)
        {
            var adminClientBuilder = new AdminClientBuilder(GetAdminClientConfig());
            using var adminClient = adminClientBuilder.Build();
            adminClient.CreateTopicsAsync(new List<TopicSpecification>()
            {
                new TopicSpecification
                {
                    Name = topic,
                    NumPartitions = partitionCount,
                    ReplicationFactor = replicaCount
                }
            }).Wait();
            // Pauses the calling thread for a second so the brokers can publish the new topic
            // before its metadata is read.
            Thread.Sleep(TimeSpan.FromSeconds(1));
            var metadata = adminClient.GetMetadata(topic, TimeSpan.FromSeconds(1));
            // Metadata was requested for this one topic, so the first entry is taken as that
            // topic.
            return metadata.Topics[0];
        }

        /// <summary>
        /// increaseTo is the new total partition count, not an increment: a 3-partition topic with
        /// increaseTo 5 gains two. Kafka does not reduce partitions, so a value at or below the
        /// current count fails the request.
        /// </summary>
        public void CreatePartitions(string topic, int increaseTo)
        {
            var adminClientBuilder = new AdminClientBuilder(GetAdminClientConfig());
            using var adminClient = adminClientBuilder.Build();
            adminClient.CreatePartitionsAsync(new List<PartitionsSpecification>()
            {
                new PartitionsSpecification
                {
                    Topic = topic,
                    IncreaseTo = increaseTo
                }
            }).Wait();
        }

        /// <summary>
        /// Deletes one topic with a 30-second request timeout and blocks until the request
        /// finishes.
        /// </summary>
        public void DeleteTopic(string topic)
        {
            var adminClientBuilder = new AdminClientBuilder(GetAdminClientConfig());
            using var adminClient = adminClientBuilder.Build();
            adminClient.DeleteTopicsAsync(new List<string>()
            {
                topic
            }, new()
            {
                RequestTimeout = TimeSpan.FromSeconds(30)
            }).Wait();
        }

        /// <summary>
        /// Lists consumer groups known to the cluster, allowing up to 10 seconds.
        /// </summary>
        public List<GroupInfo> GetGroups()
        {
            var adminClientBuilder = new AdminClientBuilder(GetAdminClientConfig());
            using var adminClient = adminClientBuilder.Build();
            return adminClient.ListGroups(TimeSpan.FromSeconds(10));
        }

        /// <summary>
        /// Reports the given group's committed offset for each partition of the topics it has
        /// committed on, with watermarks for lag. The consumer joins that group's id rather than a
        /// throwaway one. No commits, no offset store, no topic auto-creation and
        /// AutoOffsetReset.Error keep it from changing the group or the cluster.
        /// </summary>
        public IEnumerable<GroupTopicPartitionOffsetModel> GroupOffsets(string groupId)
        {
            var adminClientBuilder = new AdminClientBuilder(GetAdminClientConfig());
            using var adminClient = adminClientBuilder.Build();
            // Flattens every topic's partitions into one list, e.g. topic A with two partitions
            // and topic B with one gives A-0, A-1, B-0. All of them are queried for committed
            // offsets.
            var topicPartitions = adminClient
                .GetMetadata(TimeSpan.FromSeconds(20)).Topics
                .SelectMany(t => t.Partitions.Select(p => new TopicPartition(t.Topic, p.PartitionId)))
                .ToArray();
            // Uses the same SASL rules as the private helpers, but a fixed group id and stricter
            // settings in place of GetConsumerConfig's random group.
            var metadataConsumerConfig = new ConsumerConfig
            {
                BootstrapServers = _bootstrapServer,
                EnableAutoCommit = false,
                AllowAutoCreateTopics = false,
                EnableAutoOffsetStore = false,
                AutoOffsetReset = AutoOffsetReset.Error,
                GroupId = groupId
            };
            if (SecurityProtocol.Equals("SaslPlaintext"))
            {
                metadataConsumerConfig.SecurityProtocol = Confluent.Kafka.SecurityProtocol.SaslPlaintext;
                if (SaslMechanism.Equals("PLAIN"))
                {
                    metadataConsumerConfig.SaslMechanism = Confluent.Kafka.SaslMechanism.Plain;
                }
                else if (SaslMechanism.Equals("SCRAM-SHA-256"))
                {
                    metadataConsumerConfig.SaslMechanism = Confluent.Kafka.SaslMechanism.ScramSha256;
                }
                else if (SaslMechanism.Equals("SCRAM-SHA-512"))
                {
                    metadataConsumerConfig.SaslMechanism = Confluent.Kafka.SaslMechanism.ScramSha512;
                }
                metadataConsumerConfig.SaslUsername = Username;
                metadataConsumerConfig.SaslPassword = Password;
            }
            var metadataConsumerBuilder = new ConsumerBuilder<byte[], byte[]>(metadataConsumerConfig);
            using var metadataConsumer = metadataConsumerBuilder.Build();
            // The query is run to a list here, while the consumer is still open.
            var result = metadataConsumer
                .Committed(topicPartitions, TimeSpan.FromSeconds(10))
                .GroupBy(t => t.Topic)
                .Where(t => t.Any(s => !s.Offset.IsSpecial))
                .SelectMany(t => t)
                .Select(tpo =>
                {
                    // A special offset here means the group has no commit for the partition. The
                    // GroupBy and Where above drop a topic only when all its partitions are
                    // special, so uncommitted partitions of partly committed topics still arrive
                    // here.
                    if (!tpo.Offset.IsSpecial)
                    {
                        // One watermark query per committed partition, run one after another with
                        // a 10-second limit each. The total time grows with the number of
                        // committed partitions.
                        var wm = metadataConsumer.QueryWatermarkOffsets(tpo.TopicPartition, TimeSpan.FromSeconds(10));
                        return new GroupTopicPartitionOffsetModel()
                        {
                            Topic = tpo.TopicPartition.Topic,
                            PartitionId = tpo.TopicPartition.Partition.Value,
                            WatermarkHigh = wm.High.Value,
                            WatermarkLow = wm.Low.Value,
                            Offset = tpo.Offset.Value
                        };
                    }
                    else
                    {
                        // An uncommitted partition of a partly committed topic gets zero
                        // watermarks, and its Offset holds the raw value of the special offset.
                        return new GroupTopicPartitionOffsetModel()
                        {
                            Topic = tpo.TopicPartition.Topic,
                            PartitionId = tpo.TopicPartition.Partition.Value,
                            WatermarkHigh = 0,
                            WatermarkLow = 0,
                            Offset = tpo.Offset.Value
                        };
                    }
                }).ToList();
            return result;
        }
    }
}
