/*
 * Acesso repository that adds description validation with an optional id, a bulk load by an id
 * list, and the facial devices linked to one access.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IAcessosRepository : IBaseRepository<Acesso>
    {
        Task<bool> ValidarDescricaoAsync(string descricao, int? id_acesso, CancellationToken cancellationToken);
        Task<List<Acesso>> GetByIDsAsync(List<int> IDs, CancellationToken cancellationToken);
        Task<List<EquipamentoFacial>> GetEquipamentosFaciaisAssociadosAsync(int id_Acesso, CancellationToken cancellationToken);
    }
}
