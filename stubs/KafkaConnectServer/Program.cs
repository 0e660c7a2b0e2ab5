// Replacement for a Kafka Connect worker's REST service, for the examples and tests: it serves,
// on the address given with --urls, the endpoints KafkaConnectApi calls, keeping connectors in
// memory. Its two plugins are its own; no connector moves any data.
using System.Text.Json;
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();
var connectors = new Dictionary<string, Connector>();
var plugins = new[]
{
    new Plugin("local.connect.LineSourceConnector", "source", "topic"),
    new Plugin("local.connect.LineSinkConnector", "sink", "topics")
};

IResult NotFound(string message) => Results.Json(new { error_code = 404, message }, statusCode: 404);
IResult Error(int code, string message) => Results.Json(new { error_code = code, message }, statusCode: code);
Plugin? FindPlugin(string? name) => plugins.FirstOrDefault(p => name != null && (p.Class == name || p.Class.EndsWith("." + name)));
JsonArray TaskIds(Connector c) => new(Enumerable.Range(0, c.Tasks.Length)
    .Select(t => (JsonNode)new JsonObject { ["connector"] = c.Name, ["task"] = t }).ToArray());
JsonObject Info(Connector c) => new()
{
    ["name"] = c.Name, ["config"] = JsonNode.Parse(JsonSerializer.Serialize(c.Config)),
    ["tasks"] = TaskIds(c), ["type"] = c.Plugin.Type
};
// worker_id is the host the request came to, not a worker's advertised address as in Kafka
// Connect, and there is one task per tasks.max, where a real connector may start fewer.
JsonObject Status(Connector c, string worker) => new()
{
    ["name"] = c.Name,
    ["connector"] = new JsonObject { ["state"] = c.State, ["worker_id"] = worker },
    ["tasks"] = new JsonArray(c.Tasks.Select((s, i) =>
        (JsonNode)new JsonObject { ["id"] = i, ["state"] = s, ["worker_id"] = worker }).ToArray()),
    ["type"] = c.Plugin.Type
};

app.MapPost("/connectors", (JsonObject body) =>
{
    var name = body["name"]?.GetValue<string>();
    var config = body["config"] as JsonObject;
    if (string.IsNullOrEmpty(name) || config == null) return Error(400, "name and config are required");
    var values = config.ToDictionary(p => p.Key, p => p.Value?.ToString() ?? "");
    values["name"] = name;
    var plugin = FindPlugin(values.GetValueOrDefault("connector.class"));
    if (plugin == null) return Error(400, $"Failed to find any class that implements Connector: {values.GetValueOrDefault("connector.class")}");
    var errors = plugin.Validate(values);
    if (errors.Count > 0) return Error(400, string.Join("; ", errors.SelectMany(e => e.Value)));
    lock (connectors)
    {
        if (connectors.ContainsKey(name)) return Error(409, $"Connector {name} already exists");
        var c = new Connector(name, plugin, values, int.Parse(values.GetValueOrDefault("tasks.max", "1")));
        connectors[name] = c;
        return Results.Json(Info(c), statusCode: 201);
    }
});

// Always answered as asked with ?expand=status&expand=info.
app.MapGet("/connectors", (HttpContext ctx) =>
{
    lock (connectors)
    {
        var all = new JsonObject();
        foreach (var c in connectors.Values)
            all[c.Name] = new JsonObject { ["status"] = Status(c, ctx.Request.Host.Value!), ["info"] = Info(c) };
        return Results.Json(all);
    }
});

IResult WithConnector(string name, Func<Connector, IResult> action)
{
    lock (connectors)
        return connectors.TryGetValue(name, out var c) ? action(c) : NotFound($"Connector {name} not found");
}

app.MapGet("/connectors/{c}", (string c) => WithConnector(c, con => Results.Json(Info(con))));
app.MapDelete("/connectors/{c}", (string c) => WithConnector(c, con =>
{
    connectors.Remove(c);
    return Results.NoContent();
}));
app.MapPost("/connectors/{c}/restart", (string c) => WithConnector(c, con =>
{
    if (con.State != "PAUSED") con.State = "RUNNING";
    return Results.NoContent();
}));
app.MapPut("/connectors/{c}/pause", (string c) => WithConnector(c, con =>
{
    con.SetState("PAUSED");
    return Results.Accepted();
}));
app.MapPut("/connectors/{c}/resume", (string c) => WithConnector(c, con =>
{
    con.SetState("RUNNING");
    return Results.Accepted();
}));
// Each task reports the connector's whole config, where Kafka Connect gives each task its own
// generated config.
app.MapGet("/connectors/{c}/tasks", (string c) => WithConnector(c, con => Results.Json(
    Enumerable.Range(0, con.Tasks.Length).Select(t => new
    {
        id = new { connector = con.Name, task = t }, config = con.Config
    }))));
app.MapPost("/connectors/{c}/tasks/{t:int}/restart", (string c, int t) => WithConnector(c, con =>
{
    if (t < 0 || t >= con.Tasks.Length) return NotFound($"Task {c}-{t} not found");
    if (con.Tasks[t] != "PAUSED") con.Tasks[t] = "RUNNING";
    return Results.NoContent();
}));
app.MapGet("/connectors/{c}/topics", (string c) => WithConnector(c, con =>
{
    // Topics are read from the connector's config, where Kafka Connect reports the topics the
    // connector has actually used.
    var topics = con.Config.GetValueOrDefault(con.Plugin.TopicKey, "")
        .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    return Results.Json(new Dictionary<string, object> { [c] = new { topics } });
}));

// Only the two built-in plugins are listed, each with the fixed version 1.0.
app.MapGet("/connector-plugins", () => Results.Json(plugins.Select(p => new
{
    @class = p.Class, type = p.Type, version = "1.0"
})));

app.MapPut("/connector-plugins/{name}/config/validate", (string name, Dictionary<string, JsonElement> body) =>
{
    var plugin = FindPlugin(name);
    if (plugin == null) return NotFound($"Plugin {name} not found");
    var values = body.ToDictionary(p => p.Key, p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()! : p.Value.ToString());
    var errors = plugin.Validate(values);
    // importance, group, width and the other definition fields are fixed values here rather than
    // each setting's own.
    var configs = plugin.Definitions.Select((d, i) => new
    {
        definition = new
        {
            name = d.Name, type = d.Type, required = d.Required, default_value = d.Default,
            importance = "HIGH", documentation = d.Documentation, group = "Common", width = "MEDIUM",
            display_name = d.Name, dependents = Array.Empty<object>(), order = i + 1
        },
        value = new
        {
            name = d.Name, value = values.GetValueOrDefault(d.Name, d.Default),
            recommended_values = Array.Empty<object>(), errors = errors.GetValueOrDefault(d.Name, new List<string>()),
            visible = true
        }
    });
    return Results.Json(new
    {
        name = plugin.Class, error_count = errors.Count, groups = new[] { "Common" }, configs
    });
});

app.Run();

record Definition(string Name, string Type, bool Required, string? Default, string Documentation);

class Plugin(string @class, string type, string topicKey)
{
    public string Class { get; } = @class;
    public string Type { get; } = type;
    public string TopicKey { get; } = topicKey;

    public Definition[] Definitions { get; } =
    {
        new("name", "STRING", true, null, "Unique name of the connector."),
        new("connector.class", "STRING", true, null, "Class of the connector."),
        new("tasks.max", "INT", false, "1", "Largest number of tasks to run."),
        new("file", "STRING", true, null, type == "source" ? "File to read lines from." : "File to write lines to."),
        new(topicKey, topicKey == "topics" ? "LIST" : "STRING", true, null, "Topics the lines go to or come from.")
    };

    /// <summary>Errors per setting name: required settings that are missing, numbers that do not parse.</summary>
    public Dictionary<string, List<string>> Validate(IDictionary<string, string> values)
    {
        var errors = new Dictionary<string, List<string>>();
        foreach (var d in Definitions)
        {
            var given = values.TryGetValue(d.Name, out var value) && !string.IsNullOrEmpty(value);
            if (d.Required && !given)
                errors[d.Name] = new List<string> { $"Missing required configuration \"{d.Name}\" which has no default value." };
            else if (given && d.Type == "INT" && !int.TryParse(value, out _))
                errors[d.Name] = new List<string> { $"Invalid value {value} for configuration {d.Name}: Not a number of type INT" };
        }
        return errors;
    }
}

class Connector(string name, Plugin plugin, Dictionary<string, string> config, int tasks)
{
    public string Name { get; } = name;
    public Plugin Plugin { get; } = plugin;
    public Dictionary<string, string> Config { get; } = config;
    public string State { get; set; } = "RUNNING";
    public string[] Tasks { get; } = Enumerable.Repeat("RUNNING", tasks).ToArray();

    public void SetState(string state)
    {
        State = state;
        Array.Fill(Tasks, state);
    }
}
