/*
 * Carries the fields for registering a new vehicle and turns them into a domain entity through
 * Veiculo.Create.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Application.Use_Cases.Veiculos.Commands.AdicionarVeiculo;

public record AdicionarVeiculoCommand : Interfaces.ICommand<Veiculo>
{
    public string Placa { get; set; }
    public string Marca { get; set; }
    public string Modelo { get; set; }
    public string Cor { get; set; }
    public Domain.Interfaces.Domain.IBaseEntity ToEntity()
    {
        // Passes 0 as the identifier, where the update command passes its own ID.
        return Veiculo.Create(0, Placa, Marca, Modelo, Cor);
    }
}
