/*
 * Notification raised after cards are created, with the created type.
 */
using MediatR;
using PeldeTor.Domain.Enums;

namespace PeldeTor.Application.Use_Cases.Cartoes.Events.CriarCartoesEvents
{
    public record CriarCartoesEvent : INotification
    {
        public TipoCartaoEnum tipo;
    }
}
