/*
 * Carries an existing vehicle's ID and new field values, and turns them into a domain entity with
 * that ID.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Application.Use_Cases.Veiculos.Commands.AtualizarVeiculo;

public record AtualizarVeiculoCommand : Interfaces.ICommand<Veiculo>
{
    public int ID { get; set; }
    public string Placa { get; set; }
    public string Marca { get; set; }
    public string Modelo { get; set; }
    public string Cor { get; set; }
    public Domain.Interfaces.Domain.IBaseEntity ToEntity()
    {
        // The ID goes into the entity so that the update and uniqueness checks can find the stored
        // record.
        return Veiculo.Create(ID, Placa, Marca, Modelo, Cor);
    }
}
