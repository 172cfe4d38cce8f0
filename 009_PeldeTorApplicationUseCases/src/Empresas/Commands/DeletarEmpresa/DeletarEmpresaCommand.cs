/*
 * Deletes a company after moving its people. The validator requires delete permission and, when a
 * replacement company is given, checks that it differs from the deleted one and exists. The
 * handler reassigns people from ID to ID_NovaEmpresa, runs the generic delete and logs the deleted
 * ID on success. The command also carries a DeletarEmpresaEvent, which EmpresaEventsHandler
 * handles by removing person-filter cache keys.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Empresas.Events.DeletarEmpresa;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Empresa;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Empresas.Commands.DeletarEmpresa
{
	public record DeletarEmpresaCommand : ICommand, IPublishEvent
	{
		public int ID { get; set; }
		/// <summary>
		/// Optional: when null, the existence check below is skipped and null is passed on to the
		/// people reassignment.
		/// </summary>
		public int? ID_NovaEmpresa { get; set; }
		public INotification Event { get; set; } = new DeletarEmpresaEvent();
	}

	internal class DeletarEmpresaCommandHandler : DeleteHandler<
		Empresa,
		DeletarEmpresaCommand, 
		IEmpresasRepository>
	{
		private readonly IPessoasRepository _pessoasRepository;
		public DeletarEmpresaCommandHandler(
			IEmpresasRepository empresasRepository,
			IPessoasRepository pessoasRepository
		) : base(empresasRepository, EmpresasErrors.EmpresaNaoEncontrada)
		{
			_pessoasRepository = pessoasRepository;
		}

		public override async Task<Result> Handle(DeletarEmpresaCommand request, CancellationToken cancellationToken)
		{
			// People are reassigned first, before the base delete runs, and this call happens
			// whatever base.Handle returns afterwards.
			await _pessoasRepository.MudarPessoasEmpresaAsync(request.ID, request.ID_NovaEmpresa);

			var result = await base.Handle(request, cancellationToken);
			if (result.Sucesso)
			{
				_repository.AddLogsOperacao(new List<string>
				{
					PeldeTor.Domain.DomainMessages.LogOperacao.Empresas.EmpresasLogOperacao.EmpresaDeletada(request.ID)
				}, FuncoesEnum.Empresas);				
			}
			return result;
		}
	}

	public class DeletarEmpresaCommandValidator : AbstractValidator<DeletarEmpresaCommand>
	{
		public DeletarEmpresaCommandValidator(
			IOperadoresRepository operadoresRepository,
			IEmpresasRepository empresasRepository
			)
		{
			RuleFor(e => e)
				.MustAsync(async (DeletarEmpresaCommand empresa, CancellationToken _) =>
				{
					return await operadoresRepository.VerificarPermissaoDeletarAsync(FuncoesEnum.Empresas);
				}).WithMessage(EmpresasErrors.NaoPodeDeletarEmpresas(operadoresRepository.GetOperador())!)
					.WithSeverity(Severity.Error);

			// Example: ID 5 with ID_NovaEmpresa 5 fails, and ID_NovaEmpresa 7 passes only if
			// AnyAsync finds company 7.
			When(r => r.ID_NovaEmpresa.HasValue, () =>
			{
				RuleFor(e => e)
					.MustAsync(async (DeletarEmpresaCommand empresa, CancellationToken _) =>
					{
						// The target must differ from the company being deleted.
						return empresa.ID_NovaEmpresa != empresa.ID
							&& await empresasRepository.AnyAsync(e => e.id_Empresa == empresa.ID_NovaEmpresa, _);
					}).WithMessage(e => EmpresasErrors.EmpresaNaoEncontrada(e.ID_NovaEmpresa)!)
						.WithSeverity(Severity.Error);
			});
		}
	}
}
