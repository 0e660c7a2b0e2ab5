using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using KafkaAssistant.Dto;
using KafkaAssistant.Views;

namespace KafkaAssistant.Utils
{
    public static class Common
    {
        private static readonly HttpClient HttpClient = new() { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>
        /// The body of a GET request; a failed request or an unsuccessful status throws.
        /// </summary>
        public static string Get(string url)
        {
            using var response = HttpClient.GetAsync(url).Result;
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// A Kafka timestamp (milliseconds since the Unix epoch) as local time.
        /// </summary>
        public static DateTime GetDateTime(long unixTimestampMs)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(unixTimestampMs).LocalDateTime;
        }

        public static string List2String(List<string> list)
        {
            return list == null ? string.Empty : string.Join(",", list);
        }

        /// <summary>
        /// The user carried by an HS256 token signed with SettingDialog.JWT_SECRET_KEY, or null when
        /// the token is malformed, uses another algorithm or its signature does not check.
        /// </summary>
        public static User CheckJwtToken(string token)
        {
            try
            {
                var parts = token?.Split('.');
                if (parts == null || parts.Length != 3)
                {
                    return null;
                }

                using var header = JsonDocument.Parse(Base64UrlDecode(parts[0]));
                if (!header.RootElement.TryGetProperty("alg", out var alg) || alg.GetString() != "HS256")
                {
                    return null;
                }

                using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(SettingDialog.JWT_SECRET_KEY));
                var signature = hmac.ComputeHash(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]));
                if (!CryptographicOperations.FixedTimeEquals(signature, Base64UrlDecode(parts[2])))
                {
                    return null;
                }

                var user = JsonSerializer.Deserialize<User>(Base64UrlDecode(parts[1]));
                if (user != null)
                {
                    user.token = token;
                }
                return user;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static byte[] Base64UrlDecode(string text)
        {
            var base64 = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
        }
    }

    public static class Id
    {
        /// <summary>
        /// A stable identifier of this machine: a hash of its name, the same on every start.
        /// </summary>
        public static string GetIdentifier()
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }
    }

    public static class PathExtension
    {
        /// <summary>
        /// The "log" folder beside the program.
        /// </summary>
        public static string LogDirectory => System.IO.Path.Combine(AppContext.BaseDirectory, "log");
    }

    public static class OpenUrlExtension
    {
        /// <summary>
        /// Opens the address with the program the system associates with it, usually the browser.
        /// </summary>
        public static void OpenUrl(string url)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
