/*
 * A command naming a person by ID to delete, with an INotification event to publish alongside it.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;

namespace PeldeTor.Application.Use_Cases.Pessoas.Commands.DeletarPessoa
{
    public record DeletarPessoaCommand : ICommand, IPublishEvent
    {
        public string ID { get; set; }
        public INotification Event { get; set; }
    }
}
