using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.LogAcesso;
using PeldeTor.Domain.Models.Relatorios;

namespace PeldeTor.Infra.Persistence.Repositories;

/// <summary>
/// Dates and times are stored as "yyyyMMdd" and "HHmm" text, so every filter compares strings, as
/// in LogOperacaoRepository. An access counts as made (sucesso) when the person passed or was let
/// through by the button; requested when it was asked, authorised or given up; every other
/// message is a refusal.
/// </summary>
public class LogAcessoRepository : BaseRepository<LogAcesso>, ILogAcessoRepository
{
    private static readonly int[] _sucesso = { (int)MensagensEnum.ACESSO_REALIZADO, (int)MensagensEnum.LIBERACAO_POR_BOTOEIRA };
    private static readonly int[] _solicitado = { (int)MensagensEnum.ACESSO_SOLICITADO, (int)MensagensEnum.ACESSO_AUTORIZADO, (int)MensagensEnum.DESISTENCIA_DE_ACESSO };

    public LogAcessoRepository(IPeldeTorContext context) : base(context) { }

    public async Task<Tuple<List<LogAcessoRelatorio>, int>> FiltrarLogsAsync(string? dataInicial, string? dataFinal, string? horaInicial, string? horaFinal, string? PIN, int? area, bool funcionarios, bool visitantes, int? start, int? limit, string id_Empresa, string id_Categoria, string id_Departamento, CancellationToken cancellationToken)
    {
        // Company, category and department come as ids separated by ';'. With only one of
        // funcionarios and visitantes set, only that kind of person is listed; with both or
        // neither, everyone.
        var empresas = Ids(id_Empresa);
        var categorias = Ids(id_Categoria);
        var departamentos = Ids(id_Departamento);
        short? visitante = funcionarios == visitantes ? null : (short)(visitantes ? 1 : 0);

        var response = Filtrar(dataInicial, dataFinal, horaInicial, horaFinal)
            .Where(l =>
                (string.IsNullOrEmpty(PIN) || l.PIN == PIN) &&
                (area == null || l.id_Area == area) &&
                (visitante == null || l.Pessoa.ind_Visitante == visitante) &&
                (empresas == null || (l.Pessoa.id_Empresa != null && empresas.Contains(l.Pessoa.id_Empresa.Value))) &&
                (categorias == null || categorias.Contains(l.Pessoa.id_Categoria)) &&
                (departamentos == null || (l.Pessoa.id_Departamento != null && departamentos.Contains(l.Pessoa.id_Departamento.Value)))
            ).OrderBy(l => l.dt_Acesso).ThenBy(l => l.hr_Acesso).ThenBy(l => l.id_LogAcesso).Select(
                l => new LogAcessoRelatorio()
                {
                    Data = l.dt_Acesso.Substring(6, 2) + "/" + l.dt_Acesso.Substring(4, 2) + "/" + l.dt_Acesso.Substring(0, 4),
                    Hora = l.hr_Acesso.Insert(2, ":"),
                    PIN = l.PIN,
                    Pessoa = l.Pessoa.dsc_Nome,
                    Categoria = l.Pessoa.Categoria.dsc_Categoria,
                    Cartao = l.Cartao.dsc_Interno,
                    Area = l.Area.dsc_Area,
                    Evento = l.Mensagem.dsc_Mensagem,
                    Empresa = l.Pessoa.Empresa.dsc_Empresa,
                    Departamento = l.Pessoa.Departamento.dsc_Departamento
                }
            );

        // Total counts every matching row before paging; paging needs both start and limit.
        var total = await response.CountAsync(cancellationToken);

        if (start.HasValue && limit.HasValue)
        {
            return new Tuple<List<LogAcessoRelatorio>, int>(
                await response.Skip(start.Value).Take(limit.Value).ToListAsync(cancellationToken),
                total
            );
        }

        return new Tuple<List<LogAcessoRelatorio>, int>(
            await response.ToListAsync(cancellationToken),
            total
        );
    }

    public async Task<int> GetTotalAcessosDoDiaAsync(CancellationToken cancellationToken)
    {
        var hoje = DateTime.Now.ToString("yyyyMMdd");

        return await _context.LogsAcesso.CountAsync(l => l.dt_Acesso == hoje && _sucesso.Contains(l.id_Mensagem), cancellationToken);
    }

    public async Task<int> GetTotalAcessosDoMesAsync(CancellationToken cancellationToken)
    {
        var mes = DateTime.Now.ToString("yyyyMM");

        return await _context.LogsAcesso.CountAsync(l => l.dt_Acesso.StartsWith(mes) && _sucesso.Contains(l.id_Mensagem), cancellationToken);
    }

    /// <summary>
    /// Ano gives one row per month of this year ("MM/yyyy"), Mes one per day of this month and any
    /// other filter one row for today ("dd/MM/yyyy").
    /// </summary>
    public async Task<List<TotalTiposDeAcesso>> GetTotalTiposDeAcessoAsync(TipoFiltroEnum filtro, CancellationToken cancellationToken)
    {
        var prefixo = DateTime.Now.ToString(filtro == TipoFiltroEnum.Ano ? "yyyy" : filtro == TipoFiltroEnum.Mes ? "yyyyMM" : "yyyyMMdd");

        var logs = await _context.LogsAcesso.AsNoTracking()
            .Where(l => l.dt_Acesso.StartsWith(prefixo))
            .Select(l => new { l.dt_Acesso, l.id_Mensagem })
            .ToListAsync(cancellationToken);

        return logs
            .GroupBy(l => filtro == TipoFiltroEnum.Ano ? l.dt_Acesso.Substring(0, 6) : l.dt_Acesso)
            .OrderBy(g => g.Key)
            .Select(g => new TotalTiposDeAcesso
            {
                data = g.Key.Length == 6 ? g.Key.Substring(4, 2) + "/" + g.Key.Substring(0, 4) : FormatarData(g.Key),
                quantidadeSucesso = g.Count(l => _sucesso.Contains(l.id_Mensagem)),
                quantidadeSolicitado = g.Count(l => _solicitado.Contains(l.id_Mensagem)),
                quantidadeRecusado = g.Count(l => !_sucesso.Contains(l.id_Mensagem) && !_solicitado.Contains(l.id_Mensagem))
            }).ToList();
    }

    /// <summary>
    /// Accesses made, one row per company, area, person, day, category and terminal. tipoFiltro
    /// picks the field filtro must match (PIN exactly, the others in part); PessoasDistintas gives
    /// one row per person instead. With acessoUnico a person counts once a day.
    /// </summary>
    public async Task<List<QuantidadeAcessos>> FiltrarQuantidadeDeAcessosAsync(string? dataInicial, string? dataFinal, string? horaInicial, string? horaFinal, QuantidadeAcessosEnum? tipoFiltro, string? filtro, bool acessoUnico, CancellationToken cancellationToken)
    {
        var query = Filtrar(dataInicial, dataFinal, horaInicial, horaFinal).Where(l => _sucesso.Contains(l.id_Mensagem));

        if (!string.IsNullOrEmpty(filtro))
        {
            query = tipoFiltro switch
            {
                QuantidadeAcessosEnum.Empresa => query.Where(l => l.Pessoa.Empresa.dsc_Empresa.Contains(filtro)),
                QuantidadeAcessosEnum.Area => query.Where(l => l.Area.dsc_Area.Contains(filtro)),
                QuantidadeAcessosEnum.PIN => query.Where(l => l.PIN == filtro),
                QuantidadeAcessosEnum.Nome => query.Where(l => l.Pessoa.dsc_Nome.Contains(filtro)),
                QuantidadeAcessosEnum.Categoria => query.Where(l => l.Pessoa.Categoria.dsc_Categoria.Contains(filtro)),
                _ => query
            };
        }

        var porPessoa = tipoFiltro == QuantidadeAcessosEnum.PessoasDistintas;

        var logs = await query.AsNoTracking().Select(l => new
        {
            Empresa = l.Pessoa.Empresa.dsc_Empresa,
            Area = l.Area.dsc_Area,
            l.PIN,
            Nome = l.Pessoa.dsc_Nome,
            l.dt_Acesso,
            Categoria = l.Pessoa.Categoria.dsc_Categoria,
            // Looked up rather than navigated: the navigation is a required one (an inner join),
            // which would drop the passages logged with id_Facial 0 (Manager Hardwareless).
            Facial = _context.EquipamentosFaciais.Where(e => e.id_Facial == l.id_Facial).Select(e => e.dsc_Facial).FirstOrDefault()
        }).ToListAsync(cancellationToken);

        return logs
            .GroupBy(l => porPessoa
                ? new { l.Empresa, Area = (string)null, l.PIN, l.Nome, dt_Acesso = (string)null, l.Categoria, Facial = (string)null }
                : new { l.Empresa, l.Area, l.PIN, l.Nome, l.dt_Acesso, l.Categoria, l.Facial })
            .OrderBy(g => g.Key.dt_Acesso).ThenBy(g => g.Key.Nome)
            .Select(g => new QuantidadeAcessos
            {
                Empresa = g.Key.Empresa,
                Area = g.Key.Area,
                Pin = g.Key.PIN,
                Nome = g.Key.Nome,
                Data = g.Key.dt_Acesso == null ? null : FormatarData(g.Key.dt_Acesso),
                Categoria = g.Key.Categoria,
                Facial = g.Key.Facial,
                Total = acessoUnico ? g.Select(l => l.dt_Acesso).Distinct().Count() : g.Count()
            }).ToList();
    }

    /// <summary>
    /// A log whose card number matches no card is left out, as it has no card to point to.
    /// </summary>
    public async Task GravarLogsRecuperadosAsync(List<RecuperarLogAcesso> logs, CancellationToken cancellationToken)
    {
        var numeros = logs.Select(l => l.Cartao).Distinct().ToList();
        var cartoes = await _context.Cartoes.Where(c => numeros.Contains(c.dsc_Numero))
            .Select(c => new { c.dsc_Numero, c.id_Cartao })
            .ToListAsync(cancellationToken);

        foreach (var log in logs)
        {
            var cartao = cartoes.FirstOrDefault(c => c.dsc_Numero == log.Cartao);

            if (cartao != null)
                await InsertAsync(LogAcesso.Create(log.PIN, cartao.id_Cartao, log.Area, log.Data, log.Hora, log.Mensagem, log.Facial), cancellationToken);
        }
    }

    /// <summary>
    /// "yyyyMMddHHmm" of the newest log of the terminal, or null when it has none.
    /// </summary>
    public async Task<string> GetDataHoraUltimoLogAsync(int id_Facial, CancellationToken cancellationToken)
    {
        return await _context.LogsAcesso
            .Where(l => l.id_Facial == id_Facial)
            .OrderByDescending(l => l.dt_Acesso).ThenByDescending(l => l.hr_Acesso)
            .Select(l => l.dt_Acesso + l.hr_Acesso)
            .FirstOrDefaultAsync(cancellationToken);
    }

    public async Task LogarDesistenciaAcesso(string PIN, int id_Cartao, int id_Area, int id_Facial, CancellationToken cancellationToken)
    {
        var agora = DateTime.Now;

        await InsertAsync(LogAcesso.Create(PIN, id_Cartao, id_Area, agora.ToString("yyyyMMdd"), agora.ToString("HHmm"), (int)MensagensEnum.DESISTENCIA_DE_ACESSO, id_Facial), cancellationToken);
    }

    /// <summary>
    /// Null dates and hours leave that side open.
    /// </summary>
    private IQueryable<LogAcesso> Filtrar(string? dataInicial, string? dataFinal, string? horaInicial, string? horaFinal)
        => _context.LogsAcesso.Where(l =>
            (dataInicial == null || l.dt_Acesso.CompareTo(dataInicial) >= 0) &&
            (dataFinal == null || l.dt_Acesso.CompareTo(dataFinal) <= 0) &&
            (horaInicial == null || l.hr_Acesso.CompareTo(horaInicial) >= 0) &&
            (horaFinal == null || l.hr_Acesso.CompareTo(horaFinal) <= 0));

    private static List<int>? Ids(string ids)
        => string.IsNullOrEmpty(ids) ? null : ids.Split(';').Select(int.Parse).ToList();

    private static string FormatarData(string data)
        => data.Length < 8 ? data : data.Substring(6, 2) + "/" + data.Substring(4, 2) + "/" + data.Substring(0, 4);
}
