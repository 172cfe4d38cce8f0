/*
 * Time settings passed to IIntegration.SetTime; all three strings start null and have no defaults
 * or format checks.
 */
using IntegrationHV.Aggregates.Requests.CardInfo;
using Newtonsoft.Json;

namespace IntegrationHV.Aggregates.Requests.CargaMassa
{
    public class SetTimeRequest : ISetTimeRequest
    {
        public string timeMode { get; set; }
        public string localTime { get; set; }
        public string timeZone { get; set; }
    }
}
