/*
 * Query for a single Categoria, selected by its ID property.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Application.Use_Cases.Categorias.Queries.GetCategoriaByID
{
    public record GetCategoriaByIDQuery: IQuery<Categoria>
    {
        public int ID { get; set; }
    }
}
