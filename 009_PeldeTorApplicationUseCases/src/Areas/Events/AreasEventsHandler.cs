/*
 * Reacts to area update and area delete notifications by evicting cached entries for facial
 * equipment linked to that area. Both handlers pass the notification's ID to one shared helper.
 * The helper asks the repository for the associated equipment and removes one cache key per item.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Areas.Events.AtualizarArea;
using PeldeTor.Application.Use_Cases.Areas.Events.DeletarArea;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Application.Use_Cases.Areas.Events
{
    internal class AreasEventsHandler : INotificationHandler<AtualizarAreaEvent>, INotificationHandler<DeletarAreaEvent>
    {
        private readonly IAreaEquipamentoFacialRepository _areaEquipamentoFacialRepository;
        private readonly ICacheService _cacheService;

        public AreasEventsHandler(IAreaEquipamentoFacialRepository areaEquipamentoFacialRepository, ICacheService cacheService)
        {
            _areaEquipamentoFacialRepository = areaEquipamentoFacialRepository;
            _cacheService = cacheService;
        }

        public async Task Handle(AtualizarAreaEvent notification, CancellationToken cancellationToken)
        {
            await InvalidarCacheEquipamentosAssociados(notification.ID, cancellationToken);
        }

        public async Task Handle(DeletarAreaEvent notification, CancellationToken cancellationToken)
        {
            await InvalidarCacheEquipamentosAssociados(notification.ID, cancellationToken);
        }

        private async Task InvalidarCacheEquipamentosAssociados(int id, CancellationToken cancellationToken)
        {
            var equipamentos = await _areaEquipamentoFacialRepository.GetEquipamentosFaciaisAssociadosAsync(id, cancellationToken);

            foreach (var equipamento in equipamentos)
            {
                // The key is built from the equipment's dsc_URL, so it must match the key under
                // which these entries were cached, or nothing is evicted. An area with no linked
                // equipment removes nothing.
                _cacheService.Remove($"EquipamentoFacial_{equipamento.dsc_URL}");
            }
        }
    }
}
