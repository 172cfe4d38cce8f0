/*
 * Allows a delete only when the logged-in operator has delete permission on CAMPO_CUSTOMIZAVEL.
 * Whether the field exists is not checked here.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.CamposCustomizaveis;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.CamposCustomizaveis.Commands.DeletarCampoCustomizavel;
public class DeletarCampoCustomizavelCommandValidator : AbstractValidator<DeletarCampoCustomizavelCommand>
{
    public DeletarCampoCustomizavelCommandValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(c => c)
            .MustAsync(async (campo, _) =>
            {
                return await operadoresRepository.VerificarPermissaoDeletarAsync(FuncoesEnum.CAMPO_CUSTOMIZAVEL);
            }).WithMessage(CamposCustomizaveisErrors.NaoPodeDeletarCampos(operadoresRepository.GetOperador()));
    }
}
