/*
 * Fetches one department through the shared GetByIDHandler, which is given
 * DepartamentoNaoEncontrado as its error. It logs the read only on success.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.DomainMessages.LogOperacao.Departamentos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Departamentos.Queries.GetDepartamentoByID
{
	internal class GetDepartamentoByIDQueryHandler : GetByIDHandler<Departamento, GetDepartamentoByIDQuery, IDepartamentosRepository>
	{
		public GetDepartamentoByIDQueryHandler(IDepartamentosRepository departamentosRepository) : base(departamentosRepository, DepartamentosErrors.DepartamentoNaoEncontrado)
		{
		}

		public override async Task<Result<Departamento>> Handle(GetDepartamentoByIDQuery request, CancellationToken cancellationToken)
		{
			var result = await base.Handle(request, cancellationToken);

			// Dados is read only after Sucesso is true, so a failed lookup never touches it. The
			// log entry records the department's id_Departamento and dsc_Departamento.
			if (result.Sucesso)
				this._repository.AddLogsOperacao(new List<string> { DepartamentosLogOperacao.GetByIDFeito(result.Dados.id_Departamento, result.Dados.dsc_Departamento) }, FuncoesEnum.Departamentos);

			return result;
		}
	}
}
