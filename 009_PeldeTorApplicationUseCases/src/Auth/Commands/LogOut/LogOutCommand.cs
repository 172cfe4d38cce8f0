/*
 * Defines the logout request, which carries no data and returns only a plain Result.
 */
using PeldeTor.Domain.DomainMessages.Logs.Operadores;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.Auth.Commands.LogOut;

public record LogOutCommand : Interfaces.ICommand
{
}
