/*
 * Stores and reads facial equipment records through Entity Framework, checks that descriptions and
 * URLs are unique, queues per-person pending operations, records online and offline times, and
 * disables equipment. Most queries use the injected `_context`. `GravarPendenciasFacial` and
 * `AtualizarOnlineOfflineDataHoraAsync` open their own `PeldeTorContext` from the connection
 * strings and save at once. Two static concurrent dictionaries keyed by `dsc_Facial` keep a status
 * and a people count in memory for every instance of the repository. `GetAllAsync` copies those
 * values onto the loaded entities.
 */
using Microsoft.EntityFrameworkCore;
using System.Collections.Concurrent;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Infra.Settings;

namespace PeldeTor.Infra.Persistence.Repositories;
public class EquipamentoFacialRepository : BaseRepository<EquipamentoFacial>, IEquipamentoFacialRepository
{
    /// <summary>
    /// Lives for the whole process and is never written to the database. It is filled by
    /// `EquipamentoStatus` and read only by `GetAllAsync`.
    /// </summary>
    private static ConcurrentDictionary<string, bool> _equipamentosStatus = new();
    /// <summary>
    /// Same lifetime and key as `_equipamentosStatus`; it is filled by
    /// `EquipamentoQuantidadePessoas`.
    /// </summary>
    private static ConcurrentDictionary<string, long> _equipamentosQuantidadePessoas = new();

    /// <summary>
    /// Used to build the separate contexts that commit independently of `_context`.
    /// </summary>
    private readonly ConnectionStrings _connectionStrings;

    public EquipamentoFacialRepository(IPeldeTorContext context, ConnectionStrings connectionStrings) : base(context)
    {
        _connectionStrings = connectionStrings;
    }
    
    /// <summary>
    /// Returns true when no other equipment has this description. Passing `id_facial` excludes that
    /// record, so editing record 5 while keeping its own description "Portaria" passes, but a
    /// second record named "Portaria" fails.
    /// </summary>
    public async Task<bool> ValidarDescricaoAsync(string descricao, int? id_facial, CancellationToken cancellationToken)
    {
        List<EquipamentoFacial> lista = new();
        if (id_facial.HasValue)
            lista = await QueryAsync(f => f.id_Facial != id_facial && f.dsc_Facial == descricao, cancellationToken);
        else
            lista = await QueryAsync(f => f.dsc_Facial == descricao, cancellationToken);

        if (lista != null && lista.Count > 0)
            return false;

        return true;
    }

    /// <summary>
    /// Same rule as `ValidarDescricaoAsync`, applied to `dsc_URL`.
    /// </summary>
    public async Task<bool> ValidarURLAsync(string url, int? id_facial, CancellationToken cancellationToken)
    {
        List<EquipamentoFacial> lista = new();
        if (id_facial.HasValue)
            lista = await QueryAsync(f => f.id_Facial != id_facial && f.dsc_URL == url, cancellationToken);
        else
            lista = await QueryAsync(f => f.dsc_URL == url, cancellationToken);

        if (lista != null && lista.Count > 0)
            return false;

        return true;
    }

    /// <summary>
    /// True only if the given type id exists in `TiposEquipamentoFacial`.
    /// </summary>
    public async Task<bool> ValidarTipoEquipamentpAsync(int tipo, CancellationToken cancellationToken)
    {
        return await _context.TiposEquipamentoFacial.Where(t => t.id_TipoFacial == tipo).AnyAsync(cancellationToken);
    }

    public async Task GravarPendenciasFacial(EquipamentoFacial equipamento, List<Pessoa> pessoas, TipoOperacaoFacialEnum operacao, CancellationToken cancellationToken)
    {
        // A private context means these rows are saved even if `_context` holds unsaved changes,
        // and it does not commit those changes.
        using (var context = new PeldeTorContext(_connectionStrings))
        {
            // Adds one pending row per person, so an empty list adds nothing. Each person's
            // `Cartoes` must be loaded and non-null.
            await context.PendenciasFacial.AddRangeAsync(pessoas.Select(p =>
            {
                // A person with a single inactive card still gets that card's dsc_Interno;
                // otherwise the first active card is used, and an empty card id is stored if none
                // is active.
                var t_Id = p.Cartoes.Count == 1 && p.Cartoes[0].ind_Ativo == 0 
                    ? p.Cartoes[0].dsc_Interno 
                    : p.Cartoes.Where(c => c.ind_Ativo == 1).FirstOrDefault()?.dsc_Interno ?? string.Empty;

                // The operation is stored as the enum member's name, not its number.
                return PendenciasFacial.Create(equipamento.id_Facial, p.PIN, p.dsc_Nome, t_Id, operacao.ToString());
            }), cancellationToken);

            // All rows are committed in a single save.
            await context.SaveChangesAsync(cancellationToken);
        }
    }

    /// <summary>
    /// Active means `ind_Ativo == 1`; any other value is excluded.
    /// </summary>
    public async Task<List<EquipamentoFacial>> GetAllAtivosAsync(CancellationToken cancellationToken)
    {
        return await _context.EquipamentosFaciais.Include(e => e.AreaEquipamentoFacial).Include(e => e.Acessos).Where(e => e.ind_Ativo == 1).ToListAsync(cancellationToken);
    }

    /// <summary>
    /// IDs with no matching row are skipped silently, and an empty list yields an empty result.
    /// </summary>
    public async Task<List<EquipamentoFacial>> GetByIDsAsync(List<int> IDs, CancellationToken cancellationToken)
    {
        return await _context.EquipamentosFaciais
            .Include(e => e.AreaEquipamentoFacial)
            .Include(e => e.Acessos)
            .Where(e => IDs.Contains(e.id_Facial))
            .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// Matches `dsc_URL` exactly against the IP. If several area rows exist, whichever the database
    /// returns first is used, since there is no ordering.
    /// </summary>
    public async Task<int?> GetAreaAssociadaAsync(string ipEquipamento, CancellationToken cancellationToken)
    {
        int? id_Area = await (from e in _context.EquipamentosFaciais
                             join ae in _context.AreasEquipamentosFaciais
                                on e.id_Facial equals ae.id_Facial
                             where e.dsc_URL == ipEquipamento
                             select ae.id_Area).FirstOrDefaultAsync(cancellationToken);

        return id_Area;
    }

    /// <summary>
    /// Equipment never reported through `EquipamentoStatus` or `EquipamentoQuantidadePessoas` keeps
    /// the status and count the entity already had.
    /// </summary>
    public override async Task<List<EquipamentoFacial>> GetAllAsync(CancellationToken cancellationToken)
    {
        var retorno = await _context.EquipamentosFaciais
            .Include(e => e.AreaEquipamentoFacial.Area)
            .Include(e => e.Acessos)
            .ToListAsync();

        foreach (var equipamento in retorno)
        {
            // The lookup is by description, so after a rename the cached values stay unmatched
            // until the equipment is reported under its new name.
            if (_equipamentosStatus.TryGetValue(equipamento.dsc_Facial, out var status))
                equipamento.SetStatus(status);

            if (_equipamentosQuantidadePessoas.TryGetValue(equipamento.dsc_Facial, out var quantidade))
                equipamento.SetTotalPessoas(quantidade);
        }

        return retorno;
    }

    public async Task<EquipamentoFacial> GetByIPAsync(string IP, CancellationToken cancellationToken)
    {
        // Like GetAreaAssociadaAsync, this requires dsc_URL to equal the value exactly.
        return await _context.EquipamentosFaciais
            .Include(e => e.AreaEquipamentoFacial.Area)
            .Include(e => e.Acessos)
            .Where(e => e.dsc_URL == IP)
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// The dynamic id is converted at run time. A value with no explicit conversion to `int`, such
    /// as a string, throws instead of returning null.
    /// </summary>
    public override async Task<EquipamentoFacial> GetByIdAsync(dynamic id, CancellationToken cancellationToken)
    {
        int idFacial = (int)id;

        return await _context.EquipamentosFaciais.Include(e => e.AreaEquipamentoFacial.Area)
            .Include(e => e.Acessos)
            .Where(e => e.id_Facial == idFacial)
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// Last write wins for a given description key.
    /// </summary>
    public void EquipamentoStatus(string equipamento, bool status)
    {
        _equipamentosStatus.AddOrUpdate(equipamento, status, (key, value) => { return status; });
    }

    public void EquipamentoQuantidadePessoas(string equipamento, long quantidade)
    {
        _equipamentosQuantidadePessoas.AddOrUpdate(equipamento, quantidade, (key, value) => { return quantidade; });
    }

    /// <summary>
    /// Both `Validar` methods go through this override, so their results also carry
    /// `AreaEquipamentoFacial`.
    /// </summary>
    public override async Task<List<EquipamentoFacial>> QueryAsync(System.Linq.Expressions.Expression<Func<EquipamentoFacial, bool>> where, CancellationToken cancellationToken)
    {
        return await _context.EquipamentosFaciais.Include(e => e.AreaEquipamentoFacial)
            .Where(where)
            .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// Returns null and saves nothing when the id is not found. The returned entity comes from a
    /// context that is disposed before the caller uses it.
    /// </summary>
    public async Task<EquipamentoFacial> AtualizarOnlineOfflineDataHoraAsync(int id_facial, string dataHora, bool online, bool reset, CancellationToken cancellationToken)
    {
        using (var context = new PeldeTorContext(_connectionStrings))
        {
            var equipamento = context.EquipamentosFaciais
                .Include(e => e.AreaEquipamentoFacial)
                .Include(e => e.Acessos)
                .Where(e => e.id_Facial == id_facial).FirstOrDefault();

            if (equipamento is not null)
            {
                // `reset` clears both timestamps and ignores `online` and `dataHora`.
                if (reset)
                {
                    equipamento.SetDataHoraOnline(null);
                    equipamento.SetDataHoraOffline(null);
                }
                else
                {
                    if (online)
                        equipamento.SetDataHoraOnline(dataHora);
                    else
                        equipamento.SetDataHoraOffline(dataHora);
                }

                await context.SaveChangesAsync(cancellationToken);
            }

            return equipamento;
        }
    }

    /// <summary>
    /// Counts every equipment of the type, active or not.
    /// </summary>
    public async Task<int> TotalEquipamentosPorTipoAsync(int id_TipoFacial, CancellationToken cancellationToken)
    {
        return await _context.EquipamentosFaciais.Where(f=> f.id_TipoFacial == id_TipoFacial).CountAsync(cancellationToken);
    }

    /// <summary>
    /// Calls `Desabilitar` on the tracked entities but does not save; the change persists only when
    /// `_context` is saved later. Returns the descriptions of the disabled equipment, or null
    /// rather than an empty list when no id matches.
    /// </summary>
    public async Task<List<string>> DesabilitarFaciaisAsync(List<int> ids, CancellationToken cancellationToken)
    {
        var lisFaciais = await _context.EquipamentosFaciais.Where(e => ids.Contains(e.id_Facial)).ToListAsync(cancellationToken);

        if (lisFaciais is not null && lisFaciais.Count > 0)
        {
            foreach (var facial in lisFaciais)
            {
                facial.Desabilitar();
            }

            return lisFaciais.Select(f => f.dsc_Facial).ToList();
        }

        return null;
    }

    public async Task<List<string>> VerificarFaciaisAssociadosAoAcessoAsync(int id, CancellationToken cancellationToken)
    {
        // Loads every equipment with its accesses into memory, and the filter below runs on the
        // client.
        List<EquipamentoFacial> insFaciais = await _context.EquipamentosFaciais.Include(e => e.Acessos).ToListAsync(cancellationToken);

        // Keeps only equipment whose sole access is `id`. Accesses `[7]` match id 7, while `[7,
        // 8]` do not, so equipment shared with other accesses is left alone.
        insFaciais = insFaciais.Where(f => f.Acessos is not null && f.Acessos.Count == 1 && f.Acessos[0].id_Acesso == id).ToList();

        if (insFaciais is not null && insFaciais.Count > 0)
        {
            foreach (var facial in insFaciais)
            {
                facial.Desabilitar();
            }

            return insFaciais.Select(f => f.dsc_Facial).ToList();
        }

        // Null when no equipment depends solely on this access.
        return null;
    }
}
