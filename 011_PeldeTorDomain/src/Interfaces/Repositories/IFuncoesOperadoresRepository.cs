/*
 * Function-operator repository returning, for one operator id, either Funcao items or
 * FuncaoOperador links with permissions.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IFuncoesOperadoresRepository : IBaseRepository<FuncaoOperador>
    {
        Task<List<Funcao>> GetFuncoesOperador(int operador, CancellationToken cancellationToken);
        Task<List<FuncaoOperador>> GetFuncoesComPermissoesOperador(int operador, CancellationToken cancellationToken);
    }
}
