/*
 * Rules for the access-count query: the current operator needs read permission on the dashboard
 * function, the start date may not follow the end date, and when both hours are present the start
 * hour may not follow the end hour.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Dashboard;
using PeldeTor.Domain.DomainMessages.Errors.Relatorios;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.FiltrarQuantidadeDeAcessos;

public class FiltrarQuantidadeDeAcessosQueryValidator : AbstractValidator<FiltrarQuantidadeDeAcessosQuery>
{
    public FiltrarQuantidadeDeAcessosQueryValidator(IOperadoresRepository operadoresRepository)
    {
        // The permission check is asynchronous through the operators repository, and its failure
        // message names the operator returned by GetOperador.
        RuleFor(r => r)
            .MustAsync(async (relatorio, _) =>
            {
                return await operadoresRepository
                    .VerificarPermissaoLerAsync(FuncoesEnum.FUNCAO_15_Dashboard);
            })
            .WithMessage(r => DashboardErrors.NaoTemPermissao(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);

        RuleFor(r => r)
            .Must((relatorio, _) =>
            {
                // If either date is missing, the rule passes; otherwise dates are compared as
                // plain strings, so the order is correct only when both use the same fixed-width,
                // largest-unit-first format.
                return relatorio.dataInicial == null || relatorio.dataFinal == null
                    || relatorio.dataInicial.CompareTo(relatorio.dataFinal) <= 0;
            })
            .WithMessage(r => RelatoriosErrors.DataFinalNaoPodeSerMenorQueInicial())
            .WithSeverity(Severity.Error);

        // The guard runs the hour rule only when both hours are given, which is why the
        // null-forgiving operator below is safe to use.
        When(r => r.horaInicial != null && r.horaFinal != null, () =>
        {
            RuleFor(r => r)
             .Must((relatorio, _) =>
             {
                 // Compared as strings, "08:00" against "17:30" gives a negative result and
                 // passes, while "17:30" against "08:00" fails.
                 return relatorio.horaInicial!.CompareTo(relatorio.horaFinal) <= 0;
             })
             .WithMessage(r => RelatoriosErrors.HoraFinalNaoPodeSerMenorQueInicial())
             .WithSeverity(Severity.Error);
        });
    }
}
