/*
 * Removes one cache entry per handled notification, always keyed "EquipamentoFacial_" plus a
 * device address. The area events carry only ID_Facial, so the handler loads the device through
 * the repository and uses its dsc_URL. The update and delete events supply the string directly, as
 * IP and URL.
 */
using MediatR;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Events;

internal class EquipamentosFaciaisEventsHandler : INotificationHandler<AssociarArea.AssociarAreaEvent>,
    INotificationHandler<AtualizarEquipamentoFacial.AtualizarEquipamentoFacialEvent>,
    INotificationHandler<DeletarEquipamentoFacial.DeletarEquipamentoFacialEvent>,
    INotificationHandler<DesassociarArea.DesassociarAreaEvent>
{
    private readonly ICacheService _cacheService;
    private readonly IEquipamentoFacialRepository _equipamentoFacialRepository;
    public EquipamentosFaciaisEventsHandler(ICacheService cacheService, IEquipamentoFacialRepository equipamentoFacialRepository)
    {
        _cacheService = cacheService;
        _equipamentoFacialRepository = equipamentoFacialRepository;
    }

    public async Task Handle(AssociarArea.AssociarAreaEvent notification, CancellationToken cancellationToken)
    {
        // The repository lookup is awaited first, so the key is complete before Remove is called.
        _cacheService.Remove("EquipamentoFacial_" + await GetIpEquipamentoFacial(notification.ID_Facial, cancellationToken));
    }

    public async Task Handle(Events.AtualizarEquipamentoFacial.AtualizarEquipamentoFacialEvent notification, CancellationToken cancellationToken)
    {
        // The key here is built from IP, while the area events build it from dsc_URL, so both
        // evict the same entry only when the published IP equals the stored dsc_URL.
        _cacheService.Remove("EquipamentoFacial_" + notification.IP);
    }

    public async Task Handle(Events.DeletarEquipamentoFacial.DeletarEquipamentoFacialEvent notification, CancellationToken cancellationToken)
    {
        _cacheService.Remove("EquipamentoFacial_" + notification.URL);
    }

    public async Task Handle(Events.DesassociarArea.DesassociarAreaEvent notification, CancellationToken cancellationToken)
    {
        _cacheService.Remove("EquipamentoFacial_" + await GetIpEquipamentoFacial(notification.ID_Facial, cancellationToken));
    }


    #region Privates
    /// <summary>
    /// Returns the dsc_URL of the device loaded by id, which both area handlers append to the cache
    /// key prefix.
    /// </summary>
    private async Task<string> GetIpEquipamentoFacial(int id, CancellationToken cancellationToken)
    {
        var facial = await _equipamentoFacialRepository.GetByIdAsync(id, cancellationToken);
        return facial.dsc_URL;
    }
    #endregion
}
