/*
 * Contract for IIntegration.SetTime: time mode, local time and time zone, all strings.
 */
namespace IntegrationHV.Aggregates.Requests.CargaMassa
{
    public interface ISetTimeRequest
    {
        public string timeMode { get; set; }
        public string localTime { get; set; }
        public string timeZone { get; set; }
    }
}
