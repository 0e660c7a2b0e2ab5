using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace KafkaConnectApi.Tests
{
    /// <summary>Starts the Kafka Connect replacement once, on a free loopback port.</summary>
    public static class ConnectServer
    {
        private static readonly Lazy<string> Started = new(() =>
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            var entry = System.Reflection.Assembly.Load("KafkaConnectServer").EntryPoint!;
            new Thread(() => entry.Invoke(null, new object[] { new[] { "--urls", url } })) { IsBackground = true }.Start();
            for (var i = 0; i < 100; i++)
            {
                try
                {
                    using var client = new TcpClient("127.0.0.1", new Uri(url).Port);
                    return url;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("Kafka Connect replacement did not start");
        });

        public static string Url => Started.Value;

        public static KafkaConnect Client() => KafkaConnect.Builder().ServiceHttpUrl(Url).Build();
    }
}
