/*
 * Fetches every photo stored under a PIN, together with the person each photo belongs to.
 */
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories;

public class FotosRepository : BaseRepository<Foto>, IFotosRepository
{
    public FotosRepository(IPeldeTorContext context) : base(context) { }

    /// <summary>
    /// Include loads each photo's Pessoa in the same query, and a PIN with no photos gives an empty
    /// list.
    /// </summary>
    public async Task<List<Foto>> GetByPINAsync(string PIN, CancellationToken cancellationToken)
        => await _context.Fotos.Include(c => c.Pessoa).Where(c => c.PIN == PIN).ToListAsync(cancellationToken);
}
