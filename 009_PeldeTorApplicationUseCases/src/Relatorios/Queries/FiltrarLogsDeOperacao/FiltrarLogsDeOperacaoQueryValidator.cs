/*
 * Validates an operation-log report query with FluentValidation before it runs. It checks that the
 * current operator may read reports, that the date and time ranges are not reversed, and that any
 * given operator id exists. The permission and existence checks use asynchronous
 * operator-repository calls, so the validator has to be run through its async validate method.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.DomainMessages.Errors.Relatorios;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.FiltrarLogsDeOperacao;
public class FiltrarLogsDeOperacaoQueryValidator : AbstractValidator<FiltrarLogsDeOperacaoQuery>
{
    public FiltrarLogsDeOperacaoQueryValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(r => r)
            .MustAsync(async (FiltrarLogsDeOperacaoQuery relatorio, CancellationToken _) =>
            {
                // The permission check ignores the query's own fields and depends only on the
                // operator repository's idea of the current operator.
                return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Relatorios);
            })
            .WithMessage((FiltrarLogsDeOperacaoQuery r) =>
            {
                return RelatoriosErrors.NaoPodeVerRelatorios(operadoresRepository.GetOperador());
            })
            .WithSeverity(Severity.Error);

        // Dates are compared as strings with ordinal culture-sensitive CompareTo, so the order
        // holds only if both use the same sortable layout, e.g. year first; equal dates pass
        // and a missing date leaves that end open.
        RuleFor(r => r)
            .Must((relatorio, _) => relatorio.dataInicial == null || relatorio.dataFinal == null
                || relatorio.dataInicial.CompareTo(relatorio.dataFinal) <= 0)
            .WithMessage((FiltrarLogsDeOperacaoQuery r) => RelatoriosErrors.DataFinalNaoPodeSerMenorQueInicial())
            .WithSeverity(Severity.Error);

        // Times are compared only when both are present, and they are compared as strings. "09:00"
        // against "10:00" passes, but an unpadded "9:00" sorts after "10:00" and fails.
        When(r => r.horaInicial != null && r.horaFinal != null, () =>
        {
            RuleFor(r => r)
                .Must((relatorio, _) => relatorio.horaInicial!.CompareTo(relatorio.horaFinal) <= 0)
                .WithMessage((FiltrarLogsDeOperacaoQuery r) => RelatoriosErrors.HoraFinalNaoPodeSerMenorQueInicial())
                .WithSeverity(Severity.Error);
        });

        When(r => r.operador != null, () =>
        {
            RuleFor(r => r.operador)
            .MustAsync(async (operador, _) => await operadoresRepository.GetByIdAsync(operador, _) != null)
            .WithMessage(r => OperadoresErrors.OperadorIDNaoEncontrado(r.operador))
            .WithSeverity(Severity.Error);
        });
    }
}
