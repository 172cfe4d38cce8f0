/*
 * Vehicle update payload with the same optional fields as the create payload.
 */
namespace PeldeTor.Presentation.Messages.Requests.Veiculos
{
    public class AtualizarVeiculoRequest : AdicionarVeiculoRequest
    {
    }
}
