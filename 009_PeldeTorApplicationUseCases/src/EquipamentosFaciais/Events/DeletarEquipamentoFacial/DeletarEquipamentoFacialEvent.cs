/*
 * Notification whose URL, prefixed with "EquipamentoFacial_", forms the cache key that gets
 * removed.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Events.DeletarEquipamentoFacial;

public record DeletarEquipamentoFacialEvent : INotification
{
    public string URL { get; set; }
}
