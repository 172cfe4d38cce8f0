/*
 * Pending-work repository that lists the pending facial items for one device id.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IPendenciasFacialRepository : IBaseRepository<PendenciasFacial>
    {
        Task<List<PendenciasFacial>> GetPendenciasByEquipamentosAsync(int id_Facial, CancellationToken cancellationToken);
    }
}
