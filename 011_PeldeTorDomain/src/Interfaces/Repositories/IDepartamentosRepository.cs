/*
 * Department repository whose only addition is description validation with an optional id.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IDepartamentosRepository : IBaseRepository<Departamento>
    {
        Task<bool> ValidarDescricaoAsync(string descricao, int? id_departamento, CancellationToken cancellationToken);
    }
}
