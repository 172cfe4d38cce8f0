/*
 * Function repository adding checks and name lookups over id lists, without cancellation tokens.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IFuncoesRepository : IBaseRepository<Funcao>
    {
        Task<List<int>> FuncoesInvalidasAsync(List<int> ids);
        Task<List<string>> GetNomeFuncoes(List<int> ids);
    }
}
