using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories;

public class FuncoesRepository : BaseRepository<Funcao>, IFuncoesRepository
{
    public FuncoesRepository(IPeldeTorContext context) : base(context) { }

    /// <summary>
    /// Método criado para retornar os ids de funções que não existem mais no banco de dados
    /// </summary>
    public async Task<List<int>> FuncoesInvalidasAsync(List<int> ids)
    {
        var idsValidas = await _context.Funcoes
            .Select(f => f.id_Funcao)
            .ToListAsync();

        // Except also removes duplicates, so [5, 5, 9] with only 9 stored gives [5].
        return ids.Except(idsValidas).ToList();
    }

    /// <summary>
    /// Names come back in database order, not the order of ids, and unknown ids are skipped.
    /// </summary>
    public async Task<List<string>> GetNomeFuncoes(List<int> ids) =>
        await _context.Funcoes.Where(f => ids.Contains(f.id_Funcao)).Select(f => f.dsc_Funcao).ToListAsync();
}
