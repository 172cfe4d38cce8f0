/*
 * Sends one JSON HTTP request to the configured API address plus an endpoint, tags it with this
 * machine's name, and returns the RestSharp response without checking its status.
 */
using RestSharp;

namespace PeldeTor.Servidor
{
    internal static class API
    {
        internal async static Task<IRestResponse> Call(string endpoint, Method method, CancellationToken cancellationToken, string? body = null)
        {
            // Worker._apiEndereco is set in Program.Main before the host runs, and endpoint is
            // appended by plain string concatenation.
            RestClient client = new RestClient(Worker._apiEndereco + endpoint);
            client.RemoteCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => true;

            RestRequest request = new RestRequest(method);
            request.Timeout = -1;
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("X-Real-Host", Environment.MachineName);

            if (body != null)
                request.AddParameter("application/json", body, ParameterType.RequestBody);

            IRestResponse response = await client.ExecuteAsync(request, cancellationToken);

            return response;
        }
    }
}
