/*
 * Fails validation unless the current operator holds read permission on FuncoesEnum.Relatorios.
 * The command's own fields are never inspected, and the message is built from GetOperador only
 * when the permission check returns false.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Dashboard;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarPDF;

public class GerarPDFCommandValidator : AbstractValidator<GerarPDFCommand>
{
    public GerarPDFCommandValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(r => r)
            .MustAsync(async (GerarPDFCommand relatorio, CancellationToken _) => {
                return await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Relatorios);
            })
            .WithMessage(r => DashboardErrors.NaoTemPermissao(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
