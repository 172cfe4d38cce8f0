using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories
{
    public class CategoriaOperadorRepository : BaseRepository<CategoriaOperador>, ICategoriaOperadorRepository
    {
        public CategoriaOperadorRepository(IPeldeTorContext context)
            : base(context) { }

        public async Task<List<CategoriaOperador>> GetCategoriasComPermissoesOperador(int operador, CancellationToken cancellationToken)
        {
            // The operator's permission rows on categories, tracked so the caller's changes to
            // their flags are saved; ordered by category name. Ids of 0 or below are excluded.
            return await _context.CategoriaOperador
                .Where(co => co.id_Operador == operador && co.id_CategoriaOperador > 0)
                .OrderBy(co => co.Categoria.dsc_Categoria)
                .ToListAsync(cancellationToken);
        }
    }
}
