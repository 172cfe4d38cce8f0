/*
 * Visitor view with exactly the fields of PessoaModel.
 */
using PeldeTor.Presentation.Messages.Responses.Pessoas;

namespace PeldeTor.Presentation.Messages.Responses.Visitantes
{
    public class VisitanteModel : PessoaModel
    {
    }
}
