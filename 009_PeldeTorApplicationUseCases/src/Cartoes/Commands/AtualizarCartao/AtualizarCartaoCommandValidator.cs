/*
 * Validates a card-update command on three points: the operator must hold change permission for
 * the Cartoes function, the card type must be a defined TipoCartaoEnum value, and activating a
 * card requires a PIN.
 */
using FluentValidation;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Cartoes.Commands.AtualizarCartao;

public class AtualizarCartaoCommandValidator : AbstractValidator<AtualizarCartaoCommand>
{
    public AtualizarCartaoCommandValidator(IOperadoresRepository operadoresRepository)
    {
        // The rule targets the whole command because permission depends only on the current
        // operator; the message is built once, at construction, from GetOperador().
        RuleFor(c => c)
            .MustAsync(async (AtualizarCartaoCommand cartoes, CancellationToken _) =>
            {
                var result = await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Cartoes);

                return result;
            })
            .WithMessage(Domain.DomainMessages.Errors.Cartoes.CartoesErrors
                .NaoPodeCriarCartoes(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);

        // The int cast never throws, so an undefined number such as 99 yields an enum value
        // missing from the list and is rejected.
        RuleFor(c => c.TipoCartao)
            .Must((request, _) =>
            {
                var tiposCartao = Enum.GetValues(typeof(TipoCartaoEnum))
                    .Cast<TipoCartaoEnum>()
                    .Select(t => t)
                    .ToList();

                return tiposCartao.Contains((TipoCartaoEnum)request.TipoCartao);
            }).WithMessage(c => Domain.DomainMessages.Errors.Cartoes.CartoesErrors
                .TipoCartaoInvalido(c.TipoCartao))
            .WithSeverity(Severity.Error);


        // A null Ativo counts as 0, so a PIN is demanded only when Ativo is exactly 1.
        When(c => (c.Ativo ?? 0) == 1, () =>
        {
            RuleFor(c => c.PIN)
                .Must((request, _) => request.PIN is not null)
                .WithMessage(c => Domain.DomainMessages.Errors.Cartoes.CartoesErrors.AtivarSemPIN())
                .WithSeverity(Severity.Error);
        });
    }
}
