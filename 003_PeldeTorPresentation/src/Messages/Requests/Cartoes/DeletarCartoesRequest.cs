/*
 * Holds a list of card IDs, which stays null if the request never sets it.
 */
namespace PeldeTor.Presentation.Messages.Requests.Cartoes
{
    public class DeletarCartoesRequest
    {
        public List<int> IDs { get; set; }
    }
}
