/*
 * Blocks any facial deletion unless the current operator has delete permission for the facial
 * function; the command's own data is never checked.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.DeletarEquipamentoFacial;

public class DeletarEquipamentoFacialCommandValidator : AbstractValidator<DeletarEquipamentofacialCommand>
{
    public DeletarEquipamentoFacialCommandValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(f => f)
          .MustAsync(async (facial, _) => await operadoresRepository.VerificarPermissaoDeletarAsync(FuncoesEnum.Facial))
          .WithMessage(FacialErrors.NaoPodeDeletarFaciais(operadoresRepository.GetOperador()))
          .WithSeverity(Severity.Error);
    }
}
