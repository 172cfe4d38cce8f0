/*
 * Checks an update request against two rules: the operator may alter CAMPO_CUSTOMIZAVEL, and no
 * other row already uses the same parameter name. The repositories come from the constructor, and
 * each rule awaits its own repository query.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.CamposCustomizaveis;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.CamposCustomizaveis.Commands.AtualizarCampoCustomizavel;
public class AtualizarCampoCustomizavelCommandValidator : AbstractValidator<AtualizarCampoCustomizavelCommand>
{
    public AtualizarCampoCustomizavelCommandValidator(IOperadoresRepository operadoresRepository, IConfiguracoesRepository configuracoesRepository)
    {
        // Checks the logged-in operator's alter permission for custom fields. The rule does not
        // depend on the command's contents.
        RuleFor(c => c)
            .MustAsync(async (campo, _) =>
            {
                return await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.CAMPO_CUSTOMIZAVEL);
            }).WithMessage(CamposCustomizaveisErrors.NaoPodeAlterarCampos(operadoresRepository.GetOperador()));

        RuleFor(c => c)
           .MustAsync(async (campo, _) =>
           {
               // The name comparison ignores case, and the row with the command's own ID is
               // excluded. Updating ID 5 to "Cpf" fails if row 7 holds "CPF", but passes when only
               // row 5 holds it.
               return !await configuracoesRepository.AnyAsync(c => c.id_Configuracao != campo.ID &&
                                                                  c.dsc_Parametro.ToUpper() == campo.dsc_Parametro.ToUpper(), _);
           }).WithMessage(c => CamposCustomizaveisErrors.CampoJaExiste(c.dsc_Parametro));
    }
}
