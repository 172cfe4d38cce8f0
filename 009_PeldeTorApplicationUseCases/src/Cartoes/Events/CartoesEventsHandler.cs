/*
 * Reacts to card notifications by clearing cached card-filter results for the affected types. Type
 * 0 is always cleared along with the specific types. The clear and update handlers also clear the
 * cached people filters. The clear handler then sends a facial delete for PessoaToDelete, and a
 * facial create for PessoaToAdd if there is one.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Cartoes.Events.AtualizarCartao;
using PeldeTor.Application.Use_Cases.Cartoes.Events.BaixarCartao;
using PeldeTor.Application.Use_Cases.Cartoes.Events.CriarCartoesEvents;
using PeldeTor.Application.Use_Cases.Cartoes.Events.DeletarCartoes;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Application.Use_Cases.Cartoes.Events
{
    internal class CartoesEventsHandler : INotificationHandler<CriarCartoesEvent>,
        INotificationHandler<DeletarCartoesEvent>,
        INotificationHandler<BaixarCartaoEvent>,
        INotificationHandler<AtualizarCartaoEvent>
    {
        private readonly ICacheService _cacheService;
        private readonly IFacialService _facialService;

        public CartoesEventsHandler(ICacheService cacheService, IFacialService facialService)
        {
            _cacheService = cacheService;
            _facialService = facialService;
        }

        public async Task Handle(CriarCartoesEvent notification, CancellationToken cancellationToken)
        {
            // A create affects a single type, so the list holds only 0 and that type.
            var tipos = new List<int> { 0, (int)notification.tipo };
            _cacheService.RemoveFiltrarCartoesKeys(tipos);
        }

        public async Task Handle(DeletarCartoesEvent notification, CancellationToken cancellationToken)
        {
            // Adds 0 directly to the notification's own list, so that list changes for any later
            // reader.
            notification.tipos.Add(0);
            _cacheService.RemoveFiltrarCartoesKeys(notification.tipos);
        }

        public async Task Handle(BaixarCartaoEvent notification, CancellationToken cancellationToken)
        {
            notification.tipos.Add(0);
            _cacheService.RemoveFiltrarCartoesKeys(notification.tipos);
            _cacheService.RemoveFiltrarPessoasKeys();

            // The delete is sent before the create, and no equipment list is passed: null is cast
            // to the list type to pick the overload.
            await _facialService.EnvioFacialAsync((List<Domain.Entities.EquipamentoFacial>)null, new List<Domain.Entities.Pessoa> { notification.PessoaToDelete },
                TipoOperacaoFacialEnum.Delete, cancellationToken);

            // The create step runs only when there is a person to add.
            if (notification.PessoaToAdd is not null)
                await _facialService.EnvioFacialAsync((List<Domain.Entities.EquipamentoFacial>)null,
                    new List<Domain.Entities.Pessoa> { notification.PessoaToAdd },
                    TipoOperacaoFacialEnum.Create, cancellationToken);
        }

        public async Task Handle(AtualizarCartaoEvent notification, CancellationToken cancellationToken)
        {
            notification.tipos.Add(0);
            _cacheService.RemoveFiltrarCartoesKeys(notification.tipos);
            _cacheService.RemoveFiltrarPessoasKeys();
        }
    }
}
