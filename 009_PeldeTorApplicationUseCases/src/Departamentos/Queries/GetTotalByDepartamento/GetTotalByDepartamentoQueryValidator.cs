/*
 * Rejects GetTotalByDepartamentoQuery unless the current operator may read Departamentos.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Departamentos.Queries.GetTotalByDepartamento
{
	public class GetTotalByDepartamentoQueryValidator : AbstractValidator<GetTotalByDepartamentoQuery>
	{
		/// <summary>
		/// This constructor adds no rules, so a validator built with it accepts every query.
		/// </summary>
		public GetTotalByDepartamentoQueryValidator()
		{
		}

		/// <summary>
		/// Chains to the empty constructor, then adds the read-permission rule. Its message is
		/// fixed at construction from GetOperador.
		/// </summary>
		public GetTotalByDepartamentoQueryValidator(IOperadoresRepository operadoresRepository) : this()
		{
			RuleFor(d => d).MustAsync(async (departamento, _) =>
			{
				return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Departamentos);
			}).WithMessage(DepartamentosErrors.NaoPodeLerDepartamentos(operadoresRepository.GetOperador()));
		}
	}
}
