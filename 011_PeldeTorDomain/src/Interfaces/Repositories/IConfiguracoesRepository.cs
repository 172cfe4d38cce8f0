/*
 * Configuration repository that adds separate lists of required fields for employees and visitors,
 * and a bulk load by an id list.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IConfiguracoesRepository : IBaseRepository<Configuracao>
    {
        Task<List<Configuracao>> GetFuncionariosCamposObrigatoriosAsync(CancellationToken cancellationToken);
        Task<List<Configuracao>> GetVisitantesCamposObrigatoriosAsync(CancellationToken cancellationToken);
        Task<List<Configuracao>> GetByIDsAsync(List<int> IDs, CancellationToken cancellationToken);
    }
}
