/*
 * URL, IP and Port are formatted into the notification host XML; nulls become empty text.
 */
namespace IntegrationHikvision.Aggregates.Requests.ListeningMode
{
    public class EnableListeningMode : IEnableListening_Mode
    {
        public string? URL { get; set; }
        public string? IP { get; set; }
        public string? Port { get; set; }

    }
}
