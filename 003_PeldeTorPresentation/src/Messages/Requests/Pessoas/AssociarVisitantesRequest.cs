/*
 * Links visitors, given by their PINs, to the visited person's PIN.
 */
namespace PeldeTor.Presentation.Messages.Requests.Pessoas
{
    public class AssociarVisitantesRequest
    {
        public string PINVisitado { get; set; }
        public List<string> PINsVisitantes { get; set; }
    }
}
