/*
 * Looks up Acesso records through the shared context: it checks whether a description is free,
 * fetches several records by ID, and lists the facial devices linked to one access. Description
 * checks go through the base repository's QueryAsync, while the other lookups query the context's
 * Acessos set directly.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories
{
    public class AcessosRepository : BaseRepository<Acesso>, IAcessosRepository
    {
        public AcessosRepository(IPeldeTorContext context) : base(context) { }

        /// <summary>
        /// Returns true only when no other Acesso has exactly this description; passing id_acesso
        /// leaves that record out, so an edit that keeps its own description still passes.
        /// </summary>
        public async Task<bool> ValidarDescricaoAsync(string descricao, int? id_acesso, CancellationToken cancellationToken)
        {
            List<Acesso> acessos;
            if (id_acesso.HasValue)
            {
                acessos = await QueryAsync(a => a.id_Acesso != id_acesso && a.dsc_Acesso == descricao, cancellationToken);
            }
            else
            {
                acessos = await QueryAsync(a => a.dsc_Acesso == descricao, cancellationToken);
            }

            if (acessos is not null && acessos.Count > 0)
            {
                return false;
            }

            return true;
        }

        public async Task<List<Acesso>> GetByIDsAsync(List<int> IDs, CancellationToken cancellationToken)
        {
            // IDs with no matching row are skipped, so the list can be shorter than IDs.
            return await _context.Acessos.Where(a => IDs.Contains(a.id_Acesso)).ToListAsync(cancellationToken);
        }

        public async Task<List<EquipamentoFacial>> GetEquipamentosFaciaisAssociadosAsync(int id_Acesso, CancellationToken cancellationToken)
        {
            return await _context.Acessos
                .Include(a => a.EquipamentosFaciais)
                .Where(a => a.id_Acesso == id_Acesso)
                .Select(a => a.EquipamentosFaciais)
                .SelectMany(e => e) 
                .ToListAsync(cancellationToken);
        }
    }
}
