/*
 * Checks a bulk card creation before it runs. The rules cover include permission, a defined card
 * type, a ten-digit start, a final number that fits in ten digits, a range with no existing cards,
 * and the licensed card limit. The rules run independently, and each failure is an error.
 */
using FluentValidation;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Cartoes.Commands.CriarCartoes;

public class CriarCartoesCommandValidator : AbstractValidator<CriarCartoesCommand>
{
    /// <summary>
    /// Written inside the license rule so that rule's message can report the limit; this state is
    /// shared by every validation run on the same validator instance.
    /// </summary>
    private int _maxCartoes;

    public CriarCartoesCommandValidator(IOperadoresRepository operadoresRepository, ICartoesRepository cartoesRepository,
        ILicenciamentoRepository licenciamentoRepository)
    {
        RuleFor(c => c).MustAsync(async (CriarCartoesCommand cartoes, CancellationToken _) =>
            await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.Cartoes))
            .WithMessage(Domain.DomainMessages.Errors.Cartoes.CartoesErrors.NaoPodeCriarCartoes(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);

        // Casting an int to the enum does not make it valid; only values listed in TipoCartaoEnum
        // pass.
        RuleFor(c => c.tipo).Must((request, _) =>
             Enum.GetValues(typeof(TipoCartaoEnum)).Cast<TipoCartaoEnum>().Select(t => t).ToList().Contains(request.tipo))
            .WithMessage(c => Domain.DomainMessages.Errors.Cartoes.CartoesErrors.TipoCartaoInvalido((int)c.tipo))
            .WithSeverity(Severity.Error);

        RuleFor(c => c).MustAsync(async (request, _) =>
        {
            // The range end is the batch's last card, padded to ten digits so string comparison
            // matches numeric order; e.g. "0000000100" with quantity 5 gives "0000000104".
            var final = (long.Parse(request.cartaoInicial) + request.quantidade - 1).ToString().PadLeft(10, '0');
            // Fails if any stored dsc_Interno falls, by string comparison, between cartaoInicial
            // and final, both ends included.
            return !await cartoesRepository.AnyAsync(c => c.dsc_Interno != null && c.dsc_Interno.CompareTo(request.cartaoInicial) >= 0 && c.dsc_Interno.CompareTo(final) <= 0, _);
        })
            .WithMessage(c => Domain.DomainMessages.Errors.Cartoes.CartoesErrors.JaExistemCartoesNoRangeEspecificado())
            .WithSeverity(Severity.Error);

        // The length must be exactly 10, so the string comparison in the range rule matches
        // numeric order.
        RuleFor(c => c.cartaoInicial).Must((request, a) => request.cartaoInicial.Length == 10)
            .WithMessage(c => Domain.DomainMessages.Errors.Cartoes.CartoesErrors.TamanhoCartaoInicialInvalido())
            .WithSeverity(Severity.Error);

        // A start of "9999999990" with quantity 11 reaches 10000000000, which is over the limit
        // and fails.
        RuleFor(c => c.cartaoInicial).Must((request, a) => long.Parse(request.cartaoInicial) + request.quantidade - 1 <= 9999999999)
            .WithMessage(c => Domain.DomainMessages.Errors.Cartoes.CartoesErrors.TamanhoCartaoFinalInvalido())
            .WithSeverity(Severity.Error);

        RuleFor(c => c).MustAsync(async (request, a) =>
        {
            var totalCartoes = await cartoesRepository.CountAsync();
            // The license limit is stored as a string and parsed here. With 950 cards, quantity
            // 100 and a limit of 1000, the total is 1050 and the rule fails.
            _maxCartoes = int.Parse(licenciamentoRepository.MaximoCartoesPermitidos());
            return totalCartoes + request.quantidade <= _maxCartoes;
        }).WithMessage(c => Domain.DomainMessages.Errors.Licenciamento.LicenciamentoErrors.MaximoCartoesSeraExcedido(_maxCartoes))
            .WithSeverity(Severity.Error);
    }
}
