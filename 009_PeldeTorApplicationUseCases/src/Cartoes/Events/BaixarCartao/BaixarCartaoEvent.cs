/*
 * Notification raised after a card is cleared, with card types and people for facial sync.
 */
using MediatR;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Application.Use_Cases.Cartoes.Events.BaixarCartao
{
    public record BaixarCartaoEvent : INotification
    {
        public List<int> tipos;
        public Pessoa? PessoaToDelete { get; set; }
        public Pessoa? PessoaToAdd { get; set; }
    }
}
