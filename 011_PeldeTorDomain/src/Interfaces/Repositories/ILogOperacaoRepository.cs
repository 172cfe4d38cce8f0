/*
 * Operation-log repository that adds one paged query filtered by dates, hours, operator and
 * function, returning rows and an int in a tuple.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.LogOperacao;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface ILogOperacaoRepository : IBaseRepository<LogOperacao>
    {
        Task<Tuple<List<LogOperacaoRelatorio>, int>> FiltrarLogsAsync(string? dataInicial, string? dataFinal, string? horaInicial, string? horaFinal, int? operador, int? funcao, int? start, int? limit, CancellationToken cancellationToken);
    }
}
