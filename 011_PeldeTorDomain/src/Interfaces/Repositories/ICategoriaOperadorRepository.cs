/*
 * Category-operator repository that also lists the category links with permissions for one
 * operator id.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface ICategoriaOperadorRepository : IBaseRepository<CategoriaOperador>
    {
        Task<List<CategoriaOperador>> GetCategoriasComPermissoesOperador(int operador, CancellationToken cancellationToken);
    }
}
