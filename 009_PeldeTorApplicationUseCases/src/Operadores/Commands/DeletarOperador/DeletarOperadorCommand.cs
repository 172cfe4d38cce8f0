/*
 * Carries only the ID of the operator to delete. Calling ToEntity on it throws
 * NotSupportedException.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.DeletarOperador;
public record DeletarOperadorCommand : ICommand
{
    public int ID { get; set; }

    public IBaseEntity ToEntity()
    {
        throw new NotSupportedException();
    }
}
