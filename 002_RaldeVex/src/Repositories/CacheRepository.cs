/*
 * Stores each key as one JSON file that holds the value and its UTC write time, in an "entities"
 * folder under the cache directory. Reads compare that time with a seven-day lifetime, and every
 * write resets it. AddCacheEntityAsync reads the list while ignoring expiry, appends to it and
 * rewrites it, so each add refreshes the whole list's age.
 */
using elvotor.Interfaces;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace elvotor.Repositories;

// Cache entities kept as JSON files in the app's cache folder; an entry older than its lifetime reads as absent unless it never expires.
public class CacheRepository : ICacheRepository
{
    static readonly TimeSpan Lifetime = TimeSpan.FromDays(7);

    class Entry<T>
    {
        public DateTimeOffset CreatedAt { get; set; }
        public T Value { get; set; }
    }

    static string Folder => Path.Combine(FileSystem.CacheDirectory, "entities");

    /// <summary>
    /// Characters that are invalid in file names are dropped from the key. For example, "a/b" and
    /// "ab" both map to ab.json, so such keys share one file.
    /// </summary>
    static string FileOf(string key) => Path.Combine(Folder, string.Concat(key.Split(Path.GetInvalidFileNameChars())) + ".json");

    public Task ClearCacheEntitiesAsync()
    {
        // Deletes the folder recursively; a missing folder is not treated as an error.
        if (Directory.Exists(Folder))
            Directory.Delete(Folder, true);
        return Task.CompletedTask;
    }

    public async Task<IEnumerable<T>> AddCacheEntityAsync<T>(string key, T entity)
    {
        // Reads with expiry ignored, so an old list is extended rather than restarted; a missing
        // file gives a new empty list.
        var entities = (await GetCacheEntityAsync<List<T>>(key, true)) ?? new List<T>();
        entities.Add(entity);
        // Resolves to the IEnumerable overload, which stores the list under the current time.
        return await UpdateCacheEntityAsync<T>(key, entities);
    }

    public async Task<T> GetCacheEntityAsync<T>(string key, bool neverExpire = false)
    {
        var file = FileOf(key);
        if (!File.Exists(file))
            return default;
        // A corrupt file throws from the deserializer and reaches the caller; a file holding only
        // null gives default.
        var entry = JsonConvert.DeserializeObject<Entry<T>>(await File.ReadAllTextAsync(file));
        // For example, an entry written eight days ago is more than seven days old and reads as
        // default unless neverExpire is true.
        if (entry == null || (!neverExpire && DateTimeOffset.UtcNow - entry.CreatedAt > Lifetime))
            return default;
        return entry.Value;
    }

    public async Task<T> UpdateCacheEntityAsync<T>(string key, T entity)
    {
        // Creates the folder before writing; if the folder already exists, this does nothing.
        Directory.CreateDirectory(Folder);
        await File.WriteAllTextAsync(FileOf(key), JsonConvert.SerializeObject(new Entry<T> { CreatedAt = DateTimeOffset.UtcNow, Value = entity }));
        return entity;
    }

    /// <summary>
    /// Copies the sequence into a list before saving, so it serializes as a JSON array and the
    /// caller gets the stored list back.
    /// </summary>
    public async Task<IEnumerable<T>> UpdateCacheEntityAsync<T>(string key, IEnumerable<T> entities) =>
        await UpdateCacheEntityAsync<IEnumerable<T>>(key, entities.ToList());
}
