/*
 * Notification carrying only an updated area's ID, consumed for cache invalidation.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.Areas.Events.AtualizarArea
{
    public record AtualizarAreaEvent : INotification
    {
        public int ID { get; set; }
    }
}
