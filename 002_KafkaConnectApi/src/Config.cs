/*
 * Carries the settings the builder collects and the client constructor reads once: the base URL,
 * an optional PFX client certificate, and authentication.
 */
using KafkaConnectApi.Auth;

namespace KafkaConnectApi
{
    public class Config
    {
        public string HttpServiceUrl { get; set; } = string.Empty;
        public string ClientPfxPath { get; set; } = string.Empty;
        public string ClientPfxPassword { get; set; } = string.Empty;
        public IAuthentication? Authentication { get; set; }
    }
}
