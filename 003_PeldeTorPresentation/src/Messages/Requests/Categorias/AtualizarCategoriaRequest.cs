/*
 * Update payload for a category, identical in shape to the create payload it inherits.
 */
namespace PeldeTor.Presentation.Messages.Requests.Categorias
{
    public class AtualizarCategoriaRequest : CriarCategoriaRequest
    {
    }
}
