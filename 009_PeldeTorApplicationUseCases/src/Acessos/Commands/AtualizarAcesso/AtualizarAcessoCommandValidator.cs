/*
 * Checks an AtualizarAcessoCommand with FluentValidation before an update. The operator needs
 * change permission on the system-access function, and the description must pass the repository
 * check for the command's ID. Any hour that is given must fall in range, and when both hours are
 * given the final one must come after the initial one. Both repositories come in through the
 * constructor and are queried asynchronously.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.AtualizarAcesso
{
    public class AtualizarAcessoCommandValidator : AbstractValidator<AtualizarAcessoCommand>
    {
        public AtualizarAcessoCommandValidator(IOperadoresRepository operadoresRepository, IAcessosRepository acessosRepository)
        {
            RuleFor(a => a)
            .MustAsync(async (acesso, _) =>
            {
                return await operadoresRepository.VerificarPermissaoAlterarAsync(Domain.Enums.FuncoesEnum.AcessosSistema);
            })
            .WithMessage(AcessosErrors.NaoPodeAlterarAcessos(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);

            RuleFor(a => a)
            .MustAsync(async (acesso, _) =>
            {
                // A null command fails this rule outright without reaching the repository.
                // Otherwise the description, the command's own ID and the cancellation token are
                // passed along.
                return acesso != null ? await acessosRepository.ValidarDescricaoAsync(acesso.dsc_Acesso, acesso.ID, _) : false;
            })
            .WithMessage(a => AcessosErrors.DescricaoJaExiste(a.dsc_Acesso))
            .WithSeverity(Severity.Error);

            When(a => a.hr_HoraInicial != null, () =>
            {
                RuleFor(a => a.hr_HoraInicial)
                .Must(hora => hora.CompareTo("0000") >= 0 && hora.CompareTo("2359") <= 0)
                .WithMessage(a => AcessosErrors.HoraInicialInvalida())
                .WithSeverity(Severity.Error);
            });

            When(a => a.hr_HoraFinal != null, () =>
            {
                RuleFor(a => a.hr_HoraFinal)
                .Must(hora => hora.CompareTo("0000") >= 0 && hora.CompareTo("2359") <= 0)
                .WithMessage(a => AcessosErrors.HoraFinalInvalida())
                .WithSeverity(Severity.Error);
            });

            When(a => a.hr_HoraInicial != null && a.hr_HoraFinal != null, () =>
            {
                // This runs only when both hours are present. Equal hours such as "0800" and
                // "0800" compare as 0 and fail, so an empty range is rejected.
                RuleFor(a => a)
                .Must(request => request.hr_HoraFinal.CompareTo(request.hr_HoraInicial) > 0)
                .WithMessage(a => AcessosErrors.HoraFinalMenorHoraInicial())
                .WithSeverity(Severity.Error);
            });
        }
    }
}
