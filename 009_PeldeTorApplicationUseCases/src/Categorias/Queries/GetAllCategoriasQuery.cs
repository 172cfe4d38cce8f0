/*
 * Parameterless query message whose handler returns a list of Categoria entities.
 */
namespace PeldeTor.Application.Use_Cases.Categorias.Queries
{
    public class GetAllCategoriasQuery : Use_Cases.Interfaces.IQuery<List<Domain.Entities.Categoria>>
    {
    }
}
