/*
 * Maps the body of the config validation request: the plugin name, the error count, the group
 * names, and one definition-plus-value entry per setting.
 */
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace KafkaConnectApi.Dtos
{
    public class ConnectorPluginValidateResult
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("error_count")]
        public int ErrorCount { get; set; }

        [JsonPropertyName("groups")]
        public List<string> Groups { get; set; }

        [JsonPropertyName("configs")]
        public List<ConnectorPluginConfig> Configs { get; set; }
    }
}
