/*
 * Holds the ID of the vehicle to delete.
 */
namespace PeldeTor.Application.Use_Cases.Veiculos.Commands.DeletarVeiculo;

public record DeletarVeiculoCommand : Interfaces.ICommand
{
    public int ID { get; set; }
}
