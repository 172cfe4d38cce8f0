/*
 * Removal counterpart of AssociarAreaRequest, carrying the same facial and area ids.
 */
namespace PeldeTor.Presentation.Messages.Requests.EquipamentosFaciais
{
    public class DesassociarAreaRequest : AssociarAreaRequest
    {
    }
}
