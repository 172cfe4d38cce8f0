/*
 * Contract for objects that carry a settable MediatR INotification in Event.
 */
using MediatR;

namespace PeldeTor.Application.Interfaces
{
    public interface IPublishEvent
    {
        INotification Event { get; set; }

    }

}
