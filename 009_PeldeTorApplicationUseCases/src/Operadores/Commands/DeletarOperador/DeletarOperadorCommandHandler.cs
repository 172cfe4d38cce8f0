/*
 * Deletes an operator through the shared DeleteHandler, with OperadorNaoEncontrado as its error
 * when the operator is not found. After a successful delete, it logs the deletion under the
 * Operadores function.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.DomainMessages.Logs.Operadores;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.DeletarOperador
{
    internal class DeletarOperadorCommandHandler : DeleteHandler<Operador, DeletarOperadorCommand, IOperadoresRepository>
    {
        public DeletarOperadorCommandHandler(IOperadoresRepository operadoresRepository) : base(operadoresRepository, OperadoresErrors.OperadorNaoEncontrado)
        {
        }

        public override async Task<Result> Handle(DeletarOperadorCommand request, CancellationToken cancellationToken)
        {
            var result = await base.Handle(request, cancellationToken);

            // The log uses request.ID because, unlike create and update, the base result here
            // carries no entity. A failed delete is returned without a log entry.
            if (result.Sucesso)
                _repository.AddLogsOperacao(new List<string>() { OperadoresLogOperacao.OperadorDeletado(request.ID) }, Domain.Enums.FuncoesEnum.Operadores, null);

            return result;
        }
    }
}
