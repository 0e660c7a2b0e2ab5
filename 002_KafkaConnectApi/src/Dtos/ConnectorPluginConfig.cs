/*
 * Pairs one setting's definition with its validated value inside a validation result.
 */
using System.Text.Json.Serialization;

namespace KafkaConnectApi.Dtos
{
    public class ConnectorPluginConfig
    {
        [JsonPropertyName("definition")]
        public Definition Definition { get; set; }

        [JsonPropertyName("value")]
        public Value Value { get; set; }
    }
}
