/*
 * Logs out the current operator and records the logout in the operation log. The handler reads the
 * operator's name and ID from IOperadoresRepository, calls LogOutOperador, marks the inherited
 * Result as successful, then writes one log line tagged OPERADOR_LOGOUT. The command carries no
 * data, so the repository supplies the operator and session.
 */
using MediatR;
using System.Collections.Concurrent;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Logs.Operadores;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Auth.Commands.LogOut;
internal class LogOutCommandHandler : BaseHandler, ICommandHandler<LogOutCommand>
{
    private readonly IOperadoresRepository _operadoresRepository;

    public LogOutCommandHandler(IOperadoresRepository operadoresRepository)
    {
        _operadoresRepository = operadoresRepository;
    }

    public async Task<Result> Handle(LogOutCommand request, CancellationToken cancellationToken)
    {
        // Name and ID are read before LogOutOperador runs, so the log line names the operator who
        // is leaving. The ID may be null and is passed to the log unchanged.
        string operadorLogado = _operadoresRepository.GetOperador();
        int? operadorIDLogado = _operadoresRepository.GetOperadorID();

        _operadoresRepository.LogOutOperador();
        // Result is the shared object from BaseHandler. It is flagged here and returned unchanged
        // after the log write.
        Result.Sucesso = true;

        _operadoresRepository.AddLogsOperacao(new List<string> { OperadoresLogOperacao.OperadorDeslogado(operadorLogado) },
                                        FuncoesEnum.OPERADOR_LOGOUT,
                                        operadorIDLogado);
        return Result;
    }
}
