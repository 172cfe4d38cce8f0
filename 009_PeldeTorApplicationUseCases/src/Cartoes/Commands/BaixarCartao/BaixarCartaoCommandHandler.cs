/*
 * Retires one card: loads it with its person, logs the operation, calls Desassociar and, if asked,
 * enables the permanent card that shares its PIN. Results go through the inherited Result, which
 * collects errors and warnings and carries the status code. When the card is missing, the handler
 * returns 404 before anything is logged or changed. A missing permanent card adds only a warning,
 * so the call still ends with 200. On success, a BaixarCartaoEvent is stored on the request,
 * naming the person to remove, the person to add and the card types involved.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Cartoes.Events.BaixarCartao;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Cartoes.Commands.BaixarCartao;

internal class BaixarCartaoCommandHandler : BaseHandler, ICommandHandler<BaixarCartaoCommand>
{
    private readonly ICartoesRepository _cartoesRepository;

    public BaixarCartaoCommandHandler(ICartoesRepository cartoesRepository)
    {
        _cartoesRepository = cartoesRepository;
    }

    public async Task<Result> Handle(BaixarCartaoCommand request, CancellationToken cancellationToken)
    {
        var cartao = await _cartoesRepository.GetCartaoComPessoaAsync(request.ID, cancellationToken);
        if (cartao == null)
        {
            AddError(Domain.DomainMessages.Errors.Cartoes.CartoesErrors.NaoEncontrado(request.ID));
            Result.StatusCode = 404;
            Result.Sucesso = false;
            return Result;
        }

        // The PIN is read before Desassociar runs, and the lookup and both log entries below use
        // this value.
        var PIN = cartao.PIN;
        // The person and each of its cards go through ShallowCopy before Desassociar, and this
        // result becomes PessoaToDelete in the event.
        var PessoaToDelete = (Pessoa)cartao.Pessoa.ShallowCopy();
        PessoaToDelete.Cartoes = PessoaToDelete.Cartoes.Select(c => (Cartao)c.ShallowCopy()).ToList();

        // Stays null unless a permanent card is found and enabled.
        Pessoa PessoaToAdd = null;

        _cartoesRepository.AddLogsOperacao(new()
        {
            Domain.DomainMessages.LogOperacao.Cartoes.CartoesLogOperacao.CartaoBaixado(cartao.dsc_Interno, PIN)
        }, FuncoesEnum.Cartoes, null);

        cartao.Desassociar();

        // Skipped when the card being retired is itself permanent, since there is no other
        // permanent card to fall back to.
        if (request.HabilitarPermanente && cartao.id_TipoCartao != (int)TipoCartaoEnum.Permanente)
        {
            var cartoes = await _cartoesRepository.GetCartoesByPINAsync(PIN, cancellationToken);
            if (cartoes.Count > 0)
            {
                // Takes the first permanent card among those sharing the PIN; the retired card
                // itself is not permanent here, so it cannot be picked.
                var permanente = cartoes.Where(c => c.id_TipoCartao == (int)TipoCartaoEnum.Permanente).FirstOrDefault();
                if (permanente != null)
                {
                    permanente.Habilitar();
                    _cartoesRepository.AddLogsOperacao(new()
                    {
                        Domain.DomainMessages.LogOperacao.Cartoes.CartoesLogOperacao.CartaoPermanenteHabilitado(cartao.dsc_Interno, PIN)
                    }, FuncoesEnum.Cartoes, null);

                    PessoaToAdd = (Pessoa)permanente.Pessoa.ShallowCopy();
                }
                else
                {
                    AddWarning(Domain.DomainMessages.Warnings.CartoesWarnings.NaoTemPermanente(PIN));
                }
            }
            else
            {
                AddWarning(Domain.DomainMessages.Warnings.CartoesWarnings.NaoTemPermanente(PIN));
            }
        }

        // With HabilitarPermanente and a provisional card, tipos is [Permanente, Provisorio].
        // Distinct keeps a single entry when both values are equal.
        request.Event = new BaixarCartaoEvent()
        {
            PessoaToDelete = PessoaToDelete,
            PessoaToAdd = PessoaToAdd,
            tipos = request.HabilitarPermanente ? new List<int>
            {
                (int)TipoCartaoEnum.Permanente,
                cartao.id_TipoCartao
            }.Distinct().ToList() : new() { cartao.id_TipoCartao},
        };

        Result.StatusCode = 200;
        Result.Sucesso = true;
        return Result;
    }
}
