/*
 * Carries the fields for a category update and turns them into a new Categoria through
 * Categoria.Create.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Application.Use_Cases.Interfaces;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.AtualizarCategoria
{
    public class AtualizarCategoriaCommand : ICommand<Categoria>
    {
        public int ID { get; set; }
        public string? dsc_Categoria { get; set; }
        public short? ind_Visitante { get; set; }
        public short? ind_Ativo { get; set; }
       
        /// <summary>
        /// ID is not passed to Create, so the built entity holds only the description and the two
        /// indicator flags.
        /// </summary>
        public IBaseEntity ToEntity() => Categoria.Create(dsc_Categoria, ind_Visitante, ind_Ativo);

    }
}
