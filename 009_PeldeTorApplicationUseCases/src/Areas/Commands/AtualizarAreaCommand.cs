/*
 * Carries the fields for updating an area through the mediator as a command that yields an Area,
 * with an optional notification to publish. ToEntity builds a new Area from the description and
 * the three indicator fields.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.Areas.Commands
{
    public record AtualizarAreaCommand : ICommand<Area>, IPublishEvent
    {
        public int ID { get; set; }
        public string? dsc_Area { get; set; } 
        public short? ind_Ativo { get; set; }  
        public short? ind_AntiDuplaEntrada { get; set; }
        public short ind_Externo { get; set; }
        public INotification? Event { get; set; }

        public IBaseEntity ToEntity()
        {
            return Area.Create(
                dsc_Area,
                ind_Ativo,
                ind_AntiDuplaEntrada,
                ind_Externo);
        }
    }
}
