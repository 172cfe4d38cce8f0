/*
 * Fetches one company by ID. The validator requires read permission for Empresas. The handler runs
 * the generic by-ID handler with EmpresaNaoEncontrada as its error. On success it logs the found
 * company's id and description.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;
using PeldeTor.Domain.DomainMessages.Errors.Empresa;

namespace PeldeTor.Application.Use_Cases.Empresas.Queries.GetEmpresaByID
{ 
	internal class GetEmpresaByIDQueryHandler : GetByIDHandler<
		Empresa,
		GetEmpresaByIDQuery,
		IEmpresasRepository>
	{
		public GetEmpresaByIDQueryHandler(
			IEmpresasRepository empresasRepository
			) : base(empresasRepository, EmpresasErrors.EmpresaNaoEncontrada)
		{

		}

		public override async Task<Result<Empresa>> Handle(GetEmpresaByIDQuery request, CancellationToken cancellationToken)
		{
			var result = await base.Handle(request, cancellationToken);
			// Only a successful result carries Dados, which is why the log line dereferences it
			// with ! here.
			if (result.Sucesso)
			{
				_repository.AddLogsOperacao(new List<string>
				{
					PeldeTor.Domain.DomainMessages.LogOperacao.Empresas.EmpresasLogOperacao.GetByIDFeito(result.Dados!.id_Empresa, result.Dados.dsc_Empresa)
				}, FuncoesEnum.Empresas);
			}
			return result;
		}
	}

	public class GetEmpresaByIDQueryValidator : AbstractValidator<GetEmpresaByIDQuery>
	{
		public GetEmpresaByIDQueryValidator(IOperadoresRepository operadoresRepository)
		{
			// Same read-permission check as the get-all query, and the error text is likewise
			// built once when the validator is constructed.
			RuleFor(e => e)
				.MustAsync(async (GetEmpresaByIDQuery empresa, CancellationToken _) =>
				{
					return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Empresas);
				}).WithMessage(EmpresasErrors.NaoPodeLerEmpresas(operadoresRepository.GetOperador())!)
					.WithSeverity(Severity.Error);
		}
    }
}
