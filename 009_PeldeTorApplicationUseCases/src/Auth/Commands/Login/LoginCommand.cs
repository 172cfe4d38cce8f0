/*
 * Holds the user name and password for a login request. The result is a list of Funcao.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.Auth.Commands.Login;

public record LoginCommand : Interfaces.ICommand<List<Funcao>>
{   
    public string usuario { get; set; } = null!;
    public string senha { get; set; } = null!;
}
