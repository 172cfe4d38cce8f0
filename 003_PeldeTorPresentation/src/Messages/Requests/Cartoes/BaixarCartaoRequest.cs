/*
 * Identifies one card by ID together with a boolean HabilitarPermanente option.
 */
namespace PeldeTor.Presentation.Messages.Requests.Cartoes
{
    public class BaixarCartaoRequest
    {
        public int ID { get; set; }
        public bool HabilitarPermanente { get; set; }
    }
}
