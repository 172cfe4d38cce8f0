/*
 * Gives filtered, paged vehicle lookups on top of the shared base repository. FiltrarVeiculosAsync
 * builds one query from GetVeiculosQuery, which loads each vehicle's Pessoas. It counts all
 * matches, then returns one page sorted by plate with that count. GetByIDsAsync fetches by id
 * without loading Pessoas.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories
{
    public class VeiculosRepository : BaseRepository<Veiculo>, IVeiculosRepository
    {
        public VeiculosRepository(IPeldeTorContext context) : base(context) { }

        public async Task<Tuple<List<Veiculo>, int>> FiltrarVeiculosAsync(string placa, string marca, string cor, string modelo, int start, int limit)
        {
            // A null filter adds no restriction. For marca, cor and modelo, a non-null filter
            // drops vehicles whose field is null. Contains becomes a substring match in the
            // generated SQL.
            var query = GetVeiculosQuery().Where(v => (placa != null ? v.dsc_Placa.Contains(placa) : true)
                                                        && (marca != null ? (v.dsc_Marca != null ? v.dsc_Marca.Contains(marca) : false) : true)
                                                        && (cor != null ? (v.dsc_Cor != null ? v.dsc_Cor.Contains(cor) : false) : true)
                                                        && (modelo != null ? (v.dsc_Modelo != null ? v.dsc_Modelo.Contains(modelo) : false) : true))
                                                        .OrderBy(v => v.dsc_Placa);

            // The count runs on the filtered query before paging, so it is the full match total
            // and not the page size.
            var total = await query.CountAsync();

            // Example: with 45 matches, start 20 and limit 10, this returns matches 21 to 30, and
            // the tuple still reports 45. Ordering by plate keeps pages consistent between calls.
            var response = await query.Skip(start).Take(limit).ToListAsync();

            return new Tuple<List<Veiculo>, int>(response, total);
        }

        public async Task<List<Veiculo>> GetByIDsAsync(List<int> IDs, CancellationToken cancellationToken)
        {
            // An empty IDs list yields an empty result; ids with no row are simply absent.
            return await _context.Veiculos.Where(a => IDs.Contains(a.id_Veiculo)).ToListAsync(cancellationToken);
        }



        private IQueryable<Veiculo> GetVeiculosQuery()
        {
            return _context.Veiculos.Include(v => v.Pessoas);
        }
    }
}
