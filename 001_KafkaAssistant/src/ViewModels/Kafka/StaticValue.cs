using System.Text.Json;

namespace KafkaAssistant.ViewModels.Kafka
{
    public static class StaticValue
    {
        /// <summary>
        /// Shared options for reading server JSON, whose property names differ in case from the
        /// models' names.
        /// </summary>
        public static readonly JsonSerializerOptions JsonSerializerOptions = new() { PropertyNameCaseInsensitive = true };
    }
}
