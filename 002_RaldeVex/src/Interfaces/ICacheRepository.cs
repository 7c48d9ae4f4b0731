/*
 * Contract for a typed cache addressed by key; GetCacheEntityAsync can skip expiry through
 * neverExpire, and UpdateCacheEntityAsync takes either one entity or a sequence.
 */
namespace elvotor.Interfaces;

public interface ICacheRepository
{
    Task ClearCacheEntitiesAsync();

    Task<IEnumerable<T>> AddCacheEntityAsync<T>(string key, T entity);

    Task<T> GetCacheEntityAsync<T>(string key, bool neverExpire = false);

    Task<T> UpdateCacheEntityAsync<T>(string key, T entity);

    Task<IEnumerable<T>> UpdateCacheEntityAsync<T>(string key, IEnumerable<T> entities);
}
