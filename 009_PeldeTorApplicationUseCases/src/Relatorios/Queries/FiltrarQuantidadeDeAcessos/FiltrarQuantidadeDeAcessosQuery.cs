/*
 * Request record for the access-count report, with optional date and time bounds and an optional
 * filter type paired with its string value, read by the validator and handler.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Models.Relatorios;

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.FiltrarQuantidadeDeAcessos;

public record FiltrarQuantidadeDeAcessosQuery : IQuery<List<QuantidadeAcessos>>
{
    public string? dataInicial { get; set; }
    public string? dataFinal { get; set; }
    public string? horaInicial { get; set; }
    public string? horaFinal { get; set; }
    public QuantidadeAcessosEnum? tipoFiltro { get; set; }
    public string? filtro { get; set; }
    /// <summary>
    /// Not nullable, so an omitted value arrives as false.
    /// </summary>
    public bool acessoUnico { get; set; }
}
