using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using KafkaAssistant.Utils;
using KafkaAssistant.Controls.Model;
using KafkaAssistant.Utils.Model;
using KafkaAssistant.Views;
using System.Windows;

namespace KafkaAssistant.ViewModels.Kafka
{
    /// <summary>
    /// Holds no fields, and every member is static. Each call builds its own BrokerModel, so
    /// separate calls share no state.
    /// </summary>
    public class MetricsService
    {
        /// <summary>
        /// Blocks the calling thread until every request has finished, because each task is read
        /// through .Result. It can fill JolokiaModel, OperatingSystemModel, the five integer
        /// counters, the idle percentage and the three rate models.
        /// </summary>
        public static BrokerModel GetBrokerModel(String bootstrapService, String jolokiaPort)
        {
            BrokerModel brokerModel = new BrokerModel();
            // The version request is waited on alone, before any metric request exists. An
            // endpoint that returns nothing therefore costs one request instead of nine.
            String result = Common.GetAsync(String.Format("http://{0}:{1}/jolokia/version", bootstrapService, jolokiaPort)).Result;
     
            // Only a null or empty body stops the method early. A non-empty body that lacks
            // "value" leaves JolokiaModel unset, but the metric requests below still run.
            if (!string.IsNullOrEmpty(result))
            {

                // The outer object is parsed only to reach "value". That member's text is then
                // deserialized a second time into the target type.
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(result, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    JolokiaModel jolokiaModel = JsonSerializer.Deserialize<JolokiaModel>(jsonObject["value"].ToString(), MainWindow.JsonSerializerOptions);
                    brokerModel.JolokiaModel = jolokiaModel;
                }
            }
            else
            {
                // The early return hands back a model with every member at its default. Callers
                // see the same thing whether the endpoint is down or merely silent.
                return brokerModel;
            }

            // All eight tasks are created before the first .Result is read, so their waits can
            // overlap. The total delay is then close to the slowest request rather than the sum of
            // all eight.
            var OperatingSystemTask = Common.GetAsync(String.Format("http://{0}:{1}/jolokia/read/java.lang:type=OperatingSystem", bootstrapService, jolokiaPort));
            var UnderReplicatedPartitionsTask = Common.GetAsync(String.Format("http://{0}:{1}/jolokia/read/kafka.server:type=ReplicaManager,name=UnderReplicatedPartitions/Value", bootstrapService, jolokiaPort));
            var ActiveControllerCountTask = Common.GetAsync(String.Format("http://{0}:{1}/jolokia/read/kafka.controller:type=KafkaController,name=ActiveControllerCount/Value", bootstrapService, jolokiaPort));

            // This path ends in /MeanRate, so only that attribute comes back and "value" is a
            // single number. The counters above and below end in /Value for the same reason.
            var RequestHandlerAvgIdlePercentTask = Common.GetAsync(String.Format("http://{0}:{1}/jolokia/read/kafka.server:type=KafkaRequestHandlerPool,name=RequestHandlerAvgIdlePercent/MeanRate", bootstrapService, jolokiaPort));
            
            var PartitionCountTask = Common.GetAsync(String.Format("http://{0}:{1}/jolokia/read/kafka.server:type=ReplicaManager,name=PartitionCount/Value", bootstrapService, jolokiaPort));
            var LeaderCountTask = Common.GetAsync(String.Format("http://{0}:{1}/jolokia/read/kafka.server:type=ReplicaManager,name=LeaderCount/Value", bootstrapService, jolokiaPort));

            var OfflinePartitionsCountTask = Common.GetAsync(String.Format("http://{0}:{1}/jolokia/read/kafka.controller:type=KafkaController,name=OfflinePartitionsCount/Value", bootstrapService, jolokiaPort));
            var BytesInPerSecTask = Common.GetAsync(String.Format("http://{0}:{1}/jolokia/read/kafka.server:type=BrokerTopicMetrics,name=BytesInPerSec", bootstrapService, jolokiaPort));
            var BytesOutPerSecTask = Common.GetAsync(String.Format("http://{0}:{1}/jolokia/read/kafka.server:type=BrokerTopicMetrics,name=BytesOutPerSec", bootstrapService, jolokiaPort));
            var MessagesInPerSecTask = Common.GetAsync(String.Format("http://{0}:{1}/jolokia/read/kafka.server:type=BrokerTopicMetrics,name=MessagesInPerSec", bootstrapService, jolokiaPort));
            // The results are read in a fixed order, but the order has no effect on the outcome.
            // Each block writes a different BrokerModel member, and a task that has already
            // finished returns at once.
            String result1 = OperatingSystemTask.Result;
            if (!string.IsNullOrEmpty(result1))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(result1, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    OperatingSystemModel operatingSystemModel = JsonSerializer.Deserialize<OperatingSystemModel>(jsonObject["value"].ToString(), MainWindow.JsonSerializerOptions);
                    brokerModel.OperatingSystemModel = operatingSystemModel;
                }

            }
            // This metric and the active-controller count below are fetched only by this method.
            // Dashboard never sets either of them.
            String result2 = UnderReplicatedPartitionsTask.Result;
            if (!string.IsNullOrEmpty(result2))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(result2, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    // int.Parse uses the default integer style. A value such as "3.0" or an empty
                    // string throws FormatException, which aborts the whole method. That also
                    // discards every field already filled.
                    int UnderReplicatedPartitions = int.Parse(jsonObject["value"].ToString());
                    brokerModel.UnderReplicatedPartitions = UnderReplicatedPartitions;
                }
            }
            String result3 = ActiveControllerCountTask.Result;
            if (!string.IsNullOrEmpty(result3))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(result3, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    int ActiveControllerCount = int.Parse(jsonObject["value"].ToString());
                    brokerModel.ActiveControllerCount = ActiveControllerCount;
                }
            }

            String result5 = RequestHandlerAvgIdlePercentTask.Result;
            if (!string.IsNullOrEmpty(result5))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(result5, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    // Parsing with InvariantCulture always reads "0.97" as 0.97. Under a culture
                    // whose decimal separator is a comma, the default parse would read "0.97"
                    // differently or reject it.
                    double RequestHandlerAvgIdlePercent = double.Parse(jsonObject["value"].ToString(), CultureInfo.InvariantCulture);
                    brokerModel.RequestHandlerAvgIdlePercent = RequestHandlerAvgIdlePercent;
                }
            }
            String result6 = PartitionCountTask.Result;
            if (!string.IsNullOrEmpty(result6))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(result6, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    int PartitionCount = int.Parse(jsonObject["value"].ToString());
                    brokerModel.PartitionCount = PartitionCount;
                }
            }
            String result7 = LeaderCountTask.Result;
            if (!string.IsNullOrEmpty(result7))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(result7, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    int LeaderCount = int.Parse(jsonObject["value"].ToString());
                    brokerModel.LeaderCount = LeaderCount;
                }
            }

            String result8 = OfflinePartitionsCountTask.Result;
            if (!string.IsNullOrEmpty(result8))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(result8, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    int OfflinePartitionsCount = int.Parse(jsonObject["value"].ToString());
                    brokerModel.OfflinePartitionsCount = OfflinePartitionsCount;
                }
            }
            // The three rate requests name the whole MBean with no attribute path. Their "value"
            // is therefore an object holding several attributes, and it is deserialized into the
            // matching model.
            String BytesInPerSec = BytesInPerSecTask.Result;
            if (!string.IsNullOrEmpty(BytesInPerSec))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(BytesInPerSec, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    brokerModel.BytesInPerSecModel = JsonSerializer.Deserialize<BytesInPerSecModel>(jsonObject["value"].ToString(), MainWindow.JsonSerializerOptions);
                }
            }

            String BytesOutPerSec = BytesOutPerSecTask.Result;
            if (!string.IsNullOrEmpty(BytesOutPerSec))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(BytesOutPerSec, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    brokerModel.BytesOutPerSecModel = JsonSerializer.Deserialize<BytesOutPerSecModel>(jsonObject["value"].ToString(), MainWindow.JsonSerializerOptions);
                }
            }

            String MessagesInPerSec = MessagesInPerSecTask.Result;
            if (!string.IsNullOrEmpty(MessagesInPerSec))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(MessagesInPerSec, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    brokerModel.MessagesInPerSecModel = JsonSerializer.Deserialize<MessagesInPerSecModel>(jsonObject["value"].ToString(), MainWindow.JsonSerializerOptions);
                }
            }
            // Nothing in this method catches exceptions. One malformed metric ends the call
            // instead of leaving only its own field empty.
            return brokerModel;

        }
        /// <summary>
        /// Returns true only when the version path gives a non-empty JSON object with a "value"
        /// member that deserializes as a JolokiaModel. Any exception along the way gives false.
        /// </summary>
        public static bool CheckJolokia(string bootstrapService, string jolokiaPort)
        { 
            // Missing host or port is rejected here, before any URL is built or any request is
            // made.
            if(string.IsNullOrEmpty(bootstrapService) || string.IsNullOrEmpty(jolokiaPort))
                return false;
            string targetUri = String.Format("http://{0}:{1}/jolokia/version", bootstrapService, jolokiaPort);
            

            // The try covers the request as well as both parse steps. Transport errors and
            // malformed JSON therefore end up in the same catch.
            try
            {
                String result = Common.Get(targetUri);
                if (!string.IsNullOrEmpty(result))
                {
                    Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(result, MainWindow.JsonSerializerOptions);

                    if (jsonObject != null && jsonObject.ContainsKey("value"))
                    {
                        // The deserialized JolokiaModel is discarded. The call only checks shape:
                        // a "value" that cannot be read as a JolokiaModel throws into the catch
                        // and yields false.
                        JsonSerializer.Deserialize<JolokiaModel>(jsonObject["value"].ToString(), MainWindow.JsonSerializerOptions);
                        return true;
                    }
                }
            }
            catch
            {
                // Every exception type is swallowed here. The caller cannot tell a network failure
                // from an unexpected reply.
                return false;
            }
            // This path is reached when the body is empty or has no "value" member.
            return false;
        }

        /// <summary>
        /// Uses CheckJolokia as the gate, unlike GetBrokerModel, which reads the version directly.
        /// It never sets JolokiaModel, UnderReplicatedPartitions or ActiveControllerCount, so those
        /// members stay at their defaults. The metric requests here are synchronous and sequential.
        /// </summary>
        public static BrokerModel Dashboard(string bootstrapService, string jolokiaPort, bool getOs=false)
        {
          
            BrokerModel brokerModel = new BrokerModel();
            // CheckJolokia performs its own version request. A failed probe returns an all-default
            // model before any metric is requested.
            bool flag = CheckJolokia(bootstrapService, jolokiaPort);
            if (!flag)
            {
                return brokerModel;
            }
            // Each Common.Get finishes before the next starts, so the total wait is the sum of
            // seven requests, or eight with getOs. These calls and the parsing below sit outside
            // any try. Unlike in CheckJolokia, an exception here reaches the caller.
            String PartitionCountModel = Common.Get(String.Format("http://{0}:{1}/jolokia/read/kafka.server:type=ReplicaManager,name=PartitionCount/Value", bootstrapService, jolokiaPort));
            String LeaderCountModel = Common.Get(String.Format("http://{0}:{1}/jolokia/read/kafka.server:type=ReplicaManager,name=LeaderCount/Value", bootstrapService, jolokiaPort));
            String OfflinePartitionsCountModel = Common.Get(String.Format("http://{0}:{1}/jolokia/read/kafka.controller:type=KafkaController,name=OfflinePartitionsCount/Value", bootstrapService, jolokiaPort));
            String BytesInPerSec = Common.Get(String.Format("http://{0}:{1}/jolokia/read/kafka.server:type=BrokerTopicMetrics,name=BytesInPerSec", bootstrapService, jolokiaPort));
            String BytesOutPerSec = Common.Get(String.Format("http://{0}:{1}/jolokia/read/kafka.server:type=BrokerTopicMetrics,name=BytesOutPerSec", bootstrapService, jolokiaPort));
            String MessagesInPerSec = Common.Get(String.Format("http://{0}:{1}/jolokia/read/kafka.server:type=BrokerTopicMetrics,name=MessagesInPerSec", bootstrapService, jolokiaPort));
            String RequestHandlerAvgIdlePercentModel = Common.Get(String.Format("http://{0}:{1}/jolokia/read/kafka.server:type=KafkaRequestHandlerPool,name=RequestHandlerAvgIdlePercent/MeanRate", bootstrapService, jolokiaPort));
            // getOs defaults to false. The operating-system request is made only when the caller
            // asks for it, after the seven metric replies are already in hand.
            if(getOs)
            {
                String operatingSystemModel = Common.Get(String.Format("http://{0}:{1}/jolokia/read/java.lang:type=OperatingSystem", bootstrapService, jolokiaPort));
                if (!string.IsNullOrEmpty(operatingSystemModel))
                {
                    Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(operatingSystemModel, MainWindow.JsonSerializerOptions);

                    if (jsonObject != null && jsonObject.ContainsKey("value"))
                    {
                        // The nested "value" object is read in one step into OperatingSystemModel.
                        // If this block is skipped, the member keeps its default.
                        OperatingSystemModel osM = JsonSerializer.Deserialize<OperatingSystemModel>(jsonObject["value"].ToString(), MainWindow.JsonSerializerOptions);
                        brokerModel.OperatingSystemModel = osM;
                    }
                }
            }

            // The parse blocks below follow the same rule as in GetBrokerModel: an empty body or
            // missing "value" leaves that field at its default.
            if (!string.IsNullOrEmpty(PartitionCountModel))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(PartitionCountModel, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    // The same integer rule applies here as in GetBrokerModel. A non-integer value
                    // throws FormatException out of Dashboard, even though the probe succeeded.
                    int PartitionCount = int.Parse(jsonObject["value"].ToString());
                    brokerModel.PartitionCount = PartitionCount;
                 }
             
            }

            if (!string.IsNullOrEmpty(LeaderCountModel))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(LeaderCountModel, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    int LeaderCount = int.Parse(jsonObject["value"].ToString());
                    brokerModel.LeaderCount = LeaderCount;
                }
           
            }

            if (!string.IsNullOrEmpty(OfflinePartitionsCountModel))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(OfflinePartitionsCountModel, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    int OfflinePartitionsCount = int.Parse(jsonObject["value"].ToString());
                    brokerModel.OfflinePartitionsCount = OfflinePartitionsCount;
                }
             
            }


            if (!string.IsNullOrEmpty(BytesInPerSec))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(BytesInPerSec, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    // As in GetBrokerModel, the rate requests carry no attribute path. The whole
                    // "value" object maps onto the rate model.
                    brokerModel.BytesInPerSecModel = JsonSerializer.Deserialize<BytesInPerSecModel>(jsonObject["value"].ToString(), MainWindow.JsonSerializerOptions);
                }
            }

            if (!string.IsNullOrEmpty(BytesOutPerSec))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(BytesOutPerSec, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    brokerModel.BytesOutPerSecModel = JsonSerializer.Deserialize<BytesOutPerSecModel>(jsonObject["value"].ToString(), MainWindow.JsonSerializerOptions);
                }
            }

            if (!string.IsNullOrEmpty(MessagesInPerSec))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(MessagesInPerSec, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    brokerModel.MessagesInPerSecModel = JsonSerializer.Deserialize<MessagesInPerSecModel>(jsonObject["value"].ToString(), MainWindow.JsonSerializerOptions);
                }
            }
            if (!string.IsNullOrEmpty(RequestHandlerAvgIdlePercentModel))
            {
                Dictionary<string, object> jsonObject = JsonSerializer.Deserialize<Dictionary<string, object>>(RequestHandlerAvgIdlePercentModel, MainWindow.JsonSerializerOptions);

                if (jsonObject != null && jsonObject.ContainsKey("value"))
                {
                    // Invariant culture for the same decimal-separator reason as in GetBrokerModel.
                    double RequestHandlerAvgIdlePercent = double.Parse(jsonObject["value"].ToString(), CultureInfo.InvariantCulture);
                    brokerModel.RequestHandlerAvgIdlePercent = RequestHandlerAvgIdlePercent;
                }
            }


            // OperatingSystemModel is filled only when getOs was true and the reply carried
            // "value". Every other unset member keeps the default from the new BrokerModel.
            return brokerModel;

        }
    }
}
