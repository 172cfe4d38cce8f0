/*
 * Carries the data for creating a category: a description and two nullable short flags. ToEntity
 * builds a Categoria from them. The settable Event is filled by the handler after a successful
 * create.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.CriarCategoria
{
    public record CriarCategoriaCommand : ICommand<Categoria>, IPublishEvent
    {
        public string dsc_Categoria { get; set; }
        public short? ind_Visitante { get; set; }
        public short? ind_Ativo { get; set; }
        /// <summary>
        /// Event stays null until CriarCategoriaCommandHandler assigns it, which happens only on
        /// success.
        /// </summary>
        public INotification Event { get; set; }

        public IBaseEntity ToEntity()
        {
            return Categoria.Create(dsc_Categoria, ind_Visitante, ind_Ativo);
        }
    }
}
