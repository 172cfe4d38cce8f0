/*
 * Facial device update payload with the same shape as the create payload.
 */
namespace PeldeTor.Presentation.Messages.Requests.EquipamentosFaciais
{
    public class AtualizarEquipamentoFacialRequest : CriarEquipamentoFacialRequest
    {
    }
}
