namespace elvotor.Interfaces;

/// <summary>
/// A service for caching data to disk.
/// </summary>
public interface ICacheService
{
    /// <summary>
    /// Gets the date and time the cache entry was created at if it has been set, otherwise <see langword="null"/> if it not.
    /// </summary>
    /// <typeparam name="T">The object type of the cache entity.</typeparam>
    /// <param name="key">The unique key used to identify the cache entity.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the operation.</param>
    /// <returns>Returns the <see langword="DateTimeOffset"/> of when the created at value was set, otherwise <see langword="null"/> if it has not been set.</returns>
    Task<DateTimeOffset?> GetCreatedAtAsync<T>(string key, CancellationToken cancellationToken = default);

    /// <summary>
	/// Asynchronously sets the value of the cache entity with the specified key.
	/// </summary>
	/// <typeparam name="T">The object type of the cache entity.</typeparam>
    /// <param name="key">The unique key used to identify the cache entity.</param>
    /// <param name="value">The value of the cache entity.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the operation.</param>
    /// <returns>A <see cref="Task"/> representing the asynchronous operation.</returns>
    Task SetAsync<T>(string key, T value, CancellationToken cancellationToken = default);

    /// <summary>
    /// Asynchronously gets the value of the cache entity with the specified key.
    /// </summary>
    /// <typeparam name="T">The object type of the cache entity.</typeparam>
    /// <param name="key">The unique key used to identify the cache entity.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the operation.</param>
    /// <returns>Returns the value of the cache entity if found, otherwise <see langword="null"/>.</returns>
    Task<T> GetAsync<T>(string key, CancellationToken cancellationToken = default);

    /// <summary>
    /// Asynchronously gets all cache entities of the specified type.
    /// </summary>
    /// <typeparam name="T">The object type of the cache entity.</typeparam>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the operation.</param>
    /// <returns>Returns the value of all cache entities of the specified type if found, otherwise <see langword="null"/>.</returns>
    Task<IEnumerable<T>> GetAllAsync<T>(CancellationToken cancellationToken = default);

    /// <summary>
    /// Asynchronously removes the cache entity with the specified key.
    /// </summary>
    /// <typeparam name="T">The object type of the cache entity.</typeparam>
    /// <param name="key">The unique key used to identify the cache entity.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the operation.</param>
    /// <returns>A <see cref="Task"/> containing a boolean value; if successfull then <see langword="true"/> otherwise if the cache entity did not exist or an error occured then <see langword="false"/>.</returns>.
    Task<bool> RemoveAsync<T>(string key, CancellationToken cancellationToken = default);

    /// <summary>
    /// Asynchronously removes all available cache entities.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the operation.</param>
    /// <returns>A <see cref="Task"/> containing a boolean value; if successfull then <see langword="true"/> otherwise if an error occured then <see langword="false"/>.</returns>.
    Task<bool> ClearAsync(CancellationToken cancellationToken = default);
}
