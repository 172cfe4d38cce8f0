/*
 * Overrides the base single and full reads for category configurations so both also eagerly load
 * the related access and area collections. Callers then receive configurations with those children
 * populated, not just the parent rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.EntityFrameworkCore;

using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories
{
    public class ConfiguracaoCategoriaRepository : BaseRepository<ConfiguracaoCategoria>, IConfiguracaoCategoriaRepository
    {
        public ConfiguracaoCategoriaRepository(IPeldeTorContext context) : base(context) { }


        public override async Task<ConfiguracaoCategoria> GetByIdAsync(dynamic id, CancellationToken cancellationToken)
        {
            // Converting the dynamic id to int throws at runtime if the caller passes something
            // that cannot convert to int. The query then returns null when no configuration has
            // that id.
            int idConfig = id;

            return await _context.ConfiguracoesCategorias
                .Include(c => c.ConfiguracoesCategoriasAcessos)
                .Include(c => c.ConfiguracoesCategoriasAreas)
                .Where(c => c.id_ConfiguracaoCategoria == idConfig)
                .FirstOrDefaultAsync(cancellationToken);
        }


        public override async Task<List<ConfiguracaoCategoria>> GetAllAsync(CancellationToken cancellationToken)
        {
            return await _context.ConfiguracoesCategorias
                .Include(c => c.ConfiguracoesCategoriasAcessos)
                .Include(c => c.ConfiguracoesCategoriasAreas)
                .ToListAsync(cancellationToken);
        }
    }
}
