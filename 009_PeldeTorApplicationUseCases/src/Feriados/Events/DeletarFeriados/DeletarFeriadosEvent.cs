/*
 * Empty notification that DeletarFeriadosCommand attaches as its Event.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.Feriados.Events.DeletarFeriados
{
    public record DeletarFeriadosEvent : INotification;
}
