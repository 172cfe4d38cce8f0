/*
 * Links one visitor PIN to the PINs of the people visited; the removal request reuses both fields.
 */
namespace PeldeTor.Presentation.Messages.Requests.Visitantes
{
    public class AssociarVisitadosRequest
    {
        public string PINVisitante { get; set; }
        public List<string> PINsVisitados { get; set; }
    }
    public class DesassociarVisitadosRequest : AssociarVisitadosRequest
    {

    }
}
