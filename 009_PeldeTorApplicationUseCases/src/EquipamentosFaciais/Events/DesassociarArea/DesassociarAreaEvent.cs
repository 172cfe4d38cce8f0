/*
 * Notification carrying ID_Facial, whose cache entry EquipamentosFaciaisEventsHandler removes
 * after looking up the device.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Events.DesassociarArea;

public record DesassociarAreaEvent : INotification
{
    public int ID_Facial { get; set; }
}
