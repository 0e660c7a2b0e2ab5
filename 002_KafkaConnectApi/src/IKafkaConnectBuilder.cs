/*
 * Fluent setup for a client: each setter returns the builder so calls chain, and Build creates the
 * client from what was set.
 */
using KafkaConnectApi.Auth;

namespace KafkaConnectApi
{
    public interface IKafkaConnectBuilder
    {
        KafkaConnect Build();
        IKafkaConnectBuilder ServiceHttpUrl(string serviceHttpUrl);
        IKafkaConnectBuilder ClientCertificate(string clientPfxPath, string clientPfxPassword = "");
        IKafkaConnectBuilder Authentication(IAuthentication authentication);
    }
}
