/*
 * Request record for the operation-log report, with optional date, time, operator and function
 * filters and start/limit paging, all nullable and passed unchanged to the repository by its
 * handler.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Models.LogOperacao;

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.FiltrarLogsDeOperacao;

public record FiltrarLogsDeOperacaoQuery : IQuery<List<LogOperacaoRelatorio>>
{
    public string? dataInicial { get; set; }
    public string? dataFinal { get; set; }
    public string? horaInicial { get; set; }
    public string? horaFinal { get; set; }
    public int? operador { get; set; }
    public int? funcao { get; set; }
    public int? start { get; set; }
    public int? limit { get; set; }
}
