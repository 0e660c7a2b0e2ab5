namespace KafkaAssistant.ViewModels.Kafka
{
    /// <summary>
    /// One ACL binding as text: the resource pattern and the access control entry.
    /// </summary>
    public class AclModel
    {
        public string ResourceType { get; set; }
        public string ResourceName { get; set; }
        public string ResourcePatternType { get; set; }
        public string Principal { get; set; }
        public string Host { get; set; }
        public string AclOperation { get; set; }
        public string PermissionType { get; set; }
    }
}
