using System;

namespace KafkaConnectApi.Auth
{
    /// <summary>
    /// Credentials handed to the builder; KafkaConnectImpl maps each known kind to a REST
    /// authenticator.
    /// </summary>
    public interface IAuthentication : IDisposable
    {
    }
}
