/*
 * Lets the command through only if the current operator may read FuncoesEnum.Relatorios. The check
 * ignores the command's fields, and the NaoTemPermissao message built from GetOperador is produced
 * only when it fails.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Dashboard;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarExcel;

public class GerarExcelCommandValidator : AbstractValidator<GerarExcelCommand>
{
    public GerarExcelCommandValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(r => r)
            .MustAsync(async (GerarExcelCommand relatorio, CancellationToken _) => {
                return await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Relatorios);
            })
            .WithMessage(r => DashboardErrors.NaoTemPermissao(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
