/*
 * Updates a company through the shared UpdateHandler, which is given EmpresaNaoEncontrada as its
 * error. It logs the change only when the update succeeds.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Empresa;
using PeldeTor.Domain.DomainMessages.LogOperacao.Empresas;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Empresas.Commands.AtualizarEmpresa
{
	internal class AtualizarEmpresaCommandHandler : UpdateHandler<Empresa, AtualizarEmpresaCommand, IEmpresasRepository>
	{
		public AtualizarEmpresaCommandHandler(IEmpresasRepository empresasRepository) : base(empresasRepository, EmpresasErrors.EmpresaNaoEncontrada)
		{
		}

		public override async Task<Result<Empresa>> Handle(AtualizarEmpresaCommand request, CancellationToken cancellationToken)
		{
			var result = await base.Handle(request, cancellationToken);

			// The log entry takes its values from the returned Empresa rather than the request:
			// id_Empresa, dsc_Empresa, ind_Ativo and dsc_Observacao, under Empresas. A failure
			// returns unlogged.
			if (result.Sucesso)
				this._repository.AddLogsOperacao(new List<string> { EmpresasLogOperacao.EmpresaAtualizada(result.Dados.id_Empresa, result.Dados.dsc_Empresa, result.Dados.ind_Ativo, result.Dados.dsc_Observacao) }, FuncoesEnum.Empresas);

			return result;
		}
	}
}
