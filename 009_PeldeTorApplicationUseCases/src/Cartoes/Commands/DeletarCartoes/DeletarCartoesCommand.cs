/*
 * Carries the IDs of the cards to delete, plus an optional notification that the handler fills in
 * on success.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Cartoes.Commands.DeletarCartoes
{
    public record DeletarCartoesCommand : ICommandMultiple, IRequest<Result>, IPublishEvent
    {
        /// <summary>
        /// IDs that match no card are not an error; the handler reports them as a warning.
        /// </summary>
        public List<int> IDs { get; set; }
        public INotification? Event { get; set; }

        public List<IBaseEntity> ToEntities()
        {
            throw new NotImplementedException();
        }
    }
}
