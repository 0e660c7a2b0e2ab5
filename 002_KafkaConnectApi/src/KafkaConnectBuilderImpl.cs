/*
 * Collects client settings into one Config, checking the URL and certificate path as they arrive,
 * and hands that Config to the client on Build. Setters may run in any order; calling one again
 * overwrites its earlier value.
 */
using System;
using KafkaConnectApi.Auth;

namespace KafkaConnectApi
{
    public class KafkaConnectBuilderImpl : IKafkaConnectBuilder
    {
        private readonly Config _conf;

        public KafkaConnectBuilderImpl()
        {
            _conf = new Config();
        }

        /// <summary>
        /// No check runs here, so a builder whose URL was never set passes an empty URL to the
        /// client.
        /// </summary>
        public KafkaConnect Build()
        {
            return new KafkaConnectImpl(_conf);
        }

        public IKafkaConnectBuilder ServiceHttpUrl(string serviceHttpUrl)
        {
            Preconditions.CheckArgument(!string.IsNullOrWhiteSpace(serviceHttpUrl),
                "Service URL needs to be specified");
            _conf.HttpServiceUrl = serviceHttpUrl.TrimEnd('/');
            return this;
        }

        public IKafkaConnectBuilder ClientCertificate(string clientPfxPath, string clientPfxPassword = "")
        {
            Preconditions.CheckArgument(!string.IsNullOrWhiteSpace(clientPfxPath),
                "Client Pfx Path needs to be specified");
            _conf.ClientPfxPath = clientPfxPath;
            _conf.ClientPfxPassword = clientPfxPassword;
            return this;
        }

        public IKafkaConnectBuilder Authentication(IAuthentication authentication)
        {
            _conf.Authentication = authentication;
            return this;
        }
    }
}
