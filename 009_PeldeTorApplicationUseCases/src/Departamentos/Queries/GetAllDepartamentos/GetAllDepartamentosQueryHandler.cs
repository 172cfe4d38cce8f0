/*
 * Lists all departments through the shared GetAllHandler, which is given
 * NenhumDepartamentoCadastrado as its error. It writes an operation log entry only when the
 * listing succeeds.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.DomainMessages.LogOperacao.Departamentos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Departamentos.Queries.GetAllDepartamentos
{
	internal class GetAllDepartamentosQueryHandler : GetAllHandler<Departamento, GetAllDepartamentosQuery, IDepartamentosRepository>
	{
		public GetAllDepartamentosQueryHandler(IDepartamentosRepository departamentosRepository) : base(departamentosRepository, DepartamentosErrors.NenhumDepartamentoCadastrado)
		{
		}

		public override async Task<Result<List<Departamento>>> Handle(GetAllDepartamentosQuery request, CancellationToken cancellationToken)
		{
			var result = await base.Handle(request, cancellationToken);

			// A failed result skips logging and is returned unchanged. On success, one GetAllFeito
			// message is logged under the Departamentos function, and the same result is then
			// returned.
			if (result.Sucesso)
				this._repository.AddLogsOperacao(new List<string> { DepartamentosLogOperacao.GetAllFeito() }, FuncoesEnum.Departamentos);

			return result;
		}
	}
}
