/*
 * Link repository that also lists the facial devices linked to one area id.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IAreaEquipamentoFacialRepository : IBaseRepository<AreaEquipamentoFacial>
    {
        Task<List<EquipamentoFacial>> GetEquipamentosFaciaisAssociadosAsync(int id_Area, CancellationToken cancellationToken);
    }
}
