/*
 * Carries the filter values for an access-log report. Its handler passes every property unchanged,
 * in declaration order, to the repository's log filter and gets back a list of report rows.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Models.LogAcesso;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.FiltrarLogsDeAcesso;

public record FiltrarLogsDeAcessoQuery : IQuery<List<LogAcessoRelatorio>>
{
    public string dataInicial { get; set; }
    public string dataFinal { get; set; }
    public string? horaInicial { get; set; }
    public string? horaFinal { get; set; }
    public string? PIN { get; set; }
    public int? area { get; set; }
    /// <summary>
    /// Both flags are forwarded exactly as given, and the handler applies no default for either.
    /// </summary>
    public bool funcionarios { get; set; }
    public bool visitantes { get; set; }
    public int? start { get; set; }
    public int? limit { get; set; }
    public string? id_Empresa { get; set; }
    public string? id_Categoria { get; set; }
    public string? id_Departamento { get; set; }
}
