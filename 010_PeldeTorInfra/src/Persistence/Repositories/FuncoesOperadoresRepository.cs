/*
 * Resolves what an operator may do through the FuncaoOperador link rows. One query returns the
 * linked functions themselves, sorted by name. The other returns the link rows with each function
 * and all of that function's own link rows.
 */
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories;

public class FuncoesOperadoresRepository : BaseRepository<FuncaoOperador>, IFuncoesOperadoresRepository
{
    public FuncoesOperadoresRepository(IPeldeTorContext context) : base(context) { }

    public async Task<List<Funcao>> GetFuncoesOperador(int operador, CancellationToken cancellationToken)
    {
        // Select projects each link row to its Funcao, so the list holds functions only, sorted by
        // dsc_Funcao. An operator with no links gives an empty list.
        var funcoes = await _context.FuncoesOperadores
            .Where(fo => fo.id_Operador == operador)
            .Include(fo => fo.Funcao)
            .Select(fo => fo.Funcao)
            .AsSplitQuery()
            .OrderBy(f => f.dsc_Funcao)
            .ToListAsync(cancellationToken);

        return funcoes;
    }

    public async Task<List<FuncaoOperador>> GetFuncoesComPermissoesOperador(int operador, CancellationToken cancellationToken)
    {
        // This query keeps the link rows. Through ThenInclude, each Funcao also carries every
        // FuncaoOperador that points at it, for all operators.
        var funcoes = await _context.FuncoesOperadores
            .Where(fo => fo.id_Operador == operador)
            .Include(fo => fo.Funcao)
            .ThenInclude(f => f.FuncaoOperadores)
            .ToListAsync(cancellationToken);

        return funcoes;
    }
}
