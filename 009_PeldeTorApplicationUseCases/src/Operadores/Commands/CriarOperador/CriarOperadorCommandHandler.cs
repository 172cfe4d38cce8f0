/*
 * Creates an operator through the shared CreateHandler. After a successful create, it adds one
 * operation log entry under the Operadores function that names the new operator.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Logs.Operadores;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.CriarOperador
{
    internal class CriarOperadorCommandHandler : CreateHandler<Operador, CriarOperadorCommand, IOperadoresRepository>
    {
        public CriarOperadorCommandHandler(IOperadoresRepository operadoresRepository) : base(operadoresRepository)
        {
        }

        public override async Task<Result<Operador>> Handle(CriarOperadorCommand request, CancellationToken cancellationToken)
        {
            var result = await base.Handle(request, cancellationToken);
            // Logging runs only when the result succeeds. Its values come from result.Dados, the
            // entity the base handler returned, and the entry holds no ID, unlike the update log.
            if(result.Sucesso)
                _repository.AddLogsOperacao(new List<string>() { OperadoresLogOperacao.OperadorCriado(result.Dados.dsc_Nome, result.Dados.dsc_Descricao, result.Dados.ind_Ativo, result.Dados.ind_Coacao) }, Domain.Enums.FuncoesEnum.Operadores, null);
            return result;
        }
    }
}
