// Stand-in for the NuGet package RestSharp.Authenticators.Digest, which is not served here.
// Only what MilaVan calls: the (username, password) constructor, used as RestClient.Authenticator.
// The request carries the credentials, and .NET's HTTP handler answers the terminal's Digest challenge.
using System.Net;

namespace RestSharp.Authenticators.Digest
{
    public class DigestAuthenticator : IAuthenticator
    {
        private readonly string _username;
        private readonly string _password;

        public DigestAuthenticator(string username, string password)
        {
            _username = username;
            _password = password;
        }

        public void Authenticate(IRestClient client, IRestRequest request)
        {
            request.Credentials = new NetworkCredential(_username, _password);
        }
    }
}
