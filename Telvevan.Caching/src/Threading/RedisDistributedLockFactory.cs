/*
 * Acquires Redis-backed distributed locks. Each call to the five-argument CreateLockAsync first
 * opens one shared connection lazily through EnsureConnectedAsync. It then tries a set-if-absent
 * on the prefixed key with a fresh lock id, retrying with jittered delays until it takes the lock
 * or the wait deadline passes. Status, attempt count and duration go to the shared
 * RedisLockDiagnostics and the logger. The outcome, success or not, is returned as a
 * RedisDistributedLock carrying the commands, id and status, and DisposeAsync tears down
 * diagnostics and the connection.
 */
using System.Diagnostics;
using System.Threading;
using Microsoft.Extensions.Logging;
using StackExchange.Redis;

namespace Telvevan.Caching.Threading;

/// <summary>
/// Creates <see cref="IDistributedLock"/> instances backed by a single lazily-created Redis
/// connection.
/// </summary>
internal sealed partial class RedisDistributedLockFactory : IDistributedLockFactory, IAsyncDisposable
{
	private readonly string _connectionString;
	private readonly DistributedLockFactoryOptions _options;
	private readonly TimeProvider _timeProvider;
	private readonly ILoggerFactory _loggerFactory;
	private readonly ILogger<RedisDistributedLockFactory> _logger;
	private readonly RedisLockDiagnostics _diagnostics;

	/// <summary>
	/// Held only while the connection is being created, so concurrent first callers open a single
	/// multiplexer between them.
	/// </summary>
	private readonly SemaphoreSlim _connectionSemaphore;
	private ConnectionMultiplexer? _multiplexer;
	/// <summary>
	/// Null until the first successful connect; after that every call and every created lock reuses
	/// it.
	/// </summary>
	private RedisLockCommands? _commands;

	public RedisDistributedLockFactory(
		string connectionString,
		DistributedLockFactoryOptions options,
		TimeProvider timeProvider,
		ILoggerFactory loggerFactory)
	{
		_connectionString = connectionString;
		_options = options;
		_timeProvider = timeProvider;
		_loggerFactory = loggerFactory;
		_logger = loggerFactory.CreateLogger<RedisDistributedLockFactory>();
		_diagnostics = new RedisLockDiagnostics(options.EnableTracing, options.EnableMetrics);
		_connectionSemaphore = new SemaphoreSlim(1, 1);
	}

	/// <inheritdoc />
	public Task<IDistributedLock> CreateLockAsync(string key, TimeSpan expiryTime, CancellationToken cancellationToken)
	{
		// Zero wait and retry mean one attempt with no deadline, so the returned lock may already
		// be Conflicted or Error.
		return CreateLockAsync(key, expiryTime, TimeSpan.Zero, TimeSpan.Zero, cancellationToken);
	}

	/// <inheritdoc />
	public async Task<IDistributedLock> CreateLockAsync(
		string key,
		TimeSpan expiryTime,
		TimeSpan waitTime,
		TimeSpan retryTime,
		CancellationToken cancellationToken)
	{
		ArgumentException.ThrowIfNullOrEmpty(key);

		if (expiryTime <= TimeSpan.Zero)
		{
			throw new ArgumentOutOfRangeException(nameof(expiryTime), "Expiry must be positive.");
		}

		RedisLockCommands commands = await EnsureConnectedAsync(cancellationToken);

		// A new 32-hex-digit id is stored as the key's value; the extend and release scripts
		// compare against it, so only this holder's id can change or delete the key.
		var lockId = Guid.NewGuid().ToString("N");
		// Example: prefix "app" and key "orders" give the Redis key "app:orders".
		var redisKey = new RedisKey(_options.KeyPrefix + ":" + key);

		using Activity? activity = _diagnostics.StartAcquire(key, expiryTime, waitTime, retryTime);

		// Starts as Conflicted, so a loop that only ever sees false from Redis reports a conflict;
		// once an attempt throws it stays Error unless a later attempt acquires.
		DistributedLockStatus status = DistributedLockStatus.Conflicted;
		// Without a positive wait there is no deadline and the loop exits after the first attempt;
		// the deadline uses wall-clock time, while the reported duration uses the timestamp below.
		DateTimeOffset? deadline = waitTime > TimeSpan.Zero ? _timeProvider.GetUtcNow() + waitTime : null;

		int attempts = 0;
		Exception? lastError = null;
		long startTimestamp = _timeProvider.GetTimestamp();

		while (true)
		{
			attempts++;
			cancellationToken.ThrowIfCancellationRequested();

			try
			{
				bool acquired = await commands.TryAcquireAsync(redisKey, lockId, expiryTime, cancellationToken);
				if (acquired)
				{
					status = DistributedLockStatus.Acquired;
					break;
				}
			}
			catch (OperationCanceledException)
			{
				// Cancellation propagates instead of being counted as a Redis error and retried.
				throw;
			}
			catch (Exception ex)
			{
				lastError = ex;
				status = DistributedLockStatus.Error;
				Log.RedisErrorDuringAcquire(_logger, ex, key, attempts);
			}

			// Checked after each attempt, so at least one attempt runs even when the wait is tiny.
			if (deadline is null || _timeProvider.GetUtcNow() >= deadline.Value)
			{
				break;
			}

			// Example: retry 200 ms with jitter factor 0.25 waits between 150 and 250 ms; a
			// non-positive retry gives no delay.
			TimeSpan jittered = ComputeJitteredRetry(retryTime);
			try
			{
				await Task.Delay(jittered, _timeProvider, cancellationToken);
			}
			catch (OperationCanceledException)
			{
				throw;
			}
		}

		TimeSpan elapsed = _timeProvider.GetElapsedTime(startTimestamp);
		var durationMs = elapsed.TotalMilliseconds;

		activity?.SetTag("lock.id", lockId);
		activity?.SetTag("lock.status", status.ToString().ToLowerInvariant());
		activity?.SetTag("lock.attempts", attempts);
		if (lastError is not null)
		{
			activity?.AddException(lastError);
		}

		// Any status other than Acquired or Error is recorded with the result tag "conflicted".
		_diagnostics.RecordAcquire(status switch
		{
			DistributedLockStatus.Acquired => "acquired",
			DistributedLockStatus.Error => "error",
			_ => "conflicted"
		}, durationMs);

		if (status == DistributedLockStatus.Acquired)
		{
			Log.DistributedLockAcquired(_logger, key, lockId, expiryTime.TotalMilliseconds, attempts);
		}
		else if (waitTime > TimeSpan.Zero)
		{
			// A failed single attempt with no wait is not logged; only failures after a positive
			// wait get this warning.
			Log.DistributedLockNotAcquiredWithinWait(_logger, key, waitTime.TotalMilliseconds, attempts, status);
		}

		// A lock object is returned for every outcome that does not throw, so callers tell success
		// from failure by its status.
		return new RedisDistributedLock(
			commands,
			key,
			lockId,
			redisKey,
			expiryTime,
			status,
			_options,
			_timeProvider,
			_loggerFactory.CreateLogger<RedisDistributedLock>(),
			_diagnostics);
	}

	private TimeSpan ComputeJitteredRetry(TimeSpan retry)
	{
		if (retry <= TimeSpan.Zero)
		{
			return TimeSpan.Zero;
		}

		double jitter = _options.RetryJitterFactor;
		if (jitter <= 0)
		{
			return retry;
		}

		var baseMs = retry.TotalMilliseconds;
		var range = baseMs * jitter;
		// [-range, +range]
		var deltaMs = ((Random.Shared.NextDouble() * 2.0) - 1.0) * range;
		// The 1 ms floor matters when the factor is 1 or more: retry 100 ms with factor 1.5 can
		// draw a delta of -150 ms, giving -50 ms, which becomes 1 ms.
		return TimeSpan.FromMilliseconds(Math.Max(1, baseMs + deltaMs));
	}

	private async ValueTask<RedisLockCommands> EnsureConnectedAsync(CancellationToken cancellationToken)
	{
		// Fast path once connected; the check is repeated inside the semaphore so a caller that
		// waited behind the first connect reuses its result.
		if (_commands is not null)
		{
			return _commands;
		}

		await _connectionSemaphore.WaitAsync(cancellationToken);
		try
		{
			if (_commands is null)
			{
				// If connecting throws or is cancelled, _commands stays null and the next call
				// tries again.
				_multiplexer = await ConnectionMultiplexer.ConnectAsync(_connectionString).WaitAsync(cancellationToken);
				IDatabase db = _multiplexer.GetDatabase();
				_commands = new RedisLockCommands(db);
			}

			return _commands;
		}
		finally
		{
			_connectionSemaphore.Release();
		}
	}

	/// <inheritdoc />
	public async ValueTask DisposeAsync()
	{
		// The multiplexer is disposed only if a connection was made, and clearing the field makes
		// a repeated dispose skip it.
		_diagnostics.Dispose();
		if (_multiplexer is not null)
		{
#pragma warning disable CA1849
			await _multiplexer.DisposeAsync();
#pragma warning restore CA1849
			_multiplexer = null;
		}

		_connectionSemaphore.Dispose();
	}

	/// <summary>
	/// High-performance log messages for the Redis distributed lock factory.
	/// </summary>
	private static partial class Log
	{
		[LoggerMessage(
			Level = LogLevel.Warning,
			Message = "Redis error during acquire attempt. Key: '{key}'. Attempt: {attempt}.")]
		public static partial void RedisErrorDuringAcquire(ILogger logger, Exception ex, string key, int attempt);

		[LoggerMessage(
			Level = LogLevel.Debug,
			Message = "Distributed lock acquired. Key: '{key}'. LockId: '{lockId}'. ExpiryMs: {expiryMs}. Attempts: {attempts}.")]
		public static partial void DistributedLockAcquired(ILogger logger, string key, string lockId, double expiryMs, int attempts);

		[LoggerMessage(
			Level = LogLevel.Warning,
			Message = "Distributed lock not acquired within wait. Key: '{key}'. WaitMs: {waitMs}. Attempts: {attempts}. Status: {status}.")]
		public static partial void DistributedLockNotAcquiredWithinWait(ILogger logger, string key, double waitMs, int attempts, DistributedLockStatus status);
	}
}
