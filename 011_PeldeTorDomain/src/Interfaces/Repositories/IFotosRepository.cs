/*
 * Photo repository that also lists the photos for one PIN.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IFotosRepository : IBaseRepository<Foto>
    {
        Task<List<Foto>> GetByPINAsync(string PIN, CancellationToken cancellationToken);
    }
}
