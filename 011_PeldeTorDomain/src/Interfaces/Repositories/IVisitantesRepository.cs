/*
 * Works over the same Pessoa entity as IPessoasRepository, but looks records up by PIN and returns
 * Visitante and Funcionario models instead of entities.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Pessoas;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IVisitantesRepository : IBaseRepository<Pessoa>
    {
        Task<List<Funcionario>> GetVisitadosByPINAsync(string PIN, CancellationToken cancellationToken);
        Task<Visitante> GetVisitanteByPINAsync(string PIN, CancellationToken cancellationToken);
    }
}
