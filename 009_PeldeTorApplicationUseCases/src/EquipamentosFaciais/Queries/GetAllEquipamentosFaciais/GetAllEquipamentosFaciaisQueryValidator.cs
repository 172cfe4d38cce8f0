/*
 * Validates the get-all facial equipment query with one rule. The current operator must have read
 * permission on the Facial_Alterar function, or an error-severity message naming the operator is
 * produced.
 */
using FluentValidation;
using System.Threading;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Queries.GetAllEquipamentosFaciais;

public class GetAllEquipamentosFaciaisQueryValidator : AbstractValidator<GetAllEquipamentosFaciaisQuery>
{
    public GetAllEquipamentosFaciaisQueryValidator(IOperadoresRepository operadoresRepository)
    {
        // The rule targets the whole query object because it checks only the operator and no query
        // field.
        RuleFor(f => f)
                .MustAsync(async (GetAllEquipamentosFaciaisQuery facial, CancellationToken _) =>
                {
                    // The message text is built when the validator is constructed, so GetOperador
                    // is called once per validator instance.
                    return await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Facial_Alterar);
                })
            .WithSeverity(Severity.Error)
            .WithMessage(FacialErrors.NaoPodeLerFaciais(operadoresRepository.GetOperador()));

    }
}
