/*
 * Stores the portal-to-area links for one hardwareless id through EF Core. SavePortaisAsync
 * replaces the whole set for that id. Inside one transaction it calls DeleteByHardwarelessIdAsync
 * and then inserts one link per qualifying portal, so the delete and the inserts are committed
 * together. The read methods return all links or those for one id.
 */
using Microsoft.EntityFrameworkCore;
using Hardwareless.Domain.Entities;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Infra.Data;

namespace Hardwareless.Infra.Repositories
{
    public class HardwarelessLinkPortalAmbienteRepository : IHardwarelessLinkPortalAmbienteRepository
    {
        private readonly ApplicationDbContext _context;

        public HardwarelessLinkPortalAmbienteRepository(ApplicationDbContext context)
        {
            _context = context;
        }

        public async Task<List<HardwarelessLinkPortalAmbiente>> GetAllAsync()
        {
            return await _context.HardwarelessLinkPortalAmbiente.ToListAsync();
        }

        public async Task<List<HardwarelessLinkPortalAmbiente>> GetByHardwarelessIdAsync(int idHardwareless)
        {
            return await _context.HardwarelessLinkPortalAmbiente
                .Where(x => x.IdHardwareless == idHardwareless)
                .ToListAsync();
        }

        public async Task DeleteByHardwarelessIdAsync(int idHardwareless)
        {
            var existing = await _context.HardwarelessLinkPortalAmbiente
                .Where(x => x.IdHardwareless == idHardwareless)
                .ToListAsync();

            // Nothing is saved when the id has no rows.
            if (existing.Count > 0)
            {
                _context.HardwarelessLinkPortalAmbiente.RemoveRange(existing);
                // When called from SavePortaisAsync this save runs inside its transaction and
                // becomes permanent only on commit.
                await _context.SaveChangesAsync();
            }
        }

        public async Task SavePortaisAsync(int idHardwareless, List<Portal> portais)
        {
            await using var transaction = await _context.Database.BeginTransactionAsync();

            // Deleta associações antigas deste hardwareless e re-insere
            await DeleteByHardwarelessIdAsync(idHardwareless);

            // Only enabled portals with a positive area number and a positive PortalId become
            // links; e.g. an enabled portal with ambNumero 3 and PortalId 0 is skipped. If no
            // portal qualifies, the old links are still deleted.
            var links = portais
                .Where(x => x.habilitado && x.ambNumero > 0 && x.PortalId > 0)
                .Select(x => new HardwarelessLinkPortalAmbiente
                {
                    IdHardwareless = idHardwareless,
                    PortalId = x.PortalId,
                    AmbNumero = x.ambNumero,
                    PassagemAuto = x.PassagemAuto,
                    BaixaVisitante = x.BaixaVisitante,
                    BaixaProvisorio = x.BaixaProvisorio
                })
                .ToList();

            if (links.Count > 0)
            {
                await _context.HardwarelessLinkPortalAmbiente.AddRangeAsync(links);
                await _context.SaveChangesAsync();
            }

            // If any step above throws, this commit is not reached and disposing the transaction
            // rolls back the delete as well.
            await transaction.CommitAsync();
        }
    }
}
