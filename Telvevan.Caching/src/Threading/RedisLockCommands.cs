using StackExchange.Redis;

namespace Telvevan.Caching.Threading;

/// <summary>
/// Runs the Redis commands used by the lock factory and lock.
/// </summary>
internal sealed class RedisLockCommands
{
	/// <summary>
	/// GET and PEXPIRE run in one script so no other client can take the key between the ownership
	/// check and the extension.
	/// </summary>
	private static readonly LuaScript _extendScript = LuaScript.Prepare(
		"if redis.call('GET', @key) == @lockId then\n" +
		"    redis.call('PEXPIRE', @key, @expiryMs)\n" +
		"    return 1\n" +
		"end\n" +
		"\n" +
		"return 0"
	);

	/// <summary>
	/// The compare and delete are atomic, so a lock that expired and was taken by another owner is
	/// never deleted.
	/// </summary>
	private static readonly LuaScript _releaseScript = LuaScript.Prepare(
		"if redis.call('GET', @key) == @lockId then\n" +
		"    return redis.call('DEL', @key)\n" +
		"end\n" +
		"\n" +
		"return 0"
	);

	private readonly IDatabase _database;

	public RedisLockCommands(IDatabase database)
	{
		_database = database;
	}

	/// <summary>
	/// Attempts to acquire a lock at <paramref name="key"/> with value <paramref name="lockId"/>
	/// and the given expiry.
	/// </summary>
	public Task<bool> TryAcquireAsync(RedisKey key, RedisValue lockId, TimeSpan expiryTime, CancellationToken cancellationToken)
	{
		// SET with NX and an expiry is a single atomic command; false means another owner holds
		// the key.
		return _database.StringSetAsync(key, lockId, expiryTime, When.NotExists)
			.WaitAsync(cancellationToken);
	}

	/// <summary>
	/// Attempts to extend the lock if and only if we still own it via <paramref name="lockId"/>.
	/// </summary>
	public async Task<bool> TryExtendAsync(RedisKey key, RedisValue lockId, TimeSpan expiryTime, CancellationToken cancellationToken)
	{
		RedisResult result = await _database.ScriptEvaluateAsync(
			_extendScript,
			new
			{
				key,
				lockId,
				expiryMs = (long)expiryTime.TotalMilliseconds
			})
			.WaitAsync(cancellationToken);

		return !result.IsNull && (long)result == 1;
	}

	/// <summary>
	/// Releases the lock if and only if we still own it via <paramref name="lockId"/>. Returns
	/// <c>false</c> when the key is missing or owned by someone else (e.g. expired and reacquired).
	/// </summary>
	public async Task<bool> TryReleaseAsync(RedisKey key, RedisValue lockId, CancellationToken cancellationToken)
	{
		RedisResult result = await _database.ScriptEvaluateAsync(
			_releaseScript,
			new
			{
				key,
				lockId
			}).WaitAsync(cancellationToken);

		// DEL returns the number of keys removed, so 1 means this owner's key was deleted.
		return !result.IsNull && (long)result >= 1;
	}
}
