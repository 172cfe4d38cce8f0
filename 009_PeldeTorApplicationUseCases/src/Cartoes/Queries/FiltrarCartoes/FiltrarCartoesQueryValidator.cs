/*
 * Rejects a card filter query when the current operator lacks read permission on the card
 * function. The error message uses GetOperador() and is built when the validator is constructed.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Cartoes;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Cartoes.Queries.FiltrarCartoes
{
    public class FiltrarCartoesQueryValidator : AbstractValidator<FiltrarCartoesQuery>
    {
        public FiltrarCartoesQueryValidator(IOperadoresRepository operadoresRepository)
        {
            RuleFor(c => c)
                .MustAsync(async (cartoes, _) =>
                    await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Cartao))
                .WithSeverity(Severity.Error)
                .WithMessage(
                    CartoesErrors.NaoPodeLerCartoes(operadoresRepository.GetOperador()));
        }
    }
}
