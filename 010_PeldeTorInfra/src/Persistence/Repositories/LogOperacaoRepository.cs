/*
 * Reads operation log entries from the database context as report rows, filtered by optional date,
 * hour, operator and function values. The filtered, ordered projection is built once as a query,
 * counted in full, then optionally paged, so callers get one page plus the overall match count.
 */
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Models.LogOperacao;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories;

public class LogOperacaoRepository : BaseRepository<LogOperacao>, ILogOperacaoRepository
{
    public LogOperacaoRepository(IPeldeTorContext context) : base(context) { }

    /// <summary>
    /// Returns the report rows as Item1 and the count of all filtered rows, ignoring paging, as
    /// Item2; any null filter argument leaves that condition off.
    /// </summary>
    public async Task<Tuple<List<LogOperacaoRelatorio>, int>> FiltrarLogsAsync(string dataInicial, string dataFinal, string horaInicial, string horaFinal, int? operador, int? funcao, int? start, int? limit, CancellationToken cancellationToken)
    {
        // Dates are compared as strings, so dt_Operacao must be yyyyMMdd; e.g. "20240105" then
        // formats as "05/01/2024". Date and hour filters apply only when given, and hr_Operacao is read as
        // HHmm..., so "0930" shows as "09:30".
        var response = _context.LogsOperacao.Include(l => l.Operador)
            .Where(l =>
                (dataInicial != null ? l.dt_Operacao.CompareTo(dataInicial) >= 0 : true) &&
                (dataFinal != null ? l.dt_Operacao.CompareTo(dataFinal) <= 0 : true) &&
                (horaInicial != null ? l.hr_Operacao.CompareTo(horaInicial) >= 0 : true) &&
                (horaFinal != null ? l.hr_Operacao.CompareTo(horaFinal) <= 0 : true) &&
                (operador != null ? l.id_Operador == operador : true) &&
                (funcao != null ? l.id_Funcao == funcao : true)
            ).OrderBy(l => l.dt_Operacao).ThenBy(l => l.hr_Operacao).ThenBy(l => l.id_LogOperacao).Select(
                l => new LogOperacaoRelatorio()
                {
                    Data = l.dt_Operacao.Substring(6, 2) + "/" + l.dt_Operacao.Substring(4, 2) + "/" + l.dt_Operacao.Substring(0, 4),
                    Hora = l.hr_Operacao.Insert(2, ":"),
                    Operador = l.Operador.dsc_Nome,
                    Descricao = l.dsc_Operacao
                }
            );

        // Counted before Skip/Take so the total covers every match, e.g. 57 matches with start 20
        // and limit 10 still reports 57.
        var total = await response.CountAsync(cancellationToken);
        // Paging needs both values; if either is null, every matching row is returned.
        if (start.HasValue && limit.HasValue)
        {
            // The id tiebreaker in the ordering keeps entries with the same date and hour in a
            // fixed order, so consecutive pages neither repeat nor skip rows.
            return new Tuple<List<LogOperacaoRelatorio>, int>(
                await response.Skip(start.Value).Take(limit.Value).ToListAsync(cancellationToken),
                total
            );
        }

        return new Tuple<List<LogOperacaoRelatorio>, int>(
            await response.ToListAsync(cancellationToken),
            total
        );
    }
}
