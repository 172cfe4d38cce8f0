/*
 * Rejects GetAllDepartamentosQuery unless the current operator may read Departamentos. The rule
 * targets the whole query, which has no fields.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Departamentos.Queries.GetAllDepartamentos
{
	public class GetAllDepartamentosQueryValidator : AbstractValidator<GetAllDepartamentosQuery>
	{
		public GetAllDepartamentosQueryValidator(IOperadoresRepository operadoresRepository)
		{
			RuleFor(d => d).MustAsync(async (departamento, _) =>
			{
				return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Departamentos);
			}).WithMessage(DepartamentosErrors.NaoPodeLerDepartamentos(operadoresRepository.GetOperador()));
		}
	}
}
