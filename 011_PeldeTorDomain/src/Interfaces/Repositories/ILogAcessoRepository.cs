/*
 * Access-log repository that covers paged filtered reports, daily and monthly totals, totals by
 * filter type, and access counts. It also stores recovered logs, gives the latest log time for a
 * device, and logs a withdrawal.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Models.LogAcesso;
using PeldeTor.Domain.Models.Relatorios;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface ILogAcessoRepository : IBaseRepository<LogAcesso>
    {
        /// <summary>
        /// Dates and hours are optional strings, while company, category and department ids are
        /// plain strings. Start and limit page the result, and the tuple pairs the rows with an
        /// int.
        /// </summary>
        Task<Tuple<List<LogAcessoRelatorio>, int>> FiltrarLogsAsync(string? dataInicial, string? dataFinal, string? horaInicial, string? horaFinal, string? PIN, int? area, bool funcionarios, bool visitantes, int? start, int? limit, string id_Empresa, string id_Categoria, string id_Departamento, CancellationToken cancellationToken);
        Task<int> GetTotalAcessosDoDiaAsync(CancellationToken cancellationToken);
        Task<int> GetTotalAcessosDoMesAsync(CancellationToken cancellationToken);
        Task<List<TotalTiposDeAcesso>> GetTotalTiposDeAcessoAsync(TipoFiltroEnum filtro, CancellationToken cancellationToken);
        /// <summary>
        /// tipoFiltro picks a QuantidadeAcessosEnum grouping and filtro is optional text;
        /// acessoUnico is a separate flag.
        /// </summary>
        Task<List<QuantidadeAcessos>> FiltrarQuantidadeDeAcessosAsync(string? dataInicial, string? dataFinal, string? horaInicial, string? horaFinal, QuantidadeAcessosEnum? tipoFiltro, string? filtro, bool acessoUnico, CancellationToken cancellationToken);
        Task GravarLogsRecuperadosAsync(List<RecuperarLogAcesso> logs, CancellationToken cancellationToken);
        /// <summary>
        /// The latest log time for a device comes back as a string.
        /// </summary>
        Task<string> GetDataHoraUltimoLogAsync(int id_Facial, CancellationToken cancellationToken);
        /// <summary>
        /// Takes PIN, card, area and facial ids and returns a Task, despite having no Async suffix.
        /// </summary>
        Task LogarDesistenciaAcesso(string PIN, int id_Cartao, int id_Area, int id_Facial, CancellationToken cancellationToken);
    }
}
