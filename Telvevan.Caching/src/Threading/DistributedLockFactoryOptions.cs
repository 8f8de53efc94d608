namespace Telvevan.Caching.Threading;

/// <summary>
/// Settings shared by the locks a <see cref="RedisDistributedLockFactory"/> creates.
/// </summary>
public class DistributedLockFactoryOptions
{
	/// <summary>
	/// Redis keys are the prefix and the lock key joined by a colon, e.g. "lock:job".
	/// </summary>
	public string KeyPrefix { get; set; } = "lock";

	/// <summary>
	/// Renewal period as a fraction of the expiry; zero or less turns auto-extension off.
	/// </summary>
	public double AutoExtendThreshold { get; set; } = 0.5;

	/// <summary>
	/// Spread of the wait between acquire attempts, as a fraction of the retry time.
	/// </summary>
	public double RetryJitterFactor { get; set; } = 0.2;

	public bool EnableTracing { get; set; }

	public bool EnableMetrics { get; set; }
}
