/*
 * Command naming one area and one facial equipment whose link is to be removed; its Event stays
 * null until the handler sets it.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.DesassociarArea
{
    public class DesassociarAreaCommand : ICommand, IPublishEvent
    {
        public int ID_Area { get; set; }
        public int ID_Facial { get; set; }

        public INotification? Event { get; set; }
    }
}
