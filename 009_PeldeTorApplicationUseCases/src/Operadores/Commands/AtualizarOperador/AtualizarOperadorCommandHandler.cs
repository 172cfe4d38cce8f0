/*
 * Updates an operator through the shared UpdateHandler, which is given OperadorIDNaoEncontrado as
 * its error when the ID is not found. When the update succeeds, the handler also writes one
 * operation log entry under the Operadores function.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.DomainMessages.Logs.Operadores;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.AtualizarOperador
{
    internal class AtualizarOperadorCommandHandler : UpdateHandler<Operador, AtualizarOperadorCommand, IOperadoresRepository>
    {
        public AtualizarOperadorCommandHandler(IOperadoresRepository operadoresRepository) : base(operadoresRepository, OperadoresErrors.OperadorIDNaoEncontrado)
        {
        }

        public override async Task<Result<Operador>> Handle(AtualizarOperadorCommand request, CancellationToken cancellationToken)
        {

            var result = await base.Handle(request, cancellationToken);

            // A failed result is returned unchanged and nothing is logged. The log text comes from
            // result.Dados, the entity returned by the base handler, and not from the request, and
            // it includes id_Operador.
            if (result.Sucesso)
                _repository.AddLogsOperacao(new List<string>() { OperadoresLogOperacao.OperadorAlterado(result.Dados.dsc_Nome, result.Dados.dsc_Descricao, result.Dados.ind_Ativo, result.Dados.ind_Coacao, result.Dados.id_Operador) }, Domain.Enums.FuncoesEnum.Operadores, null);

            return result;
        }
    }
}
