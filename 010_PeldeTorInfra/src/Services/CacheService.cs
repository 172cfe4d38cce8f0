/*
 * Wraps IMemoryCache so that loaders run only on a cache miss, with an absolute expiration of five
 * minutes unless one is given. Each created key is filed by name into groups in a static registry.
 * Later this registry lets a whole family of filtered results be evicted without enumerating the
 * cache. The three GetOrCreateAsync overloads differ only in the arguments they pass on to the
 * loader.
 */
using Microsoft.Extensions.Caching.Memory;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Infra.Services
{
	public class CacheService : ICacheService
	{
		private readonly IMemoryCache _memoryCache;
		private readonly TimeSpan _defaultExpiration = TimeSpan.FromMinutes(5);

		/// <summary>
		/// _keys is static, so TryAdd keeps lists built by earlier instances; the three groups must
		/// exist before SaveKey or the removal methods index them.
		/// </summary>
		public CacheService(IMemoryCache memoryCache)
		{
			_memoryCache = memoryCache;

			_keys.TryAdd("FiltrarCartoes", new List<string>());
			_keys.TryAdd("FiltrarPessoas", new List<string>());
			_keys.TryAdd("EquipamentosFaciais", new List<string>());
		}

		/// <summary>
		/// SaveKey runs inside the factory, so a key is filed only when its entry is created.
		/// Expiration counts from creation, and reads do not extend it.
		/// </summary>
		public async Task<T> GetOrCreateAsync<T>(string cacheKey, Func<CancellationToken, Task<T>> query, TimeSpan? expirationTime = default, CancellationToken cancellationToken = default)
		{
			return await _memoryCache.GetOrCreateAsync(cacheKey, entry =>
			{
				entry.SetAbsoluteExpiration(expirationTime ?? _defaultExpiration);
				SaveKey(cacheKey);
				return query(cancellationToken);
			});
		}

		public async Task<List<T>> GetOrCreateAsync<T>(string cacheKey, Func<Expression<Func<T, bool>>, CancellationToken, Task<List<T>>> query, Expression<Func<T, bool>> where, TimeSpan? expirationTime = default, CancellationToken cancellationToken = default)
		{
			return await _memoryCache.GetOrCreateAsync(cacheKey, entry =>
			{
				entry.SetAbsoluteExpiration(expirationTime ?? _defaultExpiration);
				SaveKey(cacheKey);
				return query(where, cancellationToken);
			});
		}

		public async Task<T> GetOrCreateAsync<T>(string cacheKey, Func<string, CancellationToken, Task<T>> query, string value, TimeSpan? expirationTime = default, CancellationToken cancellationToken = default)
		{
			return await _memoryCache.GetOrCreateAsync(cacheKey, entry =>
			{
				entry.SetAbsoluteExpiration(expirationTime ?? _defaultExpiration);
				SaveKey(cacheKey);
				return query(value, cancellationToken);
			});
		}

		public void Remove(string cacheKey)
		{
			_memoryCache.Remove(cacheKey);
		}

		/// <summary>
		/// Collects the filed card keys that contain Tipo= followed by each tipo; for example,
		/// tipos [2] picks a key holding Tipo=2. Names stay in the registry after removal.
		/// </summary>
		public void RemoveFiltrarCartoesKeys(List<int> tipos)
		{
			var keysToRemove = new List<string>();

			foreach (var tipo in tipos)
			{
				lock (_keys)
				{
					keysToRemove.AddRange(_keys["FiltrarCartoes"]
						.Where(k => k.Contains($"Tipo={tipo}"))
						.ToList());
				}
			}

			if (keysToRemove.Count > 0)
			{
				foreach (var key in keysToRemove)
				{
					Remove(key);
				}
			}
		}

		public void RemoveFiltrarPessoasKeys()
		{
			List<string> pessoasKeys;
			lock (_keys)
			{
				pessoasKeys = _keys["FiltrarPessoas"].ToList();
			}

			foreach (var key in pessoasKeys)
			{
				Remove(key);
			}
		}

		/// <summary>
		/// A key holding several markers is filed in each matching group, and the Contains check
		/// keeps each group free of duplicates.
		/// </summary>
		private void SaveKey(string key)
		{
			lock (_keys)
			{
				if (key.Contains("FiltrarCartoes") && !_keys["FiltrarCartoes"].Contains(key))
				{
					_keys["FiltrarCartoes"].Add(key);
				}

				if (key.Contains("FiltrarPessoas") && !_keys["FiltrarPessoas"].Contains(key))
				{
					_keys["FiltrarPessoas"].Add(key);
				}

				if (key.Contains("EquipamentoFacial_") && !_keys["EquipamentosFaciais"].Contains(key))
				{
					_keys["EquipamentosFaciais"].Add(key);
				}
			}
		}

		/// <summary>
		/// The lists are plain List objects, so every access to them goes through lock (_keys).
		/// </summary>
		private static ConcurrentDictionary<string, List<string>> _keys = new();
	}
}
