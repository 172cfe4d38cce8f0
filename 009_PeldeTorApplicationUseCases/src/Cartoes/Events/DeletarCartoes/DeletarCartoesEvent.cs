/*
 * Notification raised after cards are deleted, with the distinct type IDs.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.Cartoes.Events.DeletarCartoes
{
    public record DeletarCartoesEvent : INotification
    {
        public List<int> tipos;
    }
}
