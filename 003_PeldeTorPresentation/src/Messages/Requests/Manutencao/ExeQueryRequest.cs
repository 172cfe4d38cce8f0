/*
 * Carries a single Query string for the maintenance area.
 */
namespace PeldeTor.Presentation.Messages.Requests.Manutencao
{
    public class ExeQueryRequest
    {
        public string Query { get; set; }
    }
}
