/*
 * Receives AtualizarAppSettingsEvent notifications and returns an already completed task without
 * doing any work.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Settings.Events.AtualizarAppSettings;

namespace PeldeTor.Application.Use_Cases.Settings.Events;

internal class SettingsEventsHandler : INotificationHandler<AtualizarAppSettingsEvent>
{
    private string nomeSite = "TConnect";

    public Task Handle(AtualizarAppSettingsEvent notification, CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }
}
