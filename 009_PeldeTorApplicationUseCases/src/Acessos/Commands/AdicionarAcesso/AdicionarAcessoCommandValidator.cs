/*
 * Validates a command that adds an access record before it is handled. It checks that the current
 * operator may include records for the access-control function, and that the description is
 * present and accepted by the repository's description check. Each hour that is given must fall
 * between "0000" and "2359", and when both hours are given the final one must come after the
 * initial one.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.AdicionarAcesso;

public class AdicionarAcessoCommandValidator : AbstractValidator<AdicionarAcessoCommand>
{
    public AdicionarAcessoCommandValidator(IOperadoresRepository operadoresRepository, IAcessosRepository acessosRepository)
    {

        // The message argument is evaluated once, when the validator is constructed, so it names
        // whichever operator the repository returns at that moment.
        RuleFor(a => a)
              .MustAsync(async (acesso, _) => await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.ControlarAcessos))
              .WithMessage(AcessosErrors.NaoPodeCriarAcessos(operadoresRepository.GetOperador()))
              .WithSeverity(FluentValidation.Severity.Error);

        // A null description fails this rule and reports the "already exists" message, because the
        // null test short-circuits before the repository call.
        RuleFor(a => a.dsc_Acesso)
              .MustAsync(async (acesso, _) => acesso != null && await acessosRepository.ValidarDescricaoAsync(acesso, null, _))
              .WithMessage(a => AcessosErrors.DescricaoJaExiste(a.dsc_Acesso))
              .WithSeverity(FluentValidation.Severity.Error);

        When(a => a.hr_HoraInicial != null, () =>
        {
            // The check compares strings, not parsed times. For example, "1230" passes, while
            // "2400" fails because "24" sorts after "23".
            RuleFor(a => a.hr_HoraInicial)
                .Must(hora => hora.CompareTo("0000") >= 0 && hora.CompareTo("2359") <= 0)
                .WithMessage(a => AcessosErrors.HoraInicialInvalida())
                .WithSeverity(FluentValidation.Severity.Error);
        });

        When(a => a.hr_HoraFinal != null, () =>
        {
            RuleFor(a => a.hr_HoraFinal)
           .Must(hora => hora.CompareTo("0000") >= 0 && hora.CompareTo("2359") <= 0)
           .WithMessage(a => AcessosErrors.HoraFinalInvalida())
           .WithSeverity(FluentValidation.Severity.Error);
        });

        // The comparison is strict and also works on strings, so equal hours such as "0800" and
        // "0800" are rejected.
        When(a => a.hr_HoraInicial != null && a.hr_HoraFinal != null, () =>
        {
            RuleFor(a => a)
           .Must(request => request.hr_HoraFinal.CompareTo(request.hr_HoraInicial) > 0)
           .WithMessage(a => AcessosErrors.HoraFinalMenorHoraInicial())
           .WithSeverity(FluentValidation.Severity.Error);
        });
    }
}
