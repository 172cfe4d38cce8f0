/*
 * Runs AtualizarDepartamentoCommand through the generic UpdateHandler base, passing it the
 * departamentos repository and the DepartamentoNaoEncontrado error. After the base call returns, a
 * successful result triggers one operation-log entry under FuncoesEnum.Departamentos. Unsuccessful
 * results come back unchanged and unlogged.
 */
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.DomainMessages.LogOperacao.Departamentos;
using PeldeTor.Domain.Enums;

namespace PeldeTor.Application.Use_Cases.Departamentos.Commands.AtualizarDepartamento
{
    internal class AtualizarDepartamentoCommandHandler : UpdateHandler<Departamento, AtualizarDepartamentoCommand, IDepartamentosRepository>
	{
        public AtualizarDepartamentoCommandHandler(IDepartamentosRepository departamentosRepository): 
            base(departamentosRepository, DepartamentosErrors.DepartamentoNaoEncontrado)
        {
        }

        public override async Task<Result<Departamento>> Handle(AtualizarDepartamentoCommand request, CancellationToken cancellationToken)
        {
            var result = await base.Handle( request, cancellationToken );
			if (result.Sucesso)
			{
				// The log values come from result.Dados, the entity the base returned, so they
				// include id_Departamento, dsc_Departamento and ind_Ativo. Sucesso is checked
				// first because this line reads Dados.
				_repository.AddLogsOperacao(new List<string> { DepartamentosLogOperacao.DepartamentoAtualizado(result.Dados.id_Departamento, result.Dados.dsc_Departamento, result.Dados.ind_Ativo) }, FuncoesEnum.Departamentos);
			}
			return result;
		}
    }
}
