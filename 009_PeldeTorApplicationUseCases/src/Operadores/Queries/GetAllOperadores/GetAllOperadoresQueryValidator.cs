/*
 * Rejects the operator-list query unless the repository's VerificarPermissaoLerAsync approves
 * GERENCIAR_OPERADOR for the current operator. The error message is a plain string, built once
 * when the validator is constructed, using whatever GetOperador returned at that moment.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Operadores.Queries.GetAllOperadores;
public class GetAllOperadoresQueryValidator : AbstractValidator<GetAllOperadoresQuery>
{
    public GetAllOperadoresQueryValidator(IOperadoresRepository operadoresRepository)
    {
        // RuleFor(o => o) targets the whole query, which has no properties of its own to validate.
        RuleFor(o => o)
            .MustAsync(async (GetAllOperadoresQuery, _) =>
            {
                return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.GERENCIAR_OPERADOR);
            })
            .WithMessage(OperadoresErrors.OperadorNaoPodeLerOperadores(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
