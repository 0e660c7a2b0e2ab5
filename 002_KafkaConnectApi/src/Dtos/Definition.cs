/*
 * Describes one connector setting as the validation endpoint reports it: type, whether required,
 * default, importance, documentation, and display hints such as group, width and order.
 */
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace KafkaConnectApi.Dtos
{
    public class Definition
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("required")]
        public bool Required { get; set; }

        /// <summary>
        /// Typed as object because defaults differ in JSON type; with System.Text.Json the value
        /// arrives as a JsonElement, or null for a JSON null.
        /// </summary>
        [JsonPropertyName("default_value")]
        public object DefaultValue { get; set; }

        [JsonPropertyName("importance")]
        public string Importance { get; set; }

        [JsonPropertyName("documentation")]
        public string Documentation { get; set; }

        [JsonPropertyName("group")]
        public string Group { get; set; }

        [JsonPropertyName("width")]
        public string Width { get; set; }

        [JsonPropertyName("display_name")]
        public string DisplayName { get; set; }

        [JsonPropertyName("dependents")]
        public List<object> Dependents { get; set; }

        [JsonPropertyName("order")]
        public int Order { get; set; }
    }
}
