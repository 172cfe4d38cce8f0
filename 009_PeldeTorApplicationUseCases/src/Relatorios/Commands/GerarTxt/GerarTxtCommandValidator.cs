/*
 * Blocks the command unless the current operator has read permission on FuncoesEnum.Relatorios.
 * The rule looks at no command field, and the NaoTemPermissao message, built from GetOperador, is
 * produced only on failure.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Dashboard;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarTxt;

public class GerarTxtCommandValidator : AbstractValidator<GerarTxtCommand>
{
    public GerarTxtCommandValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(r => r)
            .MustAsync(async (GerarTxtCommand relatorio, CancellationToken _) => {
                return await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Relatorios);
            })
            .WithMessage(r => DashboardErrors.NaoTemPermissao(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
