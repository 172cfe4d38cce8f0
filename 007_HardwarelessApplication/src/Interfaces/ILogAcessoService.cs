/*
 * Declares recording one access log entry under a given sistema string.
 */
namespace Hardwareless.Application.Interfaces;

public interface ILogAcessoService
{
    Task GravarLogAccesso(Domain.Entities.LogAcesso acesso, string sistema);
}
