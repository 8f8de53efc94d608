/*
 * Defines the outcomes of a distributed lock attempt and a lock handle that can be extended,
 * released and disposed asynchronously.
 */
namespace Telvevan.Caching.Threading;

public enum DistributedLockStatus
{
    Acquired,
    Conflicted,
    Expired,
    Error,
}

public interface IDistributedLock : IAsyncDisposable
{
    string Key { get; }
    string LockId { get; }
    bool IsAcquired { get; }
    DistributedLockStatus Status { get; }
    int ExtendCount { get; }
    Task<bool> ExtendAsync(TimeSpan expiry, CancellationToken cancellationToken);
    Task ReleaseAsync(CancellationToken cancellationToken);
}
