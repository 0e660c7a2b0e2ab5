/*
 * Maps one entry of the plugin list returned by GET /connector-plugins, each JSON key named by its
 * attribute.
 */
using System.Text.Json.Serialization;

namespace KafkaConnectApi.Dtos
{
    public class ConnectorPlugin
    {
        [JsonPropertyName("class")]
        public string Class { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("version")]
        public string Version { get; set; }
    }
}
