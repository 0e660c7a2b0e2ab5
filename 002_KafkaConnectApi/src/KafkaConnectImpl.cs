/*
 * Talks to the Kafka Connect REST interface through one RestClient built in the constructor from a
 * Config and kept until Dispose. Each operation builds a request for a resource path, fills its
 * URL segments, asks for JSON, runs it synchronously, and turns any unsuccessful response into a
 * KafkaConnectException. Successful bodies are read either by RestSharp's typed Execute or by
 * walking a JsonDocument when the response is an object keyed by connector name rather than a
 * fixed shape. Operations are independent; none needs another to run first.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using KafkaConnectApi.Auth;
using KafkaConnectApi.Dtos;
using RestSharp;
using RestSharp.Authenticators;

namespace KafkaConnectApi
{
    public class KafkaConnectImpl : KafkaConnect
    {
        private const bool IsDebug = false;
        private const int DebugSleep = 1000;
        /// <summary>
        /// Created once per instance and shared by every operation; Dispose releases it.
        /// </summary>
        private readonly RestClient _restClient;

        /// <summary>
        /// Config here is KafkaConnectApi.Config, since names in the enclosing namespace take
        /// precedence over the Dtos import. Settings are read only here, so later changes to the
        /// Config do not reach this client.
        /// </summary>
        public KafkaConnectImpl(Config config)
        {
            // Requests time out after 5000 ms, and the server certificate is accepted only when no
            // SSL policy errors are reported.
            RestClientOptions options = new RestClientOptions(config.HttpServiceUrl)
            {
                MaxTimeout = 5000,
                RemoteCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) =>
                    sslPolicyErrors == SslPolicyErrors.None
            };

            // The client certificate is attached only when the URL begins with lowercase "https"
            // and a PFX path was given; StartsWith is case-sensitive.
            if (config.HttpServiceUrl.StartsWith("https") && !string.IsNullOrWhiteSpace(config.ClientPfxPath))
            {
                var clientPfx = config.ClientPfxPath;
                // A blank password becomes null so the PFX is opened without one.
                string? clientPwd = null;
                if (!string.IsNullOrWhiteSpace(config.ClientPfxPassword))
                {
                    clientPwd = config.ClientPfxPassword;
                }

                // Reads the PFX file now, so a missing file or wrong password throws from the
                // constructor.
                X509Certificate2 certificate = new X509Certificate2(clientPfx, clientPwd);
                X509CertificateCollection collection = new X509CertificateCollection { certificate };
                options.ClientCertificates = collection;
            }

            // Only the basic and JWT types map to an authenticator; any other IAuthentication
            // leaves requests without credentials.
            if (config.Authentication != null)
            {
                if (config.Authentication is AuthenticationBasic basic)
                {
                    // Adds an Authorization: Basic header built from the user id and password.
                    options.Authenticator = new HttpBasicAuthenticator(basic.UserId, basic.Password);
                }
                else if (config.Authentication is AuthenticationJwt jwt)
                {
                    // Sends the token in an Authorization: Bearer header.
                    options.Authenticator = new JwtAuthenticator(jwt.Token);
                }
            }

            _restClient = new RestClient(options);
        }

        /// <summary>
        /// Lists every connector with status and info in one request. The body is an object keyed
        /// by connector name, e.g. {"sink-a":{"status":{...},"info":{...}}}, so the method walks it
        /// rather than mapping a fixed type.
        /// </summary>
        public override List<KafkaConnector> Connectors()
        {
            Debug();
            List<KafkaConnector> rtnList = new List<KafkaConnector>();
            // Adding expand twice gives ?expand=status&expand=info, so each entry carries both
            // parts.
            var request = new RestRequest("/connectors", Method.Get)
                .AddQueryParameter("expand", "status", true)
                .AddQueryParameter("expand", "info", true);
            request.AddHeader("Accept", "application/json");
            var response = _restClient.Execute(request);
            if (response.IsSuccessful)
            {
                var json = response.Content;
                // A blank body or a non-object root yields an empty list rather than an error.
                if (!string.IsNullOrWhiteSpace(json))
                {
                    using JsonDocument doc = JsonDocument.Parse(json);
                    JsonElement element = doc.RootElement;
                    if (element.ValueKind == JsonValueKind.Object)
                    {
                        foreach (var item in element.EnumerateObject())
                        {
                            // The name comes from the property key, and the entry is added before
                            // its body is read, so a non-object value still appears with null
                            // Status and Info.
                            KafkaConnector obj = new KafkaConnector();
                            obj.Name = item.Name;
                            rtnList.Add(obj);
                            if (item.Value.ValueKind == JsonValueKind.Object)
                            {
                                // A missing status or info property leaves that member null.
                                if (item.Value.TryGetProperty("status", out var statusElement))
                                {
                                    obj.Status =
                                        JsonSerializer.Deserialize<Status>(statusElement);
                                }

                                if (item.Value.TryGetProperty("info", out var infoElement))
                                {
                                    obj.Info =
                                        JsonSerializer.Deserialize<Info>(infoElement);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The message joins StatusDescription and ErrorMessage with a comma; the HTTP code
                // becomes the exception's code.
                throw new KafkaConnectException($"{response.StatusDescription},{response.ErrorMessage}",
                    (int)response.StatusCode);
            }

            return rtnList;
        }

        /// <summary>
        /// POSTs a restart for one connector; any successful status counts and the body is ignored.
        /// </summary>
        public override void RestartConnector(string connector)
        {
            Debug();
            var request = new RestRequest("/connectors/{connector}/restart", Method.Post)
                .AddUrlSegment("connector", connector);
            request.AddHeader("Accept", "application/json");
            var response = _restClient.Execute(request);
            if (!response.IsSuccessful)
            {
                throw new KafkaConnectException($"{response.StatusDescription},{response.ErrorMessage}",
                    (int)response.StatusCode);
            }
        }

        /// <summary>
        /// Same shape as RestartConnector but a PUT to the pause path; any unsuccessful status
        /// throws.
        /// </summary>
        public override void PauseConnector(string connector)
        {
            Debug();
            var request = new RestRequest("/connectors/{connector}/pause", Method.Put)
                .AddUrlSegment("connector", connector);
            request.AddHeader("Accept", "application/json");
            var response = _restClient.Execute(request);
            if (!response.IsSuccessful)
            {
                throw new KafkaConnectException($"{response.StatusDescription},{response.ErrorMessage}",
                    (int)response.StatusCode);
            }
        }

        /// <summary>
        /// PUT to the resume path; any unsuccessful status throws.
        /// </summary>
        public override void ResumeConnector(string connector)
        {
            Debug();
            var request = new RestRequest("/connectors/{connector}/resume", Method.Put)
                .AddUrlSegment("connector", connector);
            request.AddHeader("Accept", "application/json");
            var response = _restClient.Execute(request);
            if (!response.IsSuccessful)
            {
                throw new KafkaConnectException($"{response.StatusDescription},{response.ErrorMessage}",
                    (int)response.StatusCode);
            }
        }

        /// <summary>
        /// DELETEs the connector by name; any unsuccessful status throws.
        /// </summary>
        public override void DeleteConnector(string connector)
        {
            Debug();
            var request = new RestRequest("/connectors/{connector}", Method.Delete)
                .AddUrlSegment("connector", connector);
            request.AddHeader("Accept", "application/json");
            var response = _restClient.Execute(request);
            if (!response.IsSuccessful)
            {
                throw new KafkaConnectException($"{response.StatusDescription},{response.ErrorMessage}",
                    (int)response.StatusCode);
            }
        }

        /// <summary>
        /// Maps the JSON array straight onto ConnectorPlugin; a successful response with no
        /// mappable data gives an empty list, never null.
        /// </summary>
        public override List<ConnectorPlugin> ConnectorPlugins()
        {
            Debug();
            var request = new RestRequest("/connector-plugins", Method.Get);
            request.AddHeader("Accept", "application/json");
            var response = _restClient.Execute<List<ConnectorPlugin>>(request);
            if (response.IsSuccessful)
            {
                return response.Data ?? new List<ConnectorPlugin>();
            }
            else
            {
                throw new KafkaConnectException($"{response.StatusDescription},{response.ErrorMessage}",
                    (int)response.StatusCode);
            }
        }

        /// <summary>
        /// PUTs the caller's config JSON to the plugin's validate path and returns the parsed
        /// result, which is null when the body cannot be mapped. On failure the message also
        /// carries the response body.
        /// </summary>
        public override ConnectorPluginValidateResult? ConnectorPluginsValidate(string shortConnectorName,
            string jsonConfig)
        {
            Debug();
            var request = new RestRequest("/connector-plugins/{shortConnectorName}/config/validate", Method.Put)
                .AddUrlSegment("shortConnectorName", shortConnectorName);
            // The string is sent as given with a JSON content type.
            request.AddBody(jsonConfig, ContentType.Json);
            request.AddHeader("Accept", "application/json");
            var response = _restClient.Execute<ConnectorPluginValidateResult>(request);
            if (response.IsSuccessful)
            {
                return response.Data;
            }
            else
            {
                throw new KafkaConnectException(
                    $"{response.StatusDescription},{response.ErrorMessage},{response.Content}",
                    (int)response.StatusCode);
            }
        }

        /// <summary>
        /// POSTs the caller's JSON to create a connector; any response data is discarded, and on
        /// failure the response body is included in the exception message.
        /// </summary>
        public override void CreateConnector(string json)
        {
            Debug();
            var request = new RestRequest("/connectors", Method.Post);
            request.AddBody(json, ContentType.Json);
            request.AddHeader("Accept", "application/json");
            var response = _restClient.Execute<ConnectorPluginValidateResult>(request);
            if (!response.IsSuccessful)
            {
                throw new KafkaConnectException(
                    $"{response.StatusDescription},{response.ErrorMessage},{response.Content}",
                    (int)response.StatusCode);
            }
        }

        /// <summary>
        /// Fetches every task of the connector and returns the config of the entry whose id matches
        /// both the connector name (ordinal, case-sensitive) and taskId. E.g. taskId 1 against
        /// tasks 0 and 1 returns the second entry's config; no match or no data gives an empty
        /// dictionary.
        /// </summary>
        public override Dictionary<string, object> GetTaskConfig(string connector, int taskId)
        {
            Debug();
            var request = new RestRequest("/connectors/{connector}/tasks", Method.Get)
                .AddUrlSegment("connector", connector);
            request.AddHeader("Accept", "application/json");
            var response = _restClient.Execute<List<TaskConfig>>(request);
            if (response.IsSuccessful)
            {
                var result = response.Data;
                if (result != null)
                {
                    foreach (var taskConfig in result)
                    {
                        if (connector.Equals(taskConfig.Id.Connector) && taskId == taskConfig.Id.Task)
                        {
                            return taskConfig.Config;
                        }
                    }
                }
            }
            else
            {
                throw new KafkaConnectException(
                    $"{response.StatusDescription},{response.ErrorMessage},{response.Content}",
                    (int)response.StatusCode);
            }

            return new Dictionary<string, object>();
        }

        /// <summary>
        /// Fills both segments, the id as text: connector "sink-a" with taskId 2 gives
        /// /connectors/sink-a/tasks/2/restart.
        /// </summary>
        public override void RestartTask(string connector, int taskId)
        {
            Debug();
            var request = new RestRequest("/connectors/{connector}/tasks/{taskId}/restart", Method.Post)
                .AddUrlSegment("connector", connector).AddUrlSegment("taskId", taskId);
            request.AddHeader("Accept", "application/json");
            var response = _restClient.Execute(request);
            if (!response.IsSuccessful)
            {
                throw new KafkaConnectException(
                    $"{response.StatusDescription},{response.ErrorMessage},{response.Content}",
                    (int)response.StatusCode);
            }
        }

        /// <summary>
        /// The body is an object keyed by connector name holding a topics array, e.g.
        /// {"sink-a":{"topics":["t1","t2"]}} gives ["t1","t2"]. Only the first entry with a topics
        /// property is read, without checking its key; a blank body, non-object root or no topics
        /// gives an empty list.
        /// </summary>
        public override List<string> Topics(string connector)
        {
            Debug();
            var request = new RestRequest("/connectors/{connector}/topics", Method.Get)
                .AddUrlSegment("connector", connector);
            request.AddHeader("Accept", "application/json");
            var response = _restClient.Execute(request);
            if (response.IsSuccessful)
            {
                var json = response.Content;
                if (!string.IsNullOrWhiteSpace(json))
                {
                    using JsonDocument doc = JsonDocument.Parse(json);
                    JsonElement element = doc.RootElement;
                    if (element.ValueKind == JsonValueKind.Object)
                    {
                        foreach (var item in element.EnumerateObject())
                        {
                            var obj = item.Value;
                            if (obj.ValueKind == JsonValueKind.Object && obj.TryGetProperty("topics", out var eleTopics))
                            {
                                return JsonSerializer.Deserialize<List<string>>(eleTopics) ?? new List<string>();
                            }
                        }
                    }
                }

                return new List<string>();
            }
            else
            {
                throw new KafkaConnectException(
                    $"{response.StatusDescription},{response.ErrorMessage},{response.Content}",
                    (int)response.StatusCode);
            }
        }

        /// <summary>
        /// Reads the connector's description and returns only its config object. Each value arrives
        /// as a JsonElement, so callers read strings with GetString. A blank body, non-object root,
        /// or missing or non-object config yields an empty dictionary.
        /// </summary>
        public override Dictionary<string, object> GetConnectorConfig(string connector)
        {
            Debug();
            var request = new RestRequest("/connectors/{connector}", Method.Get)
                .AddUrlSegment("connector", connector);
            request.AddHeader("Accept", "application/json");
            var response = _restClient.Execute(request);
            if (response.IsSuccessful)
            {
                var json = response.Content;
                if (!string.IsNullOrWhiteSpace(json))
                {
                    using JsonDocument doc = JsonDocument.Parse(json);
                    JsonElement element = doc.RootElement;
                    if (element.ValueKind == JsonValueKind.Object)
                    {
                        foreach (var item in element.EnumerateObject())
                        {
                            if (item.Name.Equals("config"))
                            {
                                var obj = item.Value;
                                if (obj.ValueKind == JsonValueKind.Object)
                                {
                                    return JsonSerializer.Deserialize<Dictionary<string, object>>(obj) ??
                                           new Dictionary<string, object>();
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                throw new KafkaConnectException(
                    $"{response.StatusDescription},{response.ErrorMessage},{response.Content}",
                    (int)response.StatusCode);
            }

            return new Dictionary<string, object>();
        }

        /// <summary>
        /// Releases the shared RestClient used by every operation.
        /// </summary>
        public override void Dispose()
        {
            _restClient.Dispose();
        }

        public static void Debug()
        {
        }
    }
}
