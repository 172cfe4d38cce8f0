/*
 * Contract for queries that carry a cache key and an optional expiration time.
 */
namespace PeldeTor.Application.Interfaces
{
    public interface ICachedQuery
    {
        public string Key { get; }
        public TimeSpan? ExpirationTime { get; }
    }
}
