// Stand-in for a remote JVM's JMX over RMI (javax.management, javax.management.remote): JMX cannot
// be spoken here, so MBean servers live in memory, each registered at a host and port through
// JmxStandIn.LocalMBeanServer, and connect finds them there.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JmxStandIn;

namespace javax.management
{
    public class JMException(string message) : Exception(message);

    public class MalformedObjectNameException(string message) : JMException(message);

    public class InstanceNotFoundException(string message) : JMException(message);

    public class AttributeNotFoundException(string message) : JMException(message);

    public interface QueryExp
    {
    }

    public interface MBeanServerConnection
    {
        object getAttribute(ObjectName name, string attribute);

        java.util.Set queryNames(ObjectName name, QueryExp query);
    }

    /// <summary>domain:key=value,... ; a value of * (or a trailing ,*) makes the name a pattern.</summary>
    public class ObjectName : java.lang.Object
    {
        private readonly string domain;
        private readonly SortedDictionary<string, string> properties = new(StringComparer.Ordinal);
        private readonly bool propertyListPattern;

        public ObjectName(string name)
        {
            // A null name gives MalformedObjectNameException here, where Java's ObjectName throws
            // NullPointerException; the key properties are cut at every comma, with no support for
            // quoted values as Java has.
            var colon = name?.IndexOf(':') ?? -1;
            if (colon < 0) throw new MalformedObjectNameException("Domain part must be specified: " + name);
            domain = name.Substring(0, colon);
            foreach (var property in name.Substring(colon + 1).Split(','))
            {
                if (property == "*")
                {
                    propertyListPattern = true;
                    continue;
                }
                var eq = property.IndexOf('=');
                if (eq <= 0 || !properties.TryAdd(property.Substring(0, eq), property.Substring(eq + 1)))
                    throw new MalformedObjectNameException("Invalid key property: " + property);
            }
            if (properties.Count == 0 && !propertyListPattern)
                throw new MalformedObjectNameException("Key properties cannot be empty: " + name);
        }

        public string getKeyProperty(string property) => properties.TryGetValue(property, out var value) ? value : null;

        private bool isPattern() => propertyListPattern || domain.Contains('*') || domain.Contains('?') ||
                                    properties.Values.Any(v => v.Contains('*') || v.Contains('?'));

        /// <summary>Whether this name, as a pattern, matches the given name.</summary>
        internal bool apply(ObjectName name)
        {
            if (name == null || name.isPattern() || !Glob(domain, name.domain)) return false;
            if (!propertyListPattern && properties.Count != name.properties.Count) return false;
            return properties.All(p => name.properties.TryGetValue(p.Key, out var v) && Glob(p.Value, v));
        }

        private static bool Glob(string pattern, string text) =>
            Regex.IsMatch(text, "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$");

        private string getCanonicalName() =>
            domain + ":" + string.Join(",", properties.Select(p => p.Key + "=" + p.Value)) + (propertyListPattern ? ",*" : "");

        public override string toString() => getCanonicalName();

        public override bool equals(object obj) => obj is ObjectName other && other.getCanonicalName() == getCanonicalName();

        public override int hashCode() => getCanonicalName().GetHashCode();
    }
}

namespace javax.management.remote
{
    public class JMXServiceURL : java.lang.Object
    {
        private readonly string url;

        public JMXServiceURL(string serviceUrl)
        {
            // Any string is taken, null included, unlike Java's JMXServiceURL, which parses it and
            // throws MalformedURLException on a bad URL.
            url = serviceUrl;
        }

        public override string toString() => url;
    }

    public interface JMXConnector : java.io.Closeable
    {
        MBeanServerConnection getMBeanServerConnection();
    }

    public static class JMXConnectorFactory
    {
        /// <summary>
        /// Finds the MBean server registered at the URL's host and port; none there fails as a
        /// refused connection does, and a server with a password refuses other credentials.
        /// </summary>
        public static JMXConnector connect(JMXServiceURL serviceUrl, java.util.Map environment)
        {
            var match = Regex.Match(serviceUrl.toString(), @"rmi://([^:/]+):(\d+)/jmxrmi$");
            var server = match.Success ? LocalMBeanServer.Find(match.Groups[1].Value, int.Parse(match.Groups[2].Value)) : null;
            if (server == null)
                throw new System.IO.IOException("Failed to retrieve RMIServer stub: java.rmi.ConnectException: Connection refused to host: " + serviceUrl);
            var credentials = environment?.get("jmx.remote.credentials") as string[];
            if (server.Username != null && (credentials == null || credentials.Length != 2 ||
                                            credentials[0] != server.Username || credentials[1] != server.Password))
                throw new System.Security.SecurityException("Authentication failed! Invalid username or password");
            return new Connector(server);
        }

        private sealed class Connector(LocalMBeanServer server) : java.lang.Object, JMXConnector
        {
            private bool closed;

            public MBeanServerConnection getMBeanServerConnection() =>
                closed ? throw new System.IO.IOException("Connection closed") : server;

            public void close() => closed = true;

            public void Dispose() => close();
        }
    }
}

namespace JmxStandIn
{
    using javax.management;

    /// <summary>The stand-in's own surface: an in-memory MBean server registered at a host and port.</summary>
    public sealed class LocalMBeanServer : MBeanServerConnection
    {
        private static readonly Dictionary<string, LocalMBeanServer> Servers = new();
        private readonly Dictionary<ObjectName, Dictionary<string, object>> beans = new();

        internal string Username { get; }
        internal string Password { get; }

        private LocalMBeanServer(string username, string password)
        {
            Username = username;
            Password = password;
        }

        /// <summary>Registers an empty server at host:port; with a username, connect needs these credentials.</summary>
        public static LocalMBeanServer Start(string host, int port, string username = null, string password = null)
        {
            lock (Servers) return Servers[host + ":" + port] = new LocalMBeanServer(username, password);
        }

        internal static LocalMBeanServer Find(string host, int port)
        {
            lock (Servers) return Servers.TryGetValue(host + ":" + port, out var server) ? server : null;
        }

        /// <summary>Registers (or replaces) an MBean with its attribute values.</summary>
        public LocalMBeanServer Register(string name, IDictionary<string, object> attributes)
        {
            lock (beans) beans[new ObjectName(name)] = new Dictionary<string, object>(attributes);
            return this;
        }

        public object getAttribute(ObjectName name, string attribute)
        {
            lock (beans)
            {
                if (!beans.TryGetValue(name, out var attributes))
                    throw new InstanceNotFoundException(name.toString());
                return attributes.TryGetValue(attribute, out var value)
                    ? value
                    : throw new AttributeNotFoundException("No such attribute: " + attribute);
            }
        }

        /// <summary>
        /// The query argument is ignored here, where JMX also filters the matching names by it.
        /// </summary>
        public java.util.Set queryNames(ObjectName name, QueryExp query)
        {
            var names = new java.util.HashSet();
            lock (beans)
                foreach (var bean in beans.Keys.Where(b => name == null || b.equals(name) || name.apply(b)))
                    names.add(bean);
            return names;
        }
    }
}
