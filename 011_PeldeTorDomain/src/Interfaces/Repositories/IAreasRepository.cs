/*
 * Area repository that adds description validation with an optional id, a bulk load by ids, and
 * per-area person totals that take two flags, empresa and categoria.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Areas;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IAreasRepository : IBaseRepository<Area>
    {
        Task<bool> ValidarDescricaoAsync(string descricao, int? id_area, CancellationToken cancellationToken);
        Task<List<Area>> GetByIDsAsync(List<int> IDs, CancellationToken cancellationToken);
        Task<List<PessoasPorArea>> GetTotalPessoasPorAreaAsync(bool empresa, bool categoria, CancellationToken cancellationToken);
    }
}
