/*
 * Holds one Redis lock entry, named by a key and lock id, renews it on a timer while it is held,
 * and releases it on request or on dispose. ExtendAsync, ReleaseAsync and the timer tick each take
 * a one-slot semaphore before calling ExtendInternalAsync or ReleaseInternalAsync, so these paths
 * never send Redis commands for this lock at the same time. The constructor sets the starting
 * status. A lost extend or a release attempt that reaches Redis without throwing moves it to
 * Expired. After that, extending and ticking do nothing, and releasing only records a no-op.
 * DisposeAsync stops the timer, waits for the last tick and then releases once.
 */
using Microsoft.Extensions.Logging;
using StackExchange.Redis;

namespace Telvevan.Caching.Threading;

internal sealed partial class RedisDistributedLock : IDistributedLock, IAsyncDisposable
{
    private readonly RedisLockCommands _commands;
    private readonly RedisKey _redisKey;
    private readonly RedisValue _lockIdValue;
    private readonly TimeSpan _initialExpiry;
    private readonly DistributedLockFactoryOptions _options;
    private readonly TimeProvider _timeProvider;
    private readonly ILogger<RedisDistributedLock> _logger;
    private readonly RedisLockDiagnostics _diagnostics;

    /// <summary>
    /// Initial count 1 makes this a mutex: manual calls wait their turn, while the timer tick takes
    /// it with a zero timeout and skips the tick if it is busy.
    /// </summary>
    private readonly SemaphoreSlim _semaphore = new(1);
    private ITimer? _extendTimer;
    /// <summary>
    /// Starts as a completed task so that DisposeAsync can await it even when no tick has run yet.
    /// </summary>
    private Task _currentTickTask = Task.CompletedTask;
    /// <summary>
    /// Changed only through Interlocked.Increment after a successful extend, and exposed through
    /// ExtendCount.
    /// </summary>
    private int _extendCount;
    private DistributedLockStatus _status;
    private bool _disposed;

    public string Key { get; }
    public string LockId { get; }
    public bool IsAcquired => _status == DistributedLockStatus.Acquired;
    public DistributedLockStatus Status => _status;
    public int ExtendCount => _extendCount;

    public RedisDistributedLock(
        RedisLockCommands commands,
        string key,
        string lockId,
        RedisKey redisKey,
        TimeSpan initialExpiry,
        DistributedLockStatus initialStatus,
        DistributedLockFactoryOptions options,
        TimeProvider timeProvider,
        ILogger<RedisDistributedLock> logger,
        RedisLockDiagnostics diagnostics)
    {
        _commands = commands;
        _redisKey = redisKey;
        _lockIdValue = lockId;
        _initialExpiry = initialExpiry;
        _status = initialStatus;
        _options = options;
        _timeProvider = timeProvider;
        _logger = logger;
        _diagnostics = diagnostics;
        Key = key;
        LockId = lockId;

        // Only a lock that starts in the Acquired state is renewed automatically; any other
        // starting status never gets a timer.
        if (initialStatus == DistributedLockStatus.Acquired)
        {
            StartExtendTimer();
        }
    }

    public async Task<bool> ExtendAsync(TimeSpan expiry, CancellationToken cancellationToken)
    {
        // Both checks run before waiting on the semaphore, so a disposed or non-acquired lock
        // returns false at once without queuing.
        if (_disposed) return false;
        if (_status != DistributedLockStatus.Acquired) return false;

        await _semaphore.WaitAsync(cancellationToken);
        try
        {
            // A manual extend uses the caller's expiry, whereas the timer always renews with the
            // initial expiry.
            return await ExtendInternalAsync(expiry, source: "manual", cancellationToken);
        }
        finally
        {
            _semaphore.Release();
        }
    }

    public async Task ReleaseAsync(CancellationToken cancellationToken)
    {
        // Once disposed, release returns quietly instead of touching the semaphore, which
        // DisposeAsync has disposed.
        if (_disposed) return;

        await _semaphore.WaitAsync(cancellationToken);
        try
        {
            await ReleaseInternalAsync(cancellationToken);
        }
        finally
        {
            _semaphore.Release();
        }
    }

    public async ValueTask DisposeAsync()
    {
        if (_disposed) return;

        // 1. Stop timer (no new ticks).
        var timer = _extendTimer;
        _extendTimer = null;
        if (timer != null)
        {
            await timer.DisposeAsync();
        }

        // 2. Wait for any in-flight tick to finish (swallow errors — tick handles its own).
        try
        {
            // After the timer is disposed and cleared, this is the only tick task left that could
            // still be holding the semaphore.
            await _currentTickTask;
        }
        catch
        {
            // Errors already handled in the tick.
        }

        // 3. Semaphore guard then release.
        await _semaphore.WaitAsync();
        try
        {
            // Checked again under the semaphore because a second DisposeAsync call may have passed
            // the first check; only the first caller to get here releases the lock and sets the
            // flag.
            if (!_disposed)
            {
                // Uses CancellationToken.None so that no caller token can cut the release short
                // during disposal.
                await ReleaseInternalAsync(CancellationToken.None);
                _disposed = true;
            }
        }
        finally
        {
            _semaphore.Release();
        }

        _semaphore.Dispose();
    }

    private async Task<bool> ExtendInternalAsync(TimeSpan expiry, string source, CancellationToken cancellationToken)
    {
        using var activity = _diagnostics.StartExtend(Key, LockId, expiry, _extendCount, source);
        try
        {
            // A false result is treated as the lock no longer belonging to this id, so the lock is
            // marked Expired and renewal stops.
            var extended = await _commands.TryExtendAsync(_redisKey, _lockIdValue, expiry, cancellationToken);
            if (extended)
            {
                Interlocked.Increment(ref _extendCount);
                Log.DistributedLockExtended(_logger, Key, LockId, expiry.TotalMilliseconds, source);
                activity?.SetTag("lock.result", "extended");
                _diagnostics.RecordExtend("extended", source);
                return true;
            }

            Log.DistributedLockLostDuringExtend(_logger, Key, LockId, source);
            _status = DistributedLockStatus.Expired;
            activity?.SetTag("lock.result", "lost");
            _diagnostics.RecordExtend("lost", source);
            StopExtendTimer();
            return false;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Log.RedisErrorDuringExtend(_logger, ex, Key, LockId, source);
            activity?.AddException(ex);
            activity?.SetTag("lock.result", "error");
            _diagnostics.RecordExtend("error", source);
            return false;
        }
    }

    private async Task ReleaseInternalAsync(CancellationToken cancellationToken)
    {
        // Releasing a lock that is not Acquired never calls Redis; it only logs and records a
        // no-op.
        if (_status != DistributedLockStatus.Acquired)
        {
            Log.DistributedLockReleaseNoOp(_logger, _status, Key, LockId);
            _diagnostics.RecordRelease("noop");
            return;
        }

        using var activity = _diagnostics.StartRelease(Key, LockId);
        try
        {
            var released = await _commands.TryReleaseAsync(_redisKey, _lockIdValue, cancellationToken);
            // Expired is set whether or not Redis reported a release. If the call throws, this
            // line is skipped and the status stays Acquired.
            _status = DistributedLockStatus.Expired;
            Log.DistributedLockReleased(_logger, Key, LockId, released);
            activity?.SetTag("lock.result", released ? "released" : "noop");
            _diagnostics.RecordRelease(released ? "released" : "noop");
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Log.RedisErrorDuringRelease(_logger, ex, Key, LockId);
            activity?.AddException(ex);
            activity?.SetTag("lock.result", "error");
            _diagnostics.RecordRelease("error");
        }
    }

    private void StartExtendTimer()
    {
        // The tick interval is a fraction of the initial expiry; for example, a 30 s expiry with a
        // threshold of 0.5 gives ticks every 15 s. A threshold of zero or less, or a zero expiry,
        // gives no timer.
        var tickInterval = TimeSpan.FromMilliseconds(
            _initialExpiry.TotalMilliseconds * _options.AutoExtendThreshold);
        if (tickInterval <= TimeSpan.Zero)
        {
            return;
        }
        // The due time and the period are the same, so the first renewal happens one interval
        // after acquisition and then repeats at that interval.
        _extendTimer = _timeProvider.CreateTimer(OnExtendTimerTick, null, tickInterval, tickInterval);
    }

    private void StopExtendTimer()
    {
        var timer = _extendTimer;
        _extendTimer = null;
        timer?.Dispose();
    }

    private void OnExtendTimerTick(object? state)
    {
        // The timer callback is synchronous, so the async tick is started here and its task is
        // stored so that DisposeAsync can wait for it.
        _currentTickTask = OnExtendTimerTickAsync();
    }

    private async Task OnExtendTimerTickAsync()
    {
        if (_disposed || _status != DistributedLockStatus.Acquired)
        {
            return;
        }

        // A zero timeout means a tick that finds a manual extend, a release or a dispose in
        // progress is skipped rather than queued behind it.
        if (!await _semaphore.WaitAsync(0))
        {
            return;
        }
        try
        {
            // Checked again after taking the semaphore, because a release or a lost extend may
            // have finished between the first check and this point.
            if (_disposed || _status != DistributedLockStatus.Acquired)
            {
                return;
            }

            await ExtendInternalAsync(_initialExpiry, source: "auto", CancellationToken.None);
        }
        catch (Exception ex)
        {
            // Catches what ExtendInternalAsync lets through, such as OperationCanceledException,
            // so that a tick never ends with an unobserved fault.
            Log.UnexpectedAutoExtendError(_logger, ex, Key, LockId);
        }
        finally
        {
            _semaphore.Release();
        }
    }

    // Structured log source-gen.
    private static partial class Log
    {
        /// <summary>
        /// Routine extends, releases and no-ops log at Debug, a lost lock and Redis failures at
        /// Warning, and an unexpected failure in the timer tick at Error.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Debug, Message = "Distributed lock extended. Key: '{key}'. LockId: '{lockId}'. ExpiryMs: {expiryMs}. Source: '{source}'.")]
        public static partial void DistributedLockExtended(ILogger logger, string key, string lockId, double expiryMs, string source);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Distributed lock lost during extend. Key: '{key}'. LockId: '{lockId}'. Source: '{source}'.")]
        public static partial void DistributedLockLostDuringExtend(ILogger logger, string key, string lockId, string source);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Redis error during extend. Key: '{key}'. LockId: '{lockId}'. Source: '{source}'.")]
        public static partial void RedisErrorDuringExtend(ILogger logger, Exception ex, string key, string lockId, string source);

        [LoggerMessage(Level = LogLevel.Debug, Message = "Distributed lock release no-op (status={status}). Key: '{key}'. LockId: '{lockId}'.")]
        public static partial void DistributedLockReleaseNoOp(ILogger logger, DistributedLockStatus status, string key, string lockId);

        [LoggerMessage(Level = LogLevel.Debug, Message = "Distributed lock released. Key: '{key}'. LockId: '{lockId}'. Released: {released}.")]
        public static partial void DistributedLockReleased(ILogger logger, string key, string lockId, bool released);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Redis error during release. Key: '{key}'. LockId: '{lockId}'.")]
        public static partial void RedisErrorDuringRelease(ILogger logger, Exception ex, string key, string lockId);

        [LoggerMessage(Level = LogLevel.Error, Message = "Unexpected error in auto-extend timer. Key: '{key}'. LockId: '{lockId}'.")]
        public static partial void UnexpectedAutoExtendError(ILogger logger, Exception ex, string key, string lockId);
    }
}
