using System;
using System.Collections.Generic;
using System.Text;

namespace KafkaAssistant.ViewModels.Kafka
{
    /// <summary>
    /// One consumed message; the key and value are kept as bytes and read as UTF-8 text for
    /// display and filtering.
    /// </summary>
    public class MessageModel
    {
        public byte[] Key { get; set; }
        public byte[] Value { get; set; }
        public string StringKey => Key == null ? null : Encoding.UTF8.GetString(Key);
        public string StringValue => Value == null ? null : Encoding.UTF8.GetString(Value);
        public DateTime DateTime { get; set; }
        public string Topic { get; set; }
        public int Partition { get; set; }
        public long Offset { get; set; }
        public List<Header> Headers { get; } = new List<Header>();
    }

    public class Header
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
