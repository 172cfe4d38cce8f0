/*
 * Checks a create request against two rules: the operator must have include permission on
 * CAMPO_CUSTOMIZAVEL, and the new parameter name must not already exist. Both rules query their
 * repository asynchronously.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.CamposCustomizaveis;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.CamposCustomizaveis.Commands.CriarCampoCustomizavel;
public class CriarCampoCustomizavelCommandValidator : AbstractValidator<CriarCampoCustomizavelCommand>
{
    public CriarCampoCustomizavelCommandValidator(IOperadoresRepository operadoresRepository, IConfiguracoesRepository configuracoesRepository)
    {
        RuleFor(c => c)
            .MustAsync(async (campo, _) =>
            {
                return await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.CAMPO_CUSTOMIZAVEL);
            }).WithMessage(CamposCustomizaveisErrors.NaoPodeCriarCampos(operadoresRepository.GetOperador()));

        // The rule targets dsc_Parametro, so campo is the name string. The match ignores case with
        // no ID exclusion: "cpf" is rejected if any row holds "CPF".
        RuleFor(c => c.dsc_Parametro)
           .MustAsync(async (campo, _) =>
           {
               return !await configuracoesRepository.AnyAsync(c => c.dsc_Parametro.ToUpper() == campo.ToUpper(), _);
           }).WithMessage(c => CamposCustomizaveisErrors.CampoJaExiste(c.dsc_Parametro));
    }
}
