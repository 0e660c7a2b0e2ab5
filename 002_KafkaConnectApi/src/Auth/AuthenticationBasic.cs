/*
 * Holds a user id and password that the client turns into HTTP Basic credentials on its requests;
 * disposing releases nothing.
 */
namespace KafkaConnectApi.Auth
{
    public class AuthenticationBasic : IAuthentication
    {
        private static string _authMethodName = "basic";

        public string UserId { get; }
        public string Password { get; }

        public AuthenticationBasic(string userId, string password)
        {
            UserId = userId;
            Password = password;
        }

        public void Dispose()
        {
        }
    }
}
