/*
 * Allows an AtualizarAppSettingsCommand only when the current operator has the alter permission on
 * the Settings function. The single rule runs against the whole command, and on failure it reports
 * AppSettingsErrors.NaoTemPermissao built from that operator.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Settings;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Settings.Commands.AtualizarAppSettings;

public class AtualizarAppSettingsCommandValidator : AbstractValidator<AtualizarAppSettingsCommand>
{
    public AtualizarAppSettingsCommandValidator(
        IOperadoresRepository operadoresRepository
        )
    {
        // Updating settings needs the alter permission on Settings. Reading them, in
        // GetAppSettingsQueryValidator, needs only the read permission.
        RuleFor(r => r)
            .MustAsync(async (relatorio, _) =>
            {
                return await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Settings);
            })
            //Error of not fullfilment a condition
            .WithMessage(r => AppSettingsErrors.NaoTemPermissao(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
