/*
 * Empty notification that CriarFeriadosCommand attaches as its Event.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.Feriados.Events.CriarFeriados
{
    public record CriarFeriadosEvent : INotification
    {
        
    }
}
