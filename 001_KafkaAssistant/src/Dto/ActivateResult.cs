namespace KafkaAssistant.Dto
{
    /// <summary>
    /// Answer of the activation server: code 0 is success, activate tells activation from release,
    /// and token is the signed activation token.
    /// </summary>
    public class ActivateResult
    {
        public int code { get; set; }

        public bool activate { get; set; }

        public string token { get; set; }
    }
}
