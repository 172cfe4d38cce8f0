/*
 * Lists all companies. The validator requires read permission for the Empresas function. The
 * handler delegates to the generic get-all handler, passing NenhumaEmpresaCadastrada as its error.
 * It logs a single GetAllFeito entry only when the result succeeds.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Empresa;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Empresas.Queries.GetAllEmpresas
{
	public record GetAllEmpresasQuery : IQuery<List<Empresa>>;

	internal class GetAllEmpresasQueryHandler : GetAllHandler<
		Empresa,
		GetAllEmpresasQuery, 
		IEmpresasRepository>
	{
		public GetAllEmpresasQueryHandler(
			IEmpresasRepository empresasRepository
			) : base(empresasRepository, EmpresasErrors.NenhumaEmpresaCadastrada)
		{

		}

		public override async Task<Result<List<Empresa>>> Handle(GetAllEmpresasQuery request, CancellationToken cancellationToken)
		{
			var result = await base.Handle(request, cancellationToken);
			// Failed results are returned unchanged and leave no operation log.
			if (result.Sucesso)
			{
				_repository.AddLogsOperacao(new List<string>
				{
					PeldeTor.Domain.DomainMessages.LogOperacao.Empresas.EmpresasLogOperacao.GetAllFeito()
				}, FuncoesEnum.Empresas);
			}
			return result;
		}
	}

	public class GetAllEmpresasQueryValidator : AbstractValidator<GetAllEmpresasQuery>
	{
		public GetAllEmpresasQueryValidator(IOperadoresRepository operadoresRepository)
		{
			// RuleFor(e => e) validates the whole query object. The permission message is built
			// once at construction, from the operator returned at that time.
			RuleFor(e => e)
				.MustAsync(async (GetAllEmpresasQuery empresa, CancellationToken _) =>
				{
					return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Empresas);
				}).WithMessage(EmpresasErrors.NaoPodeLerEmpresas(operadoresRepository.GetOperador())!)
					.WithSeverity(Severity.Error);
		}
	}
}
