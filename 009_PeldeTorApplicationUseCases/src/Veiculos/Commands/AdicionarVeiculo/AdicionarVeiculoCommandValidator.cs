/*
 * Validates AdicionarVeiculoCommand with two independent rules, so both errors can appear
 * together. The first rule requires the insert permission on Veiculos for the current operator.
 * The second rejects a Placa that already exists in any stored vehicle's dsc_Placa.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Veiculos;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Veiculos.Commands.AdicionarVeiculo;

public class AdicionarVeiculoCommandValidator : AbstractValidator<AdicionarVeiculoCommand>
{
    public AdicionarVeiculoCommandValidator(
        IOperadoresRepository operadoresRepository,
        IVeiculosRepository veiculosRepository)
    {
        RuleFor(v => v)
            .MustAsync(async (veiculo, _) =>
            {
                return await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.Veiculos);
            })
            .WithMessage(v => VeiculosErrors.NaoPodeCriarVeiculos(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);

        // The check uses a plain == inside AnyAsync, so an existing "ABC1234" blocks a new
        // "ABC1234". How case or spacing is compared is left to the query the repository runs.
        RuleFor(v => v.Placa)
            .MustAsync(async (placa, _) =>
                !await veiculosRepository.AnyAsync(v => v.dsc_Placa == placa, _))
            .WithMessage(v => VeiculosErrors.PlacaJaExiste(v.Placa))
            .WithSeverity(Severity.Error);
    }
}
