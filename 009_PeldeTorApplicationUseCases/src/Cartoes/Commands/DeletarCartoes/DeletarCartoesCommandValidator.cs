/*
 * Rejects a card deletion when the current operator lacks delete permission on the card function.
 * The error message uses GetOperador() and is built once, when the validator is constructed, not
 * on each validation.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Cartoes;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Cartoes.Commands.DeletarCartoes
{
    public class DeletarCartoesCommandValidator : AbstractValidator<DeletarCartoesCommand>
    {
        #region Construtores

        public DeletarCartoesCommandValidator(IOperadoresRepository operadoresRepository)
        {
            RuleFor(c => c)
                .MustAsync(async (cartoes, _) =>
                    await operadoresRepository.VerificarPermissaoDeletarAsync(Domain.Enums.FuncoesEnum.Cartao))
                .WithSeverity(Severity.Error)
                .WithMessage(
                    CartoesErrors.NaoPodeDeletarCartoes(operadoresRepository.GetOperador()));
        }

        #endregion
    }
}
