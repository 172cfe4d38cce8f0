/*
 * Empty notification that AtualizarAppSettingsCommand creates for its Event property.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.Settings.Events.AtualizarAppSettings;

public record AtualizarAppSettingsEvent : INotification;
