/*
 * Collects Kafka broker health metrics for the UI through two interchangeable IMetricsService
 * implementations and turns them into a BrokerModel. MetricsServiceHttp talks to a Jolokia agent
 * over HTTP with RestSharp. It first confirms that jolokia/version answers, then starts its MBean
 * reads without waiting, then blocks on each task in turn and copies each response that carries a
 * "value" entry into the model. MetricsServiceJmx instead calls a JmxApi wrapper one reading at a
 * time, maps the returned DTOs through small static converters, writes -1 wherever a single
 * reading is null, and can also fill a StreamAppModel's list of stream-client metrics. Each
 * implementation owns its client object and releases it in Dispose.
 */
using log4net;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace KafkaAssistant.ViewModels.Kafka
{
    /// <summary>
    /// Reads broker metrics through the Jolokia HTTP bridge, sending JSON requests to MBean paths
    /// relative to one base URL.
    /// </summary>
    public class MetricsServiceHttp : IMetricsService
    {
        /// <summary>
        /// Created once per instance and reused for every request below; this object owns it and
        /// disposes it in Dispose.
        /// </summary>
        private readonly RestClient _client;

        public MetricsServiceHttp(string bootstrapService, string jolokiaPort)
        {
            RestClientOptions clientOptions = new($"http://{bootstrapService}:{jolokiaPort}");
            _client = new RestClient(clientOptions);
        }

        /// <summary>
        /// Fills a BrokerModel from a version probe plus ten MBean reads. The getOs argument is not
        /// read, so the operating-system bean is requested on every call. Nothing here catches
        /// exceptions: anything raised by a request task comes out of .Result wrapped in
        /// AggregateException, and a Parse failure is thrown directly to the caller.
        /// </summary>
        public BrokerModel GetBrokerModel(bool getOs = true)
        {
            var brokerModel = new BrokerModel();

            // 检查Jolokia是否可用
            var request = new RestRequest($"jolokia/version");
            // The probe is awaited before anything else is sent. If it yields no "value" entry,
            // the method returns the empty model at once and none of the later requests are made.
            var brokerVersion = _client.GetAsync<Dictionary<string, object>>(request).Result;
            if (brokerVersion != null && brokerVersion.ContainsKey("value"))
            {
                // Jolokia wraps each reading in an envelope whose "value" entry holds the payload.
                // Its string form is parsed again as JSON into JolokiaModel using the shared
                // StaticValue options.
                var jolokia = JsonSerializer.Deserialize<JolokiaModel>(brokerVersion["value"].ToString(), StaticValue.JsonSerializerOptions);
                brokerModel.JolokiaModel = jolokia;
            }
            else
            {
                return brokerModel;
            }

            // jolokia/read/java.lang:type=OperatingSystem
            request = new RestRequest($"jolokia/read/java.lang:type=OperatingSystem");
            // From here each request is only started, not awaited, so all ten run at the same time
            // and their results are collected further down. Reassigning the request variable does
            // not disturb them, because each task was handed its own RestRequest instance. This
            // path names no attribute, so Jolokia returns every attribute of the MBean as one
            // object.
            var operatingSystemTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.server:type=ReplicaManager,name=UnderReplicatedPartitions/Value
            request = new RestRequest($"jolokia/read/kafka.server:type=ReplicaManager,name=UnderReplicatedPartitions/Value");
            // A trailing /Value or /MeanRate selects a single attribute, so the "value" entry is
            // one number, which is parsed below with int.Parse or double.Parse.
            var underReplicatedTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.controller:type=KafkaController,name=ActiveControllerCount/Value
            request = new RestRequest($"jolokia/read/kafka.controller:type=KafkaController,name=ActiveControllerCount/Value");
            var activeControllerTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.server:type=KafkaRequestHandlerPool,name=RequestHandlerAvgIdlePercent/MeanRate
            request = new RestRequest($"jolokia/read/kafka.server:type=KafkaRequestHandlerPool,name=RequestHandlerAvgIdlePercent/MeanRate");
            var avgIdlePercentTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.server:type=ReplicaManager,name=PartitionCount/Value
            request = new RestRequest($"jolokia/read/kafka.server:type=ReplicaManager,name=PartitionCount/Value");
            var partitionCountTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.server:type=ReplicaManager,name=LeaderCount/Value
            request = new RestRequest($"jolokia/read/kafka.server:type=ReplicaManager,name=LeaderCount/Value");
            var leaderCountTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.controller:type=KafkaController,name=OfflinePartitionsCount/Value
            request = new RestRequest($"jolokia/read/kafka.controller:type=KafkaController,name=OfflinePartitionsCount/Value");
            var offlinePartitionsTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.server:type=BrokerTopicMetrics,name=BytesInPerSec
            request = new RestRequest($"jolokia/read/kafka.server:type=BrokerTopicMetrics,name=BytesInPerSec");
            var bytesInPerSecTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.server:type=BrokerTopicMetrics,name=BytesOutPerSec
            request = new RestRequest($"jolokia/read/kafka.server:type=BrokerTopicMetrics,name=BytesOutPerSec");
            var bytesOutPerSecTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.server:type=BrokerTopicMetrics,name=MessagesInPerSec
            request = new RestRequest($"jolokia/read/kafka.server:type=BrokerTopicMetrics,name=MessagesInPerSec");
            var messagesInPerSecTask = _client.GetAsync<Dictionary<string, object>>(request);

            // Collection starts here. Each .Result blocks only until its own response is in, and
            // because the others were already in flight, the total wait is closer to the slowest
            // request than to the sum of all of them.
            var operatingSystem = operatingSystemTask.Result;
            // Each block below follows the same rule: a null response, or one without "value",
            // leaves the matching BrokerModel property at its initial value instead of failing.
            if (operatingSystem != null && operatingSystem.ContainsKey("value"))
            {
                // Because the OperatingSystem read returned the whole attribute object, it maps
                // onto OperatingSystemModel property by property.
                var os = JsonSerializer.Deserialize<OperatingSystemModel>(operatingSystem["value"].ToString(), StaticValue.JsonSerializerOptions);
                brokerModel.OperatingSystemModel = os;
            }

            var underReplicated = underReplicatedTask.Result;
            if (underReplicated != null && underReplicated.ContainsKey("value"))
            {
                // The text must be a plain integer such as "0". int.Parse throws FormatException
                // on text like "1.0" or on empty text, and there is no catch here.
                var value = int.Parse(underReplicated["value"].ToString());
                brokerModel.UnderReplicatedPartitions = value;
            }

            var activeControllers = activeControllerTask.Result;
            if (activeControllers != null && activeControllers.ContainsKey("value"))
            {
                var value = int.Parse(activeControllers["value"].ToString());
                brokerModel.ActiveControllerCount = value;
            }

            var avgIdlePercent = avgIdlePercentTask.Result;
            if (avgIdlePercent != null && avgIdlePercent.ContainsKey("value"))
            {
                // MeanRate is a fractional rate, hence double.Parse rather than int.Parse.
                var value = double.Parse(avgIdlePercent["value"].ToString());
                brokerModel.RequestHandlerAvgIdlePercent = value;
            }

            var partitionCount = partitionCountTask.Result;
            if (partitionCount != null && partitionCount.ContainsKey("value"))
            {
                var value = int.Parse(partitionCount["value"].ToString());
                brokerModel.PartitionCount = value;
            }

            var leaderCount = leaderCountTask.Result;
            if (leaderCount != null && leaderCount.ContainsKey("value"))
            {
                var value = int.Parse(leaderCount["value"].ToString());
                brokerModel.LeaderCount = value;
            }

            var offlinePartitions = offlinePartitionsTask.Result;
            if (offlinePartitions != null && offlinePartitions.ContainsKey("value"))
            {
                var value = int.Parse(offlinePartitions["value"].ToString());
                brokerModel.OfflinePartitionsCount = value;
            }

            var bytesInPerSec = bytesInPerSecTask.Result;
            if (bytesInPerSec != null && bytesInPerSec.ContainsKey("value"))
            {
                // The three BrokerTopicMetrics beans were read without an attribute, so each whole
                // attribute object is deserialized into its rate model.
                brokerModel.BytesInPerSecModel = JsonSerializer.Deserialize<BytesInPerSecModel>(bytesInPerSec["value"].ToString(), StaticValue.JsonSerializerOptions);
            }

            var bytesOutPerSec = bytesOutPerSecTask.Result;
            if (bytesOutPerSec != null && bytesOutPerSec.ContainsKey("value"))
            {
                brokerModel.BytesOutPerSecModel = JsonSerializer.Deserialize<BytesOutPerSecModel>(bytesOutPerSec["value"].ToString(), StaticValue.JsonSerializerOptions);
            }

            var messagesInPerSec = messagesInPerSecTask.Result;
            if (messagesInPerSec != null && messagesInPerSec.ContainsKey("value"))
            {
                brokerModel.MessagesInPerSecModel = JsonSerializer.Deserialize<MessagesInPerSecModel>(messagesInPerSec["value"].ToString(), StaticValue.JsonSerializerOptions);
            }

            // Returns the model with whichever readings came back; the absent ones keep their
            // initial values.
            return brokerModel;
        }

        /// <summary>
        /// Reports whether the Jolokia agent answers the version endpoint with a "value" entry
        /// whose payload also deserializes as JolokiaModel. Any exception, whether from the request
        /// surfacing through .Result or from malformed JSON, is swallowed and reported as false. A
        /// response without "value" also gives false.
        /// </summary>
        public bool CheckJolokia()
        {
            try
            {
                var request = new RestRequest($"jolokia/version");
                // This is the same probe that opens GetBrokerModel, but here it sits inside try,
                // so a failure becomes false instead of an exception.
                var brokerVersion = _client.GetAsync<Dictionary<string, object>>(request).Result;
                if (brokerVersion != null && brokerVersion.ContainsKey("value"))
                {
                    var jolokia = JsonSerializer.Deserialize<JolokiaModel>(brokerVersion["value"].ToString(), StaticValue.JsonSerializerOptions);
                    return true;
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// This is a lighter variant of GetBrokerModel. It skips the under-replicated and
        /// active-controller counts, and it reads operating-system data only when getOs is true.
        /// </summary>
        public BrokerModel Dashboard(bool getOs = false)
        {
            // The method probes through CheckJolokia, so an unreachable agent yields an empty
            // model rather than an exception. In GetBrokerModel, by contrast, the probe's
            // exception escapes.
            var brokerModel = new BrokerModel();
            // 检查Jolokia是否可用
            if (!CheckJolokia())
            {
                // Returns before any metric request is sent, so every property of the model keeps
                // its initial value.
                return brokerModel;
            }

            // jolokia/read/kafka.server:type=ReplicaManager,name=PartitionCount/Value
            var request = new RestRequest($"jolokia/read/kafka.server:type=ReplicaManager,name=PartitionCount/Value");
            // The six counter and rate requests are started before the optional OS read, so they
            // are already in flight while that read blocks.
            var partitionCountTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.server:type=ReplicaManager,name=LeaderCount/Value
            request = new RestRequest($"jolokia/read/kafka.server:type=ReplicaManager,name=LeaderCount/Value");
            var leaderCountTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.controller:type=KafkaController,name=OfflinePartitionsCount/Value
            request = new RestRequest($"jolokia/read/kafka.controller:type=KafkaController,name=OfflinePartitionsCount/Value");
            var offlinePartitionsTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.server:type=BrokerTopicMetrics,name=BytesInPerSec
            request = new RestRequest($"jolokia/read/kafka.server:type=BrokerTopicMetrics,name=BytesInPerSec");
            var bytesInPerSecTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.server:type=BrokerTopicMetrics,name=BytesOutPerSec
            request = new RestRequest($"jolokia/read/kafka.server:type=BrokerTopicMetrics,name=BytesOutPerSec");
            var bytesOutPerSecTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.server:type=BrokerTopicMetrics,name=MessagesInPerSec
            request = new RestRequest($"jolokia/read/kafka.server:type=BrokerTopicMetrics,name=MessagesInPerSec");
            var messagesInPerSecTask = _client.GetAsync<Dictionary<string, object>>(request);

            // jolokia/read/kafka.server:type=KafkaRequestHandlerPool,name=RequestHandlerAvgIdlePercent/MeanRate
            request = new RestRequest($"jolokia/read/kafka.server:type=KafkaRequestHandlerPool,name=RequestHandlerAvgIdlePercent/MeanRate");
            var avgIdlePercentTask = _client.GetAsync<Dictionary<string, object>>(request);

            // The OS request is issued and awaited in one step inside this branch. When getOs is
            // false it is never sent and OperatingSystemModel keeps its initial value.
            if (getOs)
            {
                // jolokia/read/java.lang:type=OperatingSystem
                request = new RestRequest($"jolokia/read/java.lang:type=OperatingSystem");
                var operatingSystem = _client.GetAsync<Dictionary<string, object>>(request).Result;
                if (operatingSystem != null && operatingSystem.ContainsKey("value"))
                {
                    var os = JsonSerializer.Deserialize<OperatingSystemModel>(operatingSystem["value"].ToString(), StaticValue.JsonSerializerOptions);
                    brokerModel.OperatingSystemModel = os;
                }
            }

            // Results are collected in a different order than the requests were started. Order
            // does not matter, since each .Result waits only on its own task.
            var partitionCount = partitionCountTask.Result;
            if (partitionCount != null && partitionCount.ContainsKey("value"))
            {
                var value = int.Parse(partitionCount["value"].ToString());
                brokerModel.PartitionCount = value;
            }

            var leaderCount = leaderCountTask.Result;
            if (leaderCount != null && leaderCount.ContainsKey("value"))
            {
                var value = int.Parse(leaderCount["value"].ToString());
                brokerModel.LeaderCount = value;
            }

            var offlinePartitions = offlinePartitionsTask.Result;
            if (offlinePartitions != null && offlinePartitions.ContainsKey("value"))
            {
                var value = int.Parse(offlinePartitions["value"].ToString());
                brokerModel.OfflinePartitionsCount = value;
            }

            var bytesInPerSec = bytesInPerSecTask.Result;
            if (bytesInPerSec != null && bytesInPerSec.ContainsKey("value"))
            {
                brokerModel.BytesInPerSecModel = JsonSerializer.Deserialize<BytesInPerSecModel>(bytesInPerSec["value"].ToString(), StaticValue.JsonSerializerOptions);
            }

            var bytesOutPerSec = bytesOutPerSecTask.Result;
            if (bytesOutPerSec != null && bytesOutPerSec.ContainsKey("value"))
            {
                brokerModel.BytesOutPerSecModel = JsonSerializer.Deserialize<BytesOutPerSecModel>(bytesOutPerSec["value"].ToString(), StaticValue.JsonSerializerOptions);
            }

            var messagesInPerSec = messagesInPerSecTask.Result;
            if (messagesInPerSec != null && messagesInPerSec.ContainsKey("value"))
            {
                brokerModel.MessagesInPerSecModel = JsonSerializer.Deserialize<MessagesInPerSecModel>(messagesInPerSec["value"].ToString(), StaticValue.JsonSerializerOptions);
            }

            var avgIdlePercent = avgIdlePercentTask.Result;
            if (avgIdlePercent != null && avgIdlePercent.ContainsKey("value"))
            {
                var value = double.Parse(avgIdlePercent["value"].ToString());
                brokerModel.RequestHandlerAvgIdlePercent = value;
            }

            return brokerModel;
        }

        /// <summary>
        /// Disposes the single RestClient this instance owns; later calls would go through a
        /// disposed client.
        /// </summary>
        public void Dispose()
        {
            _client?.Dispose();
        }
    }

    /// <summary>
    /// Reads the same broker metrics synchronously over JMX through a JmxApi instance, and also
    /// reads metrics for Kafka Streams clients.
    /// </summary>
    public class MetricsServiceJmx : IMetricsService
    {
        /// <summary>
        /// Built in the constructor from host, port and optional credentials, which default to null
        /// and are passed through unchanged. Every read below goes through this one instance, and
        /// Dispose closes it.
        /// </summary>
        private readonly com.tellavex.jkafka.JmxApi _jmxApi;

        /// <summary>
        /// Shared by all instances and used only to record the failure caught in GetBrokerModel.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(MetricsServiceJmx));

        public MetricsServiceJmx(string hostname, int port, string username = null, string password = null)
        {
            _jmxApi = new com.tellavex.jkafka.JmxApi(hostname, port, username, password);
        }

        public void Dispose()
        {
            _jmxApi?.close();
        }

        /// <summary>
        /// True when the operating-system read returns an object. Unlike CheckJolokia there is no
        /// catch, so a connection error reaches the caller instead of becoming false.
        /// </summary>
        public bool CheckConnection()
        {
            return _jmxApi.operatingSystem() != null;
        }

        /// <summary>
        /// Reads every metric in a fixed sequence, one blocking JMX call at a time, and getOs is
        /// not consulted. The whole sequence sits in one try block, so the first exception stops
        /// it. Properties assigned before the failure keep their values, later ones keep their
        /// initial values, and the partly filled model is still returned once the error is logged.
        /// </summary>
        public BrokerModel GetBrokerModel(bool getOs = true)
        {
            var brokerModel = new BrokerModel();
            try
            {
                // This reading is converted even when it is null; the helper then returns a blank
                // model rather than throwing.
                var operatingSystemDto = _jmxApi.operatingSystem();
                brokerModel.OperatingSystemModel = OperatingSystemModel(operatingSystemDto);

                var underReplicatedPartitions = _jmxApi.underReplicatedPartitions();
                // A null reading becomes -1, which keeps an absent reading apart from a real zero.
                // For example, a null result gives -1, while a reading whose toString is "0" gives
                // 0.
                brokerModel.UnderReplicatedPartitions = underReplicatedPartitions != null ? int.Parse(underReplicatedPartitions.getValue().toString()) : -1;

                var activeControllerCount = _jmxApi.activeControllerCount();
                brokerModel.ActiveControllerCount = activeControllerCount != null ? int.Parse(activeControllerCount.getValue().toString()) : -1;

                var requestHandlerAvgIdlePercent = _jmxApi.requestHandlerAvgIdlePercent();
                // The idle percentage comes from the MeanRate attribute, the same attribute the
                // HTTP variant selects with /MeanRate.
                brokerModel.RequestHandlerAvgIdlePercent = requestHandlerAvgIdlePercent != null ? double.Parse(requestHandlerAvgIdlePercent.getMeanRate().toString()) : -1;

                var partitionCount = _jmxApi.partitionCount();
                brokerModel.PartitionCount = partitionCount != null ? int.Parse(partitionCount.getValue().toString()) : -1;

                var leaderCount = _jmxApi.leaderCount();
                brokerModel.LeaderCount = leaderCount != null ? int.Parse(leaderCount.getValue().toString()) : -1;

                var offlinePartitionsCount = _jmxApi.offlinePartitionsCount();
                brokerModel.OfflinePartitionsCount = offlinePartitionsCount != null ? int.Parse(offlinePartitionsCount.getValue().toString()) : -1;

                var bytesInPerSec = _jmxApi.bytesInPerSec();
                // The three rate converters dereference their DTO without a null check. A null DTO
                // throws inside them and ends the sequence through the catch below.
                brokerModel.BytesInPerSecModel = BytesInPerSecModel(bytesInPerSec);

                var bytesOutPerSec = _jmxApi.bytesOutPerSec();
                brokerModel.BytesOutPerSecModel = BytesOutPerSecModel(bytesOutPerSec);

                var messagesInPerSec = _jmxApi.messagesInPerSec();
                brokerModel.MessagesInPerSecModel = MessagesInPerSecModel(messagesInPerSec);
            }
            catch (Exception ex)
            {
                // Logs the exception together with the message and falls through to return
                // whatever was filled before it.
                Logger.Error("获取Broker指标失败！", ex);
            }

            return brokerModel;
        }

        /// <summary>
        /// Delegates to GetBrokerModel, so here the dashboard collects the full set, including the
        /// under-replicated and active-controller counts.
        /// </summary>
        public BrokerModel Dashboard(bool getOs = false)
        {
            return GetBrokerModel(getOs);
        }

        /// <summary>
        /// Replaces the stream metrics of streamApp in place. The collection is cleared before the
        /// JMX call, so if StreamMetrics() throws or returns null, the app is left with an empty
        /// list. Otherwise one StreamMetricsModel is appended per returned entry, in list order.
        /// Exceptions are not caught here.
        /// </summary>
        public void BuildStreamAppModel(StreamAppModel streamApp)
        {
            streamApp.StreamMetricsModels.Clear();
            var sMetricsList = _jmxApi.StreamMetrics();
            if (sMetricsList != null)
            {
                // The result is a Java-style list walked by index with size() and get(i). Each
                // element is cast to SMetrics, so an element of another type would throw
                // InvalidCastException.
                for (var i = 0; i < sMetricsList.size(); i++)
                {
                    var sMetrics = (com.tellavex.jkafka.dto.streammetrics.SMetrics)sMetricsList.get(i);
                    var streamMetrics = new StreamMetricsModel();
                    streamMetrics.Topology = sMetrics.getTopologyDescription();
                    streamMetrics.Version = sMetrics.getVersion();
                    streamMetrics.ApplicationId = sMetrics.getApplicationId();
                    streamMetrics.ClientId = sMetrics.getClientId();
                    streamMetrics.CommitId = sMetrics.getCommitId();
                    // A missing thread count becomes -1, as with the broker readings. Failed
                    // threads are parsed as a double to match the StreamMetricsModel property.
                    streamMetrics.AliveStreamThreads = sMetrics.getAliveStreamThreads() != null ? int.Parse(sMetrics.getAliveStreamThreads().toString()) : -1;
                    streamMetrics.FailedStreamThreads = sMetrics.getFailedStreamThreads() != null ? double.Parse(sMetrics.getFailedStreamThreads().toString()) : -1;
                    streamApp.StreamMetricsModels.Add(streamMetrics);
                }
            }
        }

        /// <summary>
        /// Converts the OS DTO field by field. A null DTO yields a fresh model with empty strings
        /// and zeros, whereas a non-null DTO with a null reading gets -1 for that field, so 0 and
        /// -1 mean different things. The string fields and AvailableProcessors are copied without
        /// conversion.
        /// </summary>
        private static OperatingSystemModel OperatingSystemModel(com.tellavex.jkafka.dto.OperatingSystemDto operatingSystemDto)
        {
            OperatingSystemModel operatingSystemModel = new();
            if (operatingSystemDto != null)
            {
                operatingSystemModel.Arch = operatingSystemDto.getArch();
                operatingSystemModel.Name = operatingSystemDto.getName();
                operatingSystemModel.Version = operatingSystemDto.getVersion();
                operatingSystemModel.AvailableProcessors = operatingSystemDto.getAvailableProcessors();
                // Boxed numbers are converted by formatting them with toString and parsing the
                // text. For example, a CPU time whose text is "1250000" becomes 1250000L.
                operatingSystemModel.ProcessCpuLoad = operatingSystemDto.getProcessCpuLoad() != null ? double.Parse(operatingSystemDto.getProcessCpuLoad().toString()) : -1;
                operatingSystemModel.ProcessCpuTime = operatingSystemDto.getProcessCpuTime() != null ? long.Parse(operatingSystemDto.getProcessCpuTime().toString()) : -1;
                operatingSystemModel.SystemCpuLoad = operatingSystemDto.getSystemCpuLoad() != null ? double.Parse(operatingSystemDto.getSystemCpuLoad().toString()) : -1;
                operatingSystemModel.SystemLoadAverage = operatingSystemDto.getSystemLoadAverage() != null ? double.Parse(operatingSystemDto.getSystemLoadAverage().toString()) : -1;

                operatingSystemModel.CommittedVirtualMemorySize = operatingSystemDto.getCommittedVirtualMemorySize() != null ? long.Parse(operatingSystemDto.getCommittedVirtualMemorySize().toString()) : -1;
                operatingSystemModel.FreePhysicalMemorySize = operatingSystemDto.getFreePhysicalMemorySize() != null ? long.Parse(operatingSystemDto.getFreePhysicalMemorySize().toString()) : -1;
                operatingSystemModel.FreeSwapSpaceSize = operatingSystemDto.getFreeSwapSpaceSize() != null ? long.Parse(operatingSystemDto.getFreeSwapSpaceSize().toString()) : -1;
                operatingSystemModel.MaxFileDescriptorCount = operatingSystemDto.getMaxFileDescriptorCount() != null ? long.Parse(operatingSystemDto.getMaxFileDescriptorCount().toString()) : -1;
                operatingSystemModel.OpenFileDescriptorCount = operatingSystemDto.getOpenFileDescriptorCount() != null ? long.Parse(operatingSystemDto.getOpenFileDescriptorCount().toString()) : -1;
                operatingSystemModel.TotalPhysicalMemorySize = operatingSystemDto.getTotalPhysicalMemorySize() != null ? long.Parse(operatingSystemDto.getTotalPhysicalMemorySize().toString()) : -1;
                operatingSystemModel.TotalSwapSpaceSize = operatingSystemDto.getTotalSwapSpaceSize() != null ? long.Parse(operatingSystemDto.getTotalSwapSpaceSize().toString()) : -1;
            }

            return operatingSystemModel;
        }

        /// <summary>
        /// Maps the seven rate attributes one to one. RateUnit is turned into text with toString
        /// and, unlike the numeric fields, has no null fallback.
        /// </summary>
        private static BytesInPerSecModel BytesInPerSecModel(com.tellavex.jkafka.dto.brokertopicmetrics.BytesInPerSec dto)
        {
            return new()
            {
                EventType = dto.getEventType(),
                RateUnit = dto.getRateUnit().toString(),
                Count = dto.getCount() != null ? long.Parse(dto.getCount().toString()) : -1,
                OneMinuteRate = dto.getOneMinuteRate() != null ? double.Parse(dto.getOneMinuteRate().toString()) : -1,
                FiveMinuteRate = dto.getFiveMinuteRate() != null ? double.Parse(dto.getFiveMinuteRate().toString()) : -1,
                FifteenMinuteRate = dto.getFifteenMinuteRate() != null ? double.Parse(dto.getFifteenMinuteRate().toString()) : -1,
                MeanRate = dto.getMeanRate() != null ? double.Parse(dto.getMeanRate().toString()) : -1
            };
        }

        /// <summary>
        /// Same mapping as BytesInPerSecModel, applied to the outbound byte-rate DTO.
        /// </summary>
        private static BytesOutPerSecModel BytesOutPerSecModel(com.tellavex.jkafka.dto.brokertopicmetrics.BytesOutPerSec dto)
        {
            return new()
            {
                EventType = dto.getEventType(),
                RateUnit = dto.getRateUnit().toString(),
                Count = dto.getCount() != null ? long.Parse(dto.getCount().toString()) : -1,
                OneMinuteRate = dto.getOneMinuteRate() != null ? double.Parse(dto.getOneMinuteRate().toString()) : -1,
                FiveMinuteRate = dto.getFiveMinuteRate() != null ? double.Parse(dto.getFiveMinuteRate().toString()) : -1,
                FifteenMinuteRate = dto.getFifteenMinuteRate() != null ? double.Parse(dto.getFifteenMinuteRate().toString()) : -1,
                MeanRate = dto.getMeanRate() != null ? double.Parse(dto.getMeanRate().toString()) : -1
            };
        }

        /// <summary>
        /// Same mapping again, applied to the incoming message-rate DTO.
        /// </summary>
        private static MessagesInPerSecModel MessagesInPerSecModel(com.tellavex.jkafka.dto.brokertopicmetrics.MessagesInPerSec dto)
        {
            return new()
            {
                EventType = dto.getEventType(),
                RateUnit = dto.getRateUnit().toString(),
                Count = dto.getCount() != null ? long.Parse(dto.getCount().toString()) : -1,
                OneMinuteRate = dto.getOneMinuteRate() != null ? double.Parse(dto.getOneMinuteRate().toString()) : -1,
                FiveMinuteRate = dto.getFiveMinuteRate() != null ? double.Parse(dto.getFiveMinuteRate().toString()) : -1,
                FifteenMinuteRate = dto.getFifteenMinuteRate() != null ? double.Parse(dto.getFifteenMinuteRate().toString()) : -1,
                MeanRate = dto.getMeanRate() != null ? double.Parse(dto.getMeanRate().toString()) : -1
            };
        }
    }
}
