/*
 * Lets a filter query through only if the current operator has read permission on the vehicles
 * function, and otherwise reports an error naming the operator.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Veiculos;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Veiculos.Queries.FiltrarVeiculos;

public class FiltrarVeiculosQueryValidator : AbstractValidator<FiltrarVeiculosQuery>
{
    public FiltrarVeiculosQueryValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(v => v)
            .MustAsync(async (veiculo, _) => await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Veiculos))
            .WithMessage(v => VeiculosErrors.NaoPodeLerVeiculos(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
