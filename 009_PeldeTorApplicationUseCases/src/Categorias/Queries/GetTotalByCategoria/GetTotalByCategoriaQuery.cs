/*
 * Request for the number of Pessoas linked to the category with this ID.
 */
namespace PeldeTor.Application.Use_Cases.Categorias.Queries.GetTotalByCategoria
{
    public record GetTotalByCategoriaQuery : Use_Cases.Interfaces.IQuery<object>
    {
		public int ID { get; set; }
	}
}
