/*
 * Maps one entry of a connector's task list: an id giving the connector name and task number, plus
 * that task's config as loose key-value pairs.
 */
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace KafkaConnectApi.Dtos
{
    public class TaskConfig
    {
        [JsonPropertyName("id")]
        public Id Id { get; set; }

        [JsonPropertyName("config")]
        public Dictionary<string, object> Config { get; set; }
    }

    public class Id
    {
        [JsonPropertyName("connector")]
        public string Connector { get; set; }

        [JsonPropertyName("task")]
        public int Task { get; set; }
    }
}
