/*
 * Rejects the command unless the current operator has read permission on FuncoesEnum.Relatorios.
 * The rule ignores the command's contents, and the error message built from GetOperador is
 * produced only when the check fails.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Dashboard;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarCSV;

public class GerarCSVCommandValidator : AbstractValidator<GerarCSVCommand>
{
    public GerarCSVCommandValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(r => r)
            .MustAsync(async (GerarCSVCommand relatorio, CancellationToken _) => {
                return await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Relatorios);
            })
            .WithMessage(r => DashboardErrors.NaoTemPermissao(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
