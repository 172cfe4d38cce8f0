/*
 * Holds optional text filters plus start and limit, which are passed unchanged to the repository
 * to page the results.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Application.Use_Cases.Veiculos.Queries.FiltrarVeiculos;

public record FiltrarVeiculosQuery : Interfaces.IQuery<List<Veiculo>>
{
    public string? placa { get; set; }
    public string? marca { get; set; }
    public string? cor { get; set; }
    public string? modelo { get; set; }
    public int start { get; set; }
    public int limit { get; set; }
}
