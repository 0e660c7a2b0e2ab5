/*
 * Models one connector as returned by the expanded connector list: its name, its status with
 * connector and per-task states and workers, and its info with the connector class taken from its
 * config. KafkaConnectImpl sets Name from the JSON key that holds each entry and deserializes only
 * Status and Info from that entry's body.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace KafkaConnectApi.Dtos
{
    public class KafkaConnector
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }
        
        [JsonPropertyName("status")]
        public Status Status { get; set; }
        
        [JsonPropertyName("info")]
        public Info Info { get; set; }
    }

    public class Connector
    {
        [JsonPropertyName("state")]
        public string State { get; set; }
        
        [JsonPropertyName("worker_id")]
        public string WorkerId { get; set; }
    }

    public class Status
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }
        
        [JsonPropertyName("connector")]
        public Connector Connector { get; set; }
        
        [JsonPropertyName("tasks")]
        public List<Task> Tasks { get; set; }
        
        [JsonPropertyName("type")]
        public string Type { get; set; }
    }

    /// <summary>
    /// Named Task, so any file importing both this namespace and System.Threading.Tasks must
    /// qualify it.
    /// </summary>
    public class Task
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }
        
        [JsonPropertyName("state")]
        public string State { get; set; }
        
        [JsonPropertyName("worker_id")]
        public string WorkerId { get; set; }
    }

    public class Info
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }
        
        [JsonPropertyName("config")]
        public Config Config { get; set; }
    }

    /// <summary>
    /// A separate type from KafkaConnectApi.Config; only connector.class is mapped, and other
    /// config keys are skipped when deserializing.
    /// </summary>
    public class Config
    {
        [JsonPropertyName("connector.class")]
        public string ConnectorClass { get; set; }
    }
}
