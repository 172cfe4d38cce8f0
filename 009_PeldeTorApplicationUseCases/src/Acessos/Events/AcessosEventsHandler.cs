using MediatR;
using PeldeTor.Application.Use_Cases.Acessos.Events.AtualizarAcesso;
using PeldeTor.Application.Use_Cases.Acessos.Events.DeletarAcesso;
using PeldeTor.Application.Use_Cases.Acessos.Events.TratarEventos;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Application.Use_Cases.Acessos.Events
{
    /// <summary>
    /// Clears the cached facial terminals, which carry their access schedules, when a schedule
    /// changes, and sends handled terminal events to the listening sockets.
    /// </summary>
    internal class AcessosEventsHandler : INotificationHandler<AtualizarAcessoEvent>,
        INotificationHandler<DeletarAcessoEvent>,
        INotificationHandler<TratarEventosEvent>
    {
        private readonly ICacheService _cacheService;
        private readonly IEquipamentoFacialRepository _equipamentoFacialRepository;
        private readonly IWebSocketService _webSocketService;

        public AcessosEventsHandler(ICacheService cacheService, IEquipamentoFacialRepository equipamentoFacialRepository, IWebSocketService webSocketService)
        {
            _cacheService = cacheService;
            _equipamentoFacialRepository = equipamentoFacialRepository;
            _webSocketService = webSocketService;
        }

        public async Task Handle(AtualizarAcessoEvent notification, CancellationToken cancellationToken)
        {
            await InvalidarCacheEquipamentos(cancellationToken);
        }

        public async Task Handle(DeletarAcessoEvent notification, CancellationToken cancellationToken)
        {
            await InvalidarCacheEquipamentos(cancellationToken);
        }

        public async Task Handle(TratarEventosEvent notification, CancellationToken cancellationToken)
        {
            if (notification.Evento != null)
                await _webSocketService.EnviarEvento(notification.Evento, cancellationToken);
        }

        /// <summary>
        /// Every terminal is cleared, because after a delete the links to the schedule are gone.
        /// </summary>
        private async Task InvalidarCacheEquipamentos(CancellationToken cancellationToken)
        {
            foreach (var equipamento in await _equipamentoFacialRepository.GetAllAsync(cancellationToken))
            {
                _cacheService.Remove($"EquipamentoFacial_{equipamento.dsc_URL}");
            }
        }
    }
}
