/*
 * Walks one connector named lines through its life on a Kafka Connect service. It lists plugins,
 * validates a partial config, creates the connector, reads its config, task config and topics,
 * then pauses, resumes, restarts and deletes it, and finally reads it again to show the failure.
 * The URL is the first argument, or the local default when there is none.
 */
using System;
using System.Linq;
using KafkaConnectApi;

// Runs every KafkaConnectApi job against the Kafka Connect service at the given URL.
var url = args.Length > 0 ? args[0] : "http://127.0.0.1:8083";
using var connect = KafkaConnect.Builder().ServiceHttpUrl(url).Build();

Console.WriteLine("Plugins: " + string.Join(", ", connect.ConnectorPlugins().Select(p => $"{p.Class} ({p.Type})")));
var check = connect.ConnectorPluginsValidate("LineSourceConnector",
    "{\"name\":\"lines\",\"connector.class\":\"local.connect.LineSourceConnector\"}");
// check! assumes validation returned a result; if it were null, the Configs access would throw.
Console.WriteLine($"Validate without file and topic: {check?.ErrorCount} errors: " + string.Join(" ",
    check!.Configs.SelectMany(c => c.Value.Errors)));

connect.CreateConnector("{\"name\":\"lines\",\"config\":{\"connector.class\":\"local.connect.LineSourceConnector\"," +
                        "\"tasks.max\":\"2\",\"file\":\"/tmp/lines.txt\",\"topic\":\"lines\"}}");
Console.WriteLine("Created connector lines");
foreach (var c in connect.Connectors())
    Console.WriteLine($"Connector {c.Name}: {c.Status.Connector.State}, {c.Status.Tasks.Count} tasks, class {c.Info.Config.ConnectorClass}");
Console.WriteLine("Config: " + string.Join(", ", connect.GetConnectorConfig("lines").Select(p => $"{p.Key}={p.Value}")));
// Task index 1 relies on tasks.max being 2 in the create call above.
Console.WriteLine("Task 1 config: " + string.Join(", ", connect.GetTaskConfig("lines", 1).Select(p => $"{p.Key}={p.Value}")));
Console.WriteLine("Topics: " + string.Join(", ", connect.Topics("lines")));

connect.PauseConnector("lines");
// Single throws unless exactly one connector is listed, so these checks rely on lines being the
// only connector.
Console.WriteLine("Paused: " + connect.Connectors().Single().Status.Connector.State);
connect.ResumeConnector("lines");
Console.WriteLine("Resumed: " + connect.Connectors().Single().Status.Connector.State);
connect.RestartConnector("lines");
connect.RestartTask("lines", 0);
Console.WriteLine("Restarted connector and task 0: " + connect.Connectors().Single().Status.Tasks[0].State);
connect.DeleteConnector("lines");
Console.WriteLine("Deleted; connectors left: " + connect.Connectors().Count);
try
{
    connect.GetConnectorConfig("lines");
}
catch (KafkaConnectException e)
{
    Console.WriteLine("Reading the deleted connector: " + e.Message);
}
