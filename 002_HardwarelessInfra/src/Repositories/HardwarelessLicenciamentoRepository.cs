/*
 * Keeps a single licence row in the HardwarelessLicenciamento set through EF Core. Reads return
 * the first row or the row with a given id. Both write methods remove the first existing row and
 * insert the entity passed in.
 */
using Microsoft.EntityFrameworkCore;
using Hardwareless.Domain.Entities;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Infra.Data;

namespace Hardwareless.Infra.Repositories
{
    public class HardwarelessLicenciamentoRepository : IHardwarelessLicenciamentoRepository
    {
        private readonly ApplicationDbContext _context;

        public HardwarelessLicenciamentoRepository(ApplicationDbContext context)
        {
            _context = context;
        }

        public async Task<HardwarelessLicenciamento?> GetActiveLicensaAsync()
        {
            // Obtém a licença cadastrada (normalmente só existirá 1).
            return await _context.HardwarelessLicenciamento
                .FirstOrDefaultAsync();
        }

        public async Task<HardwarelessLicenciamento?> GetByIdAsync(int id)
        {
            // FindAsync first looks among entities the context already tracks before querying the
            // database.
            return await _context.HardwarelessLicenciamento.FindAsync(id);
        }

        public async Task<HardwarelessLicenciamento> AddAsync(HardwarelessLicenciamento licenca)
        {
            // Regra: sobrescrever licença (só existe uma no banco): remove a anterior, se existir, e insere a nova.
            var existing = await _context.HardwarelessLicenciamento.FirstOrDefaultAsync();
            // The removal and the insert are saved by the one SaveChangesAsync call below, so both
            // apply together.
            if (existing != null)
            {
                _context.HardwarelessLicenciamento.Remove(existing);
            }

            await _context.HardwarelessLicenciamento.AddAsync(licenca);
            await _context.SaveChangesAsync();
            return licenca;
        }

        /// <summary>
        /// Does the same as AddAsync: the passed entity is inserted as a new row after the first
        /// existing row is removed, rather than that row being changed in place.
        /// </summary>
        public async Task<HardwarelessLicenciamento> UpdateAsync(HardwarelessLicenciamento licenca)
        {
            var existing = await _context.HardwarelessLicenciamento.FirstOrDefaultAsync();
            if (existing != null)
            {
                _context.HardwarelessLicenciamento.Remove(existing);
            }

            await _context.HardwarelessLicenciamento.AddAsync(licenca);
            await _context.SaveChangesAsync();
            return licenca;
        }

        /// <summary>
        /// Only tests for a row with this Id; no entity is loaded or tracked.
        /// </summary>
        public async Task<bool> ExistsAsync(int id)
        {
            return await _context.HardwarelessLicenciamento.AnyAsync(l => l.Id == id);
        }
    }
}
