/*
 * Defines the update command for a facial-recognition equipment record, carrying the target ID,
 * the replacement entity, an optional list of access ids and an event to publish.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.AtualizarEquipamentoFacial
{
    public record AtualizarEquipamentoFacialCommand : ICommand<EquipamentoFacial>, IPublishEvent
    {
        [Required]
        public int ID { get; set; }
        [Required]
        public EquipamentoFacial equipamentoFacial { get; set; }
        public List<int> acessos { get; set; }
        public INotification Event { get; set; }
        /// <summary>
        /// Returns the same entity object held by the command, not a copy.
        /// </summary>
        public IBaseEntity ToEntity()
        {
            return equipamentoFacial;
        }
    }
}
