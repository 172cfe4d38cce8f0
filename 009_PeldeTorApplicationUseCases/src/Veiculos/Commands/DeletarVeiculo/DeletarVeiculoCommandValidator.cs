/*
 * Checks only that the current operator may delete vehicles. A missing vehicle is handled by the
 * handler, whose base receives VeiculoNaoEncontrado.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Veiculos;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Veiculos.Commands.DeletarVeiculo;

public class DeletarVeiculoCommandValidator : AbstractValidator<DeletarVeiculoCommand>
{
    public DeletarVeiculoCommandValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(v => v)
            .MustAsync(async (veiculo, _) => await operadoresRepository.VerificarPermissaoDeletarAsync(FuncoesEnum.Veiculos))
            .WithMessage(v => VeiculosErrors.NaoPodeDeletarVeiculos(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
