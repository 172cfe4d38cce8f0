/*
 * Defines the command that sets the people count for the equipment identified by its IP address.
 * It has no entity form, so ToEntity always throws NotSupportedException.
 */
using System.ComponentModel.DataAnnotations;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.AtualizarQuantidadePessoas
{
    public record AtualizarQuantidadePessoasCommand : ICommand
    {
        [Required]
        public string IP { get; set; }
        [Required]
        public long Quantidade { get; set; }
        public IBaseEntity ToEntity()
        {
            throw new NotSupportedException();
        }
    }
}
