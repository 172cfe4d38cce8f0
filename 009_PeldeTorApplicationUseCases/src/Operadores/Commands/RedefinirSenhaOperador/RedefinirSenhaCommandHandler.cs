/*
 * Changes the password of the operator whose ID the operators repository returns from
 * GetOperadorID. The command carries no ID, so the request cannot choose whose password changes.
 * The handler loads that operator and passes senhaNova to the entity's AtualizarSenha. It then
 * marks the inherited Result as a success with status 200, adds one operation log entry and
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Logs.Operadores;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.RedefinirSenhaOperador;
internal class RedefinirSenhaCommandHandler : BaseHandler, ICommandHandler<RedefinirSenhaCommand>
{
    private readonly IOperadoresRepository _operadoresRepository;
    public RedefinirSenhaCommandHandler(IOperadoresRepository operadoresRepository)
    {
        _operadoresRepository = operadoresRepository;
    }

    public async Task<Result> Handle(RedefinirSenhaCommand request, CancellationToken cancellationToken)
    {
        var operador = await _operadoresRepository.GetByIdAsync(_operadoresRepository.GetOperadorID(), cancellationToken);

        operador.AtualizarSenha(request.senhaNova);

        Result.Sucesso = true;
        Result.StatusCode = 200;

        // The log entry is written only after the result has been set to success, and its message
        // from OperadoresLogOperacao takes no arguments.
        _operadoresRepository.AddLogsOperacao(new List<string> { OperadoresLogOperacao.OperadorRedefiniuSenha() });
        return Result;
    }
}
