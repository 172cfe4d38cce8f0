/*
 * Command listing the IDs of holidays to delete. It carries a DeletarFeriadosEvent, created in its
 * constructor, for event publishing.
 */
using MediatR;
using System.Collections.Generic;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Feriados.Events.DeletarFeriados;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.Feriados.Commands.DeletarFeriados
{
    public record DeletarFeriadosCommand : ICommandMultiple, IPublishEvent
    {
        /// <summary>
        /// The handler matches these against id_Feriado to load the holidays to delete.
        /// </summary>
        public List<int> IDs { get; set; }
        public INotification  Event { get; set; }


        public DeletarFeriadosCommand()
        {
            Event = new DeletarFeriadosEvent();
        }

        public List<IBaseEntity> ToEntities()
        {
            throw new System.NotImplementedException();
        }
    }
}
