/*
 * Update requests accept exactly the creation fields, inherited unchanged.
 */
namespace PeldeTor.Presentation.Messages.Requests.Acessos
{
    public class AtualizarAcessoRequest : AdicionarAcessoRequest
    { }
}
