/*
 * Update payload for a category configuration, reusing every field of the create payload
 * unchanged.
 */
namespace PeldeTor.Presentation.Messages.Requests.Categorias
{
    public class AtualizarConfiguracaoCategoriaRequest : CriarConfiguracaoCategoriaRequest
    { 
    }
}
