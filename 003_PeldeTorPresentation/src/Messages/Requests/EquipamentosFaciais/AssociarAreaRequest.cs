/*
 * Pairs a facial device id with an area id so the two can be associated.
 */
namespace PeldeTor.Presentation.Messages.Requests.EquipamentosFaciais
{
    public class AssociarAreaRequest
    {
        public int Facial { get; set; }
        public int Area { get; set; }
    }
}
