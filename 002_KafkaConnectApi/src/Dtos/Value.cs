/*
 * Holds the validated state of one setting: its name, current value, recommended values, error
 * messages and whether it is visible.
 */
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace KafkaConnectApi.Dtos
{
    public class Value
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        /// <summary>
        /// Named Val because a C# member cannot share its enclosing class's name.
        /// </summary>
        [JsonPropertyName("value")]
        public object Val { get; set; }

        [JsonPropertyName("recommended_values")]
        public List<object> RecommendedValues { get; set; }

        [JsonPropertyName("errors")]
        public List<string> Errors { get; set; }

        [JsonPropertyName("visible")]
        public bool Visible { get; set; }
    }
}
