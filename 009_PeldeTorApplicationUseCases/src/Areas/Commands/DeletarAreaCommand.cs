/*
 * Delete request holding only the area ID, plus an Event slot that the handler fills after a
 * successful delete.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;

namespace PeldeTor.Application.Use_Cases.Areas.Commands;

public record DeletarAreaCommand : ICommand, IPublishEvent
{
    public int ID { get; set; }
    public INotification Event { get; set; }
}
