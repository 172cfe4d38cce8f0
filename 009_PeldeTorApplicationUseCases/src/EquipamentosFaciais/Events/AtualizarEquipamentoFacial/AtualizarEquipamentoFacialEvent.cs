/*
 * Notification whose IP, prefixed with "EquipamentoFacial_", forms the cache key that gets
 * removed.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Events.AtualizarEquipamentoFacial;

public record AtualizarEquipamentoFacialEvent : INotification
{
    public string IP { get; set; }
}
