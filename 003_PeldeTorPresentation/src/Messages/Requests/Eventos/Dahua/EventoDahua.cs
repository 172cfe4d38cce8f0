/*
 * Event payload with a channel number, an events string and a file path, kept as received.
 */
namespace PeldeTor.Presentation.Messages.Requests.Eventos.Dahua
{
    public class EventoDahua
    {
        public int Channel { get; set; }
        public string Events { get; set; }
        public string FilePath { get; set; }
    }
}
