/*
 * Reacts to person create, update and delete notifications by invalidating cached query results
 * and, for update and delete, asking the facial service to remove a person. Each handler first
 * clears cached card filter keys for the affected card types when any are given, then clears the
 * person filter keys in every case. The facial call is awaited last, so cache invalidation has
 * already happened if that call throws.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PeldeTor.Application.Use_Cases.Pessoas.Events.AtualizarPessoa;
using PeldeTor.Application.Use_Cases.Pessoas.Events.CriarPessoa;
using PeldeTor.Application.Use_Cases.Pessoas.Events.DeletarPessoa;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Application.Use_Cases.Pessoas.Events
{
    internal class PessoasEventsHandler : INotificationHandler<CriarPessoaEvent>,
                                            INotificationHandler<AtualizarPessoaEvent>,
                                            INotificationHandler<DeletarPessoaEvent>
    {
        private readonly ICacheService _cacheService;
        private readonly IFacialService _facialService;

        public PessoasEventsHandler(
            ICacheService cacheService,
            IFacialService facialService
        )
        {
            _cacheService = cacheService;
            _facialService = facialService;
        }

        public async Task Handle(CriarPessoaEvent notification, CancellationToken cancellationToken)
        {
            // The list must be non-null here; an empty list only skips the card key removal.
            if (notification.tiposDeCartoesAtribuidos.Count > 0)
                _cacheService.RemoveFiltrarCartoesKeys(notification.tiposDeCartoesAtribuidos);

            // Runs whatever the card list held, since any person change can alter person filter
            // results.
            _cacheService.RemoveFiltrarPessoasKeys();
        }

        public async Task Handle(AtualizarPessoaEvent notification, CancellationToken cancellationToken)
        {
            // The null-conditional makes a null list compare as false, so null and empty both skip
            // card key removal.
            if (notification.TiposDeCartoesModificados?.Count > 0)
                _cacheService.RemoveFiltrarCartoesKeys(notification.TiposDeCartoesModificados);

            _cacheService.RemoveFiltrarPessoasKeys();

            // The facial service gets null as its first argument and a one-person list with the
            // remove operation.
            if (notification.PessoaDeletarDoFacial != null)
                await _facialService.EnvioFacialAsync(null,
                    new List<Pessoa>() { notification.PessoaDeletarDoFacial },
                    TipoOperacaoFacialEnum.Pessoas_Remover, cancellationToken);
        }

        public async Task Handle(DeletarPessoaEvent notification, CancellationToken cancellationToken)
        {
            // As in the create handler, the list must be non-null; empty skips card key removal.
            if (notification.TiposCartoesDesassociados.Count > 0)
                _cacheService.RemoveFiltrarCartoesKeys(notification.TiposCartoesDesassociados);

            _cacheService.RemoveFiltrarPessoasKeys();

            if (notification.PessoaDeletarDoFacial != null)
                await _facialService.EnvioFacialAsync(null,
                    new List<Pessoa>() { notification.PessoaDeletarDoFacial },
                    TipoOperacaoFacialEnum.Pessoas_Remover, cancellationToken);
        }
    }
}
