/*
 * Common result shape for many IIntegration calls, and the base of the face record and face search
 * response contracts: request address, status codes and text, error code and message, tryTimes and
 * Identificador.
 */
using Newtonsoft.Json;
using System.Net.Http;


namespace IntegrationHV.Aggregates.Common
{
    public interface IResponseStatus
    {
        public string requestURL { get; set; }
        public int statusCode { get; set; }
        public string statusString { get; set; }
        public string subStatusCode { get; set; }
        public int errorCode { get; set; }
        public string errorMsg { get; set; }
        public int tryTimes { get; set; }
        public string Identificador { get; set; }
    }
}
