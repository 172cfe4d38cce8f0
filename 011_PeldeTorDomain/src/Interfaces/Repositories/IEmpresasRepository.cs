/*
 * Company repository whose only addition is description validation with an optional id.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IEmpresasRepository : IBaseRepository<Empresa> 
    {
        Task<bool> ValidarDescricaoAsync(string descricao, int? id_empresa, CancellationToken cancellationToken);
    }
}
