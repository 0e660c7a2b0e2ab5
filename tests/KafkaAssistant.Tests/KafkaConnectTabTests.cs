using System.Linq;
using System.Threading.Tasks;
using KafkaAssistant.ViewModels;
using KafkaConnectApi.Tests;
using Xunit;

namespace KafkaAssistant.Tests
{
    public class KafkaConnectTabTests
    {
        [Fact]
        public async Task ConnectingListsConnectorsAndSelectingOneLoadsItsTopicsAndConfig()
        {
            using (var client = ConnectServer.Client())
                client.CreateConnector("{\"name\":\"tab-sink\",\"config\":{\"connector.class\":\"local.connect.LineSinkConnector\"," +
                                       "\"file\":\"/tmp/out\",\"topics\":\"a, b\"}}");
            var tab = new KafkaConnectViewModel(new ServerModel { Host = ConnectServer.Url, IsKafkaConnect = true });
            await tab.LoadAsync();
            var connector = tab.KafkaConnectorViewModelsCache.Single(c => c.Name == "tab-sink");
            Assert.Equal("RUNNING", connector.State);
            await connector.UpdateTopicsAsync();
            await connector.UpdateConfigsAsync();
            Assert.Equal(new[] { "a", "b" }, connector.Topics);
            Assert.Contains(connector.Configs, c => c.Key == "file" && c.Value == "/tmp/out");
            tab.Close();
        }
    }
}
