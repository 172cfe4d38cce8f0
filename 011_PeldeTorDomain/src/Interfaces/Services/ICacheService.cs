/*
 * Provides a string-keyed get-or-create cache. Each GetOrCreateAsync overload takes a cacheKey, a
 * query delegate that receives the CancellationToken, and an optional expirationTime. Entries can
 * be removed one key at a time or as the groups of FiltrarCartoes and FiltrarPessoas keys.
 */
using System.Linq.Expressions;

namespace PeldeTor.Domain.Interfaces.Services
{
    public interface ICacheService
    {
        Task<T> GetOrCreateAsync<T>(string cacheKey, Func<CancellationToken, Task<T>> query, TimeSpan? expirationTime = null, CancellationToken cancellationToken = default);
        void Remove(string cacheKey);
        void RemoveFiltrarCartoesKeys(List<int> tipos);
        void RemoveFiltrarPessoasKeys();
        /// <summary>
        /// The delegate's first parameter has the same type as where, so the filter travels with
        /// the call rather than being captured inside the delegate.
        /// </summary>
        Task<List<T>> GetOrCreateAsync<T>(string cacheKey, Func<Expression<Func<T, bool>>, CancellationToken, Task<List<T>>> query, Expression<Func<T, bool>> where, TimeSpan? expirationTime = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Same pattern as above, with a string value matching the delegate's first parameter.
        /// </summary>
        Task<T> GetOrCreateAsync<T>(string cacheKey, Func<string, CancellationToken, Task<T>> query, string value, TimeSpan? expirationTime = null, CancellationToken cancellationToken = default);
    }
}
