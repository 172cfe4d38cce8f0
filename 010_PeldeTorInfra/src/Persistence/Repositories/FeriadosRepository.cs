/*
 * Looks up holidays in the context. FeriadoHojeAsync reports whether today is an active holiday
 * (ind_Ativo == 1), and GetAllAtivosAsync lists every active one.
 */
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories;

public class FeriadosRepository : BaseRepository<Feriado>, IFeriadosRepository
{
    public FeriadosRepository(IPeldeTorContext context) : base(context) { }

    public async Task<bool> FeriadoHojeAsync(CancellationToken cancellationToken)
    {
        // dt_Feriado is matched as text, so a holiday stored in any form other than this
        // eight-digit yyyyMMdd string never matches.
        var data = DateTime.Now.ToString("yyyyMMdd");
        return _context.Feriados.Where(f => f.dt_Feriado == data && f.ind_Ativo == 1).Any();
    }

    public async Task<List<Feriado>> GetAllAtivosAsync(CancellationToken cancellationToken)
        => await _context.Feriados.Where(f => f.ind_Ativo == 1).ToListAsync(cancellationToken);
}
