/*
 * Base contract for every repository interface here: each one extends it for its own BaseEntity
 * type and inherits these reads, writes, counts and logging.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using System.Linq.Expressions;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IBaseRepository<TDomain> where TDomain : BaseEntity
    {
        Task<List<TDomain>> GetAllAsync(CancellationToken cancellationToken);
        /// <summary>
        /// Predicates arrive as expression trees, not delegates, so an implementation can inspect
        /// or translate them.
        /// </summary>
        Task<List<TDomain>> QueryAsync(Expression<Func<TDomain, bool>> where, CancellationToken cancellationToken);
        /// <summary>
        /// The list overload returns only a Task; the single-entity overload returns a TDomain.
        /// </summary>
        Task InsertAsync(List<TDomain> entities, CancellationToken cancellationToken);
        Task<TDomain> InsertAsync(TDomain entity, CancellationToken cancellationToken);
        Task<bool> AnyAsync(Expression<Func<TDomain, bool>> where, CancellationToken cancellationToken);
        /// <summary>
        /// The id is typed object, so this contract does not fix the key type.
        /// </summary>
        Task<TDomain> GetByIdAsync(object id, CancellationToken cancellationToken);
        Task<TDomain> GetByIdSemFotoAsync(object id, CancellationToken cancellationToken);
        /// <summary>
        /// Delete and Update are synchronous and take no token, unlike the inserts.
        /// </summary>
        void Delete(List<TDomain> entities);
        void Delete(TDomain entity);
        void Update(List<TDomain> entities);
        void Update(TDomain entity);
        /// <summary>
        /// Records operation log lines under a function; the operator id may be null. Callers that
        /// name no function log operator actions.
        /// </summary>
        void AddLogsOperacao(List<string> logs, FuncoesEnum funcao = FuncoesEnum.Operadores, int? idOperador = null);
        /// <summary>
        /// CountAsync and DisposeAsync take no cancellation token.
        /// </summary>
        Task<long> CountAsync();
        Task DisposeAsync();
    }
}
