/*
 * Company update payload, reusing the company create fields unchanged.
 */
namespace PeldeTor.Presentation.Messages.Requests.Empresas
{
    public class AtualizarEmpresaRequest : CriarEmpresaRequest
    {
    }
}
