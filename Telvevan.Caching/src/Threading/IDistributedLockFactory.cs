namespace Telvevan.Caching.Threading;

public interface IDistributedLockFactory
{
    /// <summary>
    ///  Create a lock. If the key is not available, returns immediately.
    /// </summary>
    Task<IDistributedLock> CreateLockAsync(
        string key,
        TimeSpan expiryTime,
        CancellationToken cancellationToken);

    /// <summary>
    /// Retries every retryTime until the key is free or waitTime has passed, then returns a lock
    /// whose Status shows the result.
    /// </summary>
    Task<IDistributedLock> CreateLockAsync(
        string key,
        TimeSpan expiryTime,
        TimeSpan waitTime,
        TimeSpan retryTime,
        CancellationToken cancellationToken);
}
