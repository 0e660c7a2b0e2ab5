/*
 * Declares the connector management operations a client offers and the static entry point that
 * returns a builder; KafkaConnectImpl supplies the REST implementation. Callers chain builder
 * setters, call Build, run operations, then dispose the client.
 */
using System;
using System.Collections.Generic;
using KafkaConnectApi.Dtos;

namespace KafkaConnectApi
{
    public abstract class KafkaConnect : IDisposable
    {
        public abstract List<KafkaConnector> Connectors();
        public abstract void RestartConnector(string connector);
        public abstract void PauseConnector(string connector);
        public abstract void ResumeConnector(string connector);
        public abstract void DeleteConnector(string connector);
        public abstract List<ConnectorPlugin> ConnectorPlugins();
        public abstract ConnectorPluginValidateResult? ConnectorPluginsValidate(string shortConnectorName, string jsonConfig);
        public abstract void CreateConnector(string json);
        public abstract Dictionary<string, object> GetTaskConfig(string connector, int taskId);
        public abstract void RestartTask(string connector, int taskId);
        public abstract List<string> Topics(string connector);
        public abstract Dictionary<string, object> GetConnectorConfig(string connector);

        /// <summary>
        /// Each call returns a new builder with its own fresh settings, so two builders never share
        /// state.
        /// </summary>
        public static IKafkaConnectBuilder Builder()
        {
            return new KafkaConnectBuilderImpl();
        }

        /// <summary>
        /// Empty here; overrides release their own resources.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
