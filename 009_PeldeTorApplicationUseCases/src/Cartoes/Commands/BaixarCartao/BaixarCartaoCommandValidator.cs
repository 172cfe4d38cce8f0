/*
 * Has one rule: the current operator must have alter permission on the Cartoes function. The error
 * message is built once, with the operator from GetOperador at construction.
 */
using FluentValidation;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Cartoes.Commands.BaixarCartao;

public class BaixarCartaoCommandValidator : AbstractValidator<BaixarCartaoCommand>
{
    public BaixarCartaoCommandValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(c => c).MustAsync(async (BaixarCartaoCommand r, CancellationToken _) =>
            await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Cartoes))
            .WithMessage(Domain.DomainMessages.Errors.Cartoes.CartoesErrors.NaoPodeAtualizarCartoes(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
