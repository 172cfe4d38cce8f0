/*
 * Deletion request naming an Acesso by ID, with an Event slot the handler fills after a successful
 * delete.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.DeletarAcesso
{
    public record DeletarAcessoCommand : ICommand, IPublishEvent
    {
        public int ID { get; set; }
        public INotification? Event { get; set; }
    }
}
