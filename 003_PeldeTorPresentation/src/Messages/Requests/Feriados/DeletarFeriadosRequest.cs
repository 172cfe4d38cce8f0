/*
 * Ids of the holidays to delete in one request.
 */
namespace PeldeTor.Presentation.Messages.Requests.Feriados
{
    public class DeletarFeriadosRequest
    {
        public List<int> IDs { get; set; }
    }
}
