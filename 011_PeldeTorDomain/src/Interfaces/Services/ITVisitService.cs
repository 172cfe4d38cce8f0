using PeldeTor.Domain.Models.TVisit;

namespace PeldeTor.Domain.Interfaces.Services
{
    public interface ITVisitService
    {
        /// <summary>
        /// Realiza o cadastro ou atualização de uma pessoa na base do TVisit.
        /// </summary>
        /// <param name="pessoa">Classe com o body da requisição (PessoaTVisit)</param>
        /// <returns>O código de retorno indicando se foi um cadastro ou atualização da pessoa e o status da integração</returns>
        Task<string> AdicionarOuAtualizarPessoa(PessoaTVisit pessoa);
    }
}
