/*
 * Rejects a LigarDesligarReleCommand unless the current operator has alter permission on
 * Monitor_ConsultarBloqueio, and the rule never reads the command's fields.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.LigarDesligarRele
{
    public class LigarDesligarReleCommandValidator : AbstractValidator<LigarDesligarReleCommand>
    {
        public LigarDesligarReleCommandValidator(IOperadoresRepository operadoresRepository)
        {
            // The message argument is evaluated once in the constructor, so GetOperador() is read
            // when the validator is built, not when it runs.
            RuleFor(b => b).MustAsync(async (LigarDesligarReleCommand bloqueio, CancellationToken _) =>
            {
                return await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Monitor_ConsultarBloqueio);
            }).WithSeverity(Severity.Error).WithMessage(FacialErrors.NaoPodeLiberarFecharBloqueios(operadoresRepository.GetOperador()));
        }


    }
}
