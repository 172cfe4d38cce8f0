/*
 * Rejects GetDepartamentoByIDQuery unless the current operator may read Departamentos. The ID
 * itself is not checked here.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Departamentos.Queries.GetDepartamentoByID
{
	public class GetDepartamentoByIDQueryValidator : AbstractValidator<GetDepartamentoByIDQuery>
	{
		public GetDepartamentoByIDQueryValidator(IOperadoresRepository operadoresRepository)
		{
			RuleFor(d => d).MustAsync(async (departamento, _) =>
			{
				return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Departamentos);
			}).WithMessage(DepartamentosErrors.NaoPodeLerDepartamentos(operadoresRepository.GetOperador()));
		}
	}
}
