/*
 * Command contract that also carries an event. Its new Event property hides IPublishEvent's
 * member, and Eventos adds an optional string.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Interfaces
{
    public interface IAccessValidation<TAccess> : ICommand<TAccess>, IPublishEvent where TAccess : class
    {
        public string? Eventos { get; set; }
        public new INotification Event { get; set; }
    }
}
