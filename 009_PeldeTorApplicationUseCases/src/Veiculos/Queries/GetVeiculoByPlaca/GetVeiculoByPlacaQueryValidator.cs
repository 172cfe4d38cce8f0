/*
 * Lets a lookup by plate through only if the current operator has read permission on the vehicles
 * function. This is the same rule the filter query uses.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Veiculos;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Veiculos.Queries.GetVeiculoByPlaca;

public class GetVeiculoByPlacaQueryValidator : AbstractValidator<GetVeiculoByPlacaQuery>
{
    public GetVeiculoByPlacaQueryValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(v => v)
            .MustAsync(async (veiculo, _) => await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Veiculos))
            .WithMessage(v => VeiculosErrors.NaoPodeLerVeiculos(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
