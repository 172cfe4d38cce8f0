/*
 * Queries field configurations, returning those flagged as both applying and required, either for
 * people or for visitors, or those matching a list of ids. Each flag must equal exactly 1 to
 * match.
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
    public class ConfiguracoesRepository : BaseRepository<Configuracao>, IConfiguracoesRepository
    {
        public ConfiguracoesRepository(IPeldeTorContext context) : base(context) { }


        /// <summary>
        /// A configuration with both ind_Pessoa and ind_Visitante set to 1 appears in this list and
        /// in the visitor one.
        /// </summary>
        public async Task<List<Configuracao>> GetFuncionariosCamposObrigatoriosAsync(CancellationToken cancellationToken)
        {
            return await _context.Configuracoes
                .Where(c => c.ind_Pessoa == 1 && c.ind_Obrigatorio == 1)
                .ToListAsync(cancellationToken);
        }

        public async Task<List<Configuracao>> GetVisitantesCamposObrigatoriosAsync(CancellationToken cancellationToken)
        {
            return await _context.Configuracoes
                .Where(c => c.ind_Visitante == 1 && c.ind_Obrigatorio == 1)
                .ToListAsync(cancellationToken);
        }

        public async Task<List<Configuracao>> GetByIDsAsync(List<int> IDs, CancellationToken cancellationToken)
        {
            // Ids with no matching row are skipped, and an empty list yields an empty result.
            return await _context.Configuracoes
                .Where(c => IDs.Contains(c.id_Configuracao))
                .ToListAsync(cancellationToken);
        }
    }
}
