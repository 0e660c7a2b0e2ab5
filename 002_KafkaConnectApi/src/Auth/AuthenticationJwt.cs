/*
 * Holds a token that the client sends as a bearer JWT on its requests.
 */
namespace KafkaConnectApi.Auth
{
    public class AuthenticationJwt : IAuthentication
    {
        public string Token { get; }

        public AuthenticationJwt(string token)
        {
            Token = token;
        }

        public void Dispose()
        {
        }
    }
}
