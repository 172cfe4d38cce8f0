/*
 * Creates a company. The validator first checks that the current operator may include companies,
 * and that the description is non-null and accepted by the repository. The handler then lets the
 * generic create handler persist the entity. On success it records one operation-log line built
 * from the saved company's description, active flag and observation.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Empresa;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Empresas.Commands.CriarEmpresa
{
	public record CriarEmpresaCommand : ICommand<Empresa>
	{
		public string dsc_Empresa { get; set; } = null!;
		public short ind_Ativo { get; set; }
		public string? dsc_Observacao { get; set; }

		/// <summary>
		/// Builds the domain entity from the three command fields through Empresa.Create and
		/// returns it typed as IBaseEntity.
		/// </summary>
		public IBaseEntity ToEntity()
		{
			return Empresa.Create(
				dsc_Empresa,
				ind_Ativo,
				dsc_Observacao
				);
		}
	}

	internal class CriarEmpresaCommandHandler : CreateHandler<
		Empresa,
		CriarEmpresaCommand,
		IEmpresasRepository>
	{
		public CriarEmpresaCommandHandler(
			IEmpresasRepository empresasRepository
			) : base(empresasRepository)
		{

		}

		public override async Task<Result<Empresa>> Handle(CriarEmpresaCommand request, CancellationToken cancellationToken)
		{
			var result = await base.Handle(request, cancellationToken);
			// Logging happens only after a successful base result, which is why Dados is read with
			// ! inside this branch.
			if(result.Sucesso)
			{
				_repository.AddLogsOperacao(new List<string>
				{
					PeldeTor.Domain.DomainMessages.LogOperacao.Empresas.EmpresasLogOperacao.EmpresaCriada(result.Dados!.dsc_Empresa, result.Dados!.ind_Ativo, result.Dados!.dsc_Observacao)
				}, FuncoesEnum.Empresas);
			}
			return result;
		}
	}

	public class CriarEmpresaCommandValidator : AbstractValidator<CriarEmpresaCommand>
	{
		public CriarEmpresaCommandValidator(IOperadoresRepository operadoresRepository, IEmpresasRepository empresasRepository)
		{
			// The error text is formatted once, when the validator is built, from what
			// GetOperador() returns at that moment, not per request.
			RuleFor(e => e)
				.MustAsync(async (CriarEmpresaCommand empresa, CancellationToken _) =>
				{
					return await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.Empresas);
				}).WithMessage(EmpresasErrors.NaoPodeCriarEmpresas(operadoresRepository.GetOperador())!)
					.WithSeverity(Severity.Error);

			RuleFor(e => e.dsc_Empresa)
				.MustAsync(async (string? empresa, CancellationToken _) =>
				{
					// A null description fails this rule and is also reported with the
					// DescricaoJaExiste message.
					return empresa != null && await empresasRepository.ValidarDescricaoAsync(empresa, null, _);
				}).WithMessage(e => EmpresasErrors.DescricaoJaExiste(e.dsc_Empresa)!)
					.WithSeverity(Severity.Error);
		}
	}
}
