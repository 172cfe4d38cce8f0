/*
 * Carries the API and front-end settings as untyped objects, and its constructor attaches a fresh
 * AtualizarAppSettingsEvent, so every instance exposes a notification through IPublishEvent.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Application.Use_Cases.Settings.Events.AtualizarAppSettings;

namespace PeldeTor.Application.Use_Cases.Settings.Commands.AtualizarAppSettings;

public record AtualizarAppSettingsCommand : ICommand, IPublishEvent
{
    public AtualizarAppSettingsCommand()
    {
        Event = new AtualizarAppSettingsEvent();
    }
    
    public object APISettings { get; set; }
    public object FrontSettings { get; set; }
    
    public INotification Event { get; set; }
}
