using System.Text.Json;
using KafkaAssistant.Properties;

namespace KafkaAssistant.Dto
{
    /// <summary>
    /// The activated user carried by an activation token; token is the token itself, kept so the
    /// stored user can be checked again.
    /// </summary>
    public class User
    {
        public string email { get; set; }

        public string token { get; set; }

        /// <summary>
        /// The stored user, or null when none is stored or the stored text does not parse.
        /// </summary>
        public static User GetUser()
        {
            var json = Settings.Default.User;
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            try
            {
                return JsonSerializer.Deserialize<User>(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
