/*
 * Listening-mode host settings; URL, IP and Port are all strings.
 */
namespace IntegrationHikvision.Aggregates.Requests.ListeningMode
{
    public interface IEnableListening_Mode
    {
        public string URL { get; set; }
        public string IP { get; set; }
        public string Port { get; set; }
    }
}
