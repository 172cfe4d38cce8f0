/*
 * Notification raised after a card update, with the affected card types.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.Cartoes.Events.AtualizarCartao
{
    public record AtualizarCartaoEvent : INotification
    {
        public List<int> tipos;
    }
}
