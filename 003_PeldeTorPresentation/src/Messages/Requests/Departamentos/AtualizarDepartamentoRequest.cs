/*
 * Department update payload with the same fields as the department create payload.
 */
namespace PeldeTor.Presentation.Messages.Requests.Departamentos
{
    public class AtualizarDepartamentoRequest : CriarDepartamentoRequest
    {
    }
}
