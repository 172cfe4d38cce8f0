/*
 * Validates AtualizarEmpresaCommand with two rules. The current operator must have change
 * permission on Empresas, and the repository must accept the description for the given ID.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Empresa;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Empresas.Commands.AtualizarEmpresa
{
	public class AtualizarEmpresaCommandValidator : AbstractValidator<AtualizarEmpresaCommand>
    {
		public AtualizarEmpresaCommandValidator(IOperadoresRepository operadoresRepository, IEmpresasRepository empresasRepository)
		{
			RuleFor(e => e).MustAsync(async (empresa, _) =>
			{
				return await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Empresas);
			}).WithMessage(EmpresasErrors.NaoPodeAlterarEmpresas(operadoresRepository.GetOperador()));

			RuleFor(e => e).MustAsync(async (empresa, _) =>
			{
				// A null command fails this rule without calling the repository.
				bool validacao = empresa != null;

				if (validacao)
				{
					// The command's ID goes along with the description, and the rule's
					// cancellation token is passed through.
					validacao = await empresasRepository.ValidarDescricaoAsync(empresa.dsc_Empresa, empresa.ID, _);
				}

				return validacao;

			}).WithMessage(e => EmpresasErrors.DescricaoJaExiste(e.dsc_Empresa));
		}
	}
}
