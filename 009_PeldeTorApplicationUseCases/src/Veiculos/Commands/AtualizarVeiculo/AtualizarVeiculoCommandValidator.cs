/*
 * Validates vehicle updates with two async rules. The first checks that the current operator may
 * alter vehicles. The second checks that no other vehicle already uses the requested plate.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Veiculos;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Veiculos.Commands.AtualizarVeiculo;

public class AtualizarVeiculoCommandValidator : AbstractValidator<AtualizarVeiculoCommand>
{
    public AtualizarVeiculoCommandValidator(IOperadoresRepository operadoresRepository, IVeiculosRepository veiculosRepository)
    {
        RuleFor(v => v)
            .MustAsync(async (veiculo, _) => await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Veiculos))
            .WithMessage(v => VeiculosErrors.NaoPodeAlterarVeiculos(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);

        // The ID exclusion lets a vehicle keep its own plate. For example, ID 5 keeping plate ABC
        // passes, but the check fails if ID 7 already has ABC.
        RuleFor(v => v)
            .MustAsync(async (veiculo, _) => !await veiculosRepository.AnyAsync(v => v.dsc_Placa == veiculo.Placa && v.id_Veiculo != veiculo.ID, _))
            .WithMessage(v => VeiculosErrors.PlacaJaExiste(v.Placa))
            .WithSeverity(Severity.Error);
    }
}
