/*
 * Holiday repository that adds a check for a holiday today and a list of active holidays.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IFeriadosRepository : IBaseRepository<Feriado>
    {
        Task<bool> FeriadoHojeAsync(CancellationToken cancellationToken);
        Task<List<Feriado>> GetAllAtivosAsync(CancellationToken cancellationToken);
    }
}
