/*
 * Notification carrying only a deleted area's ID, consumed for cache invalidation.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.Areas.Events.DeletarArea
{
    public record DeletarAreaEvent : INotification
    {
        public int ID { get; set; }
    }
}
