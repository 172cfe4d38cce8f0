/*
 * Request data for an operator's password change: the current password, the new password and a
 * repeated confirmation of it, passed to the command handler.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.RedefinirSenhaOperador;
public record RedefinirSenhaCommand()
    : ICommand
{
    public string senhaAtual {  get; set; }
    public string senhaNova {  get; set; }
    public string senhaNovaConfirmar {  get; set; }
    public IBaseEntity ToEntity()
    {
        throw new NotImplementedException();
    }
}
