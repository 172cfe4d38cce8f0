/*
 * Answers GetTotalByDepartamentoQuery by asking the people repository for the department's count
 * and wrapping it in the Result inherited from BaseHandler.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Departamentos.Queries.GetTotalByDepartamento
{
	internal class GetTotalByDepartamentoQueryHandler : BaseHandler<object>, IQueryHandler<GetTotalByDepartamentoQuery, object>
	{
		private IPessoasRepository _pessoasRepository;

		public GetTotalByDepartamentoQueryHandler(IPessoasRepository pessoasRepository)
		{
			_pessoasRepository = pessoasRepository;
		}

		public async Task<Result<object>> Handle(GetTotalByDepartamentoQuery request, CancellationToken cancellationToken)
		{
			var result = Result;
			int totalPessoas = await _pessoasRepository.GetTotalPessoasPorDepartamentoAsync(request.ID, cancellationToken);

			// Dados becomes an anonymous object. For example, a count of 7 yields { totalPessoas =
			// 7 }, so callers see a single named property.
			result.Dados = new { totalPessoas };
			// Success and status 200 are set with no condition. An exception from the repository
			// call propagates instead of reaching these lines.
			Result.Sucesso = true;
			Result.StatusCode = 200;

			return Result;
		}
	}
}
