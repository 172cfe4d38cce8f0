/*
 * Custom-field updates take exactly the fields used to create one.
 */
namespace PeldeTor.Presentation.Messages.Requests.CamposCustomizaveis
{
    public class AtualizarCampoRequest : CriarCampoRequest
    { }
}
