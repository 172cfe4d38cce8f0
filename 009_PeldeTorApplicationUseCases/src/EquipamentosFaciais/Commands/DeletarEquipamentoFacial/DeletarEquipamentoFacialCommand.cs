/*
 * Command record carrying the ID of the facial equipment to delete, plus a nullable Event slot
 * declared through IPublishEvent.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.DeletarEquipamentoFacial
{
    public record DeletarEquipamentofacialCommand : ICommand, IPublishEvent
    {
        public int ID { get; set; }

        public INotification? Event { get; set; }
    }
}
