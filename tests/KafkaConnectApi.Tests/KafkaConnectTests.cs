using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace KafkaConnectApi.Tests
{
    public class KafkaConnectTests
    {
        private static KafkaConnect CreateSource(string name, int tasks = 1)
        {
            var connect = ConnectServer.Client();
            connect.CreateConnector(JsonSerializer.Serialize(new
            {
                name,
                config = new Dictionary<string, string>
                {
                    ["connector.class"] = "local.connect.LineSourceConnector", ["tasks.max"] = tasks.ToString(),
                    ["file"] = "/tmp/in.txt", ["topic"] = name + "-topic"
                }
            }));
            return connect;
        }

        private static string State(KafkaConnect connect, string name) =>
            connect.Connectors().Single(c => c.Name == name).Status.Connector.State;

        [Fact]
        public void CreateThenListShowsStatusAndInfo()
        {
            using var connect = CreateSource("listed", 3);
            var connector = connect.Connectors().Single(c => c.Name == "listed");
            Assert.Equal("RUNNING", connector.Status.Connector.State);
            Assert.Equal(3, connector.Status.Tasks.Count);
            Assert.Equal("local.connect.LineSourceConnector", connector.Info.Config.ConnectorClass);
        }

        [Fact]
        public void PauseResumeAndRestartChangeState()
        {
            using var connect = CreateSource("paused");
            connect.PauseConnector("paused");
            Assert.Equal("PAUSED", State(connect, "paused"));
            connect.ResumeConnector("paused");
            connect.RestartConnector("paused");
            connect.RestartTask("paused", 0);
            Assert.Equal("RUNNING", State(connect, "paused"));
        }

        [Fact]
        public void DeleteRemovesConnectorAndLaterCallsFailWithStatus()
        {
            using var connect = CreateSource("deleted");
            connect.DeleteConnector("deleted");
            Assert.DoesNotContain(connect.Connectors(), c => c.Name == "deleted");
            var e = Assert.Throws<KafkaConnectException>(() => connect.GetConnectorConfig("deleted"));
            Assert.StartsWith("StatusCode:404", e.Message);
            Assert.Throws<KafkaConnectException>(() => connect.RestartConnector("deleted"));
        }

        [Fact]
        public void ConfigTaskConfigAndTopicsComeFromTheConnector()
        {
            using var connect = CreateSource("configured", 2);
            Assert.Equal("/tmp/in.txt", connect.GetConnectorConfig("configured")["file"].ToString());
            Assert.Equal("2", connect.GetTaskConfig("configured", 1)["tasks.max"].ToString());
            Assert.Empty(connect.GetTaskConfig("configured", 5));
            Assert.Equal(new[] { "configured-topic" }, connect.Topics("configured"));
            Assert.Throws<KafkaConnectException>(() => connect.RestartTask("configured", 7));
        }

        [Fact]
        public void CreatingTwiceOrWithUnknownClassFails()
        {
            using var connect = CreateSource("twice");
            var e = Assert.Throws<KafkaConnectException>(() => CreateSource("twice"));
            Assert.StartsWith("StatusCode:409", e.Message);
            e = Assert.Throws<KafkaConnectException>(() =>
                connect.CreateConnector("{\"name\":\"x\",\"config\":{\"connector.class\":\"no.Such\"}}"));
            Assert.StartsWith("StatusCode:400", e.Message);
        }

        [Fact]
        public void PluginsAreListedAndValidationReportsMissingRequiredSettings()
        {
            using var connect = ConnectServer.Client();
            Assert.Contains(connect.ConnectorPlugins(), p => p.Class == "local.connect.LineSinkConnector" && p.Type == "sink");
            var result = connect.ConnectorPluginsValidate("LineSinkConnector",
                "{\"name\":\"s\",\"connector.class\":\"local.connect.LineSinkConnector\",\"file\":\"/tmp/out\"}")!;
            Assert.Equal(1, result.ErrorCount);
            Assert.NotEmpty(result.Configs.Single(c => c.Definition.Name == "topics").Value.Errors);
            Assert.Throws<KafkaConnectException>(() => connect.ConnectorPluginsValidate("Nothing", "{}"));
        }

        [Fact]
        public void BuilderChecksItsArguments()
        {
            Assert.Throws<ArgumentException>(() => KafkaConnect.Builder().ServiceHttpUrl(" "));
            Assert.Throws<ArgumentException>(() => KafkaConnect.Builder().ClientCertificate(""));
        }
    }
}
