/*
 * Declares the storage contract for Veiculo entities: filtering by placa, marca, cor and modelo
 * with start and limit paging, plus a lookup by a list of IDs.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IVeiculosRepository : IBaseRepository<Veiculo>
    {
        Task<Tuple<List<Veiculo>, int>> FiltrarVeiculosAsync(string placa, string marca, string cor, string modelo, int start, int limit);
        Task<List<Veiculo>> GetByIDsAsync(List<int> IDs, CancellationToken cancellationToken);
    }
}
