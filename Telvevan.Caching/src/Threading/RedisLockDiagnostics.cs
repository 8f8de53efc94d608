/*
 * Wraps one ActivitySource and one Meter, both named for the lock subsystem and versioned with the
 * assembly version. Two flags fixed at construction gate every span start and every metric record.
 * The factory starts an acquire span and records the acquire result and duration, and the extend
 * and release methods follow the same pattern. When tracing is off the Start methods return null,
 * so callers use null-conditional calls on the result.
 */
using System.Diagnostics;
using System.Diagnostics.Metrics;

namespace Telvevan.Caching.Threading;

/// <summary>
/// Instrumentation covering acquisition, extension, and release of distributed locks:
/// Activity + metrics enabled independently by the caller and cheap no-op paths when disabled.
/// </summary>
internal sealed class RedisLockDiagnostics : IDisposable
{
	/// <summary>
	/// The OpenTelemetry tracer extension adds exactly this name to the provider.
	/// </summary>
	internal const string SOURCE_NAME = "Telvevan.Caching.Threading.Lock";
	internal const string METER_NAME = "Telvevan.Caching.Threading.Lock";

	private static readonly string _version = typeof(RedisLockDiagnostics).Assembly.GetName().Version!.ToString();

	public ActivitySource ActivitySource { get; }
	public Meter Meter { get; }

	/// <summary>
	/// Instruments are created even when metrics are disabled; the flag only suppresses the Record
	/// methods below.
	/// </summary>
	public Counter<long> Acquires { get; }
	public Counter<long> Extends { get; }
	public Counter<long> Releases { get; }
	public Histogram<double> AcquireDurationMs { get; }

	public bool TracingEnabled { get; }
	public bool MetricsEnabled { get; }

	public RedisLockDiagnostics(bool tracingEnabled, bool metricsEnabled)
	{
		TracingEnabled = tracingEnabled;
		MetricsEnabled = metricsEnabled;

		ActivitySource = new ActivitySource(SOURCE_NAME, _version);

		Meter = new Meter(METER_NAME, _version);
		Acquires = Meter.CreateCounter<long>("telvevan.distributed_lock.acquires");
		Extends = Meter.CreateCounter<long>("telvevan.distributed_lock.extends");
		Releases = Meter.CreateCounter<long>("telvevan.distributed_lock.releases");
		AcquireDurationMs = Meter.CreateHistogram<double>("telvevan.distributed_lock.acquire_duration", "ms");
	}

	public Activity? StartAcquire(string resource, TimeSpan expiry, TimeSpan wait, TimeSpan retry)
	{
		if (!TracingEnabled)
		{
			return null;
		}

		// StartActivity also returns null when nothing is listening to this source, hence the
		// null-conditional tag calls.
		Activity? activity = ActivitySource.StartActivity("distributed_lock.acquire", ActivityKind.Client);
		activity?.SetTag("lock.resource", resource);
		activity?.SetTag("lock.expiry_ms", expiry.TotalMilliseconds);
		activity?.SetTag("lock.wait_ms", wait.TotalMilliseconds);
		activity?.SetTag("lock.retry_ms", retry.TotalMilliseconds);
		return activity;
	}

	public Activity? StartExtend(string resource, string lockId, TimeSpan expiry, int extendCount, string source)
	{
		if (!TracingEnabled)
		{
			return null;
		}

		Activity? activity = ActivitySource.StartActivity("distributed_lock.extend", ActivityKind.Client);
		activity?.SetTag("lock.resource", resource);
		activity?.SetTag("lock.id", lockId);
		activity?.SetTag("lock.expiry_ms", expiry.TotalMilliseconds);
		activity?.SetTag("lock.extend_count", extendCount);
		activity?.SetTag("lock.source", source);
		return activity;
	}

	public Activity? StartRelease(string resource, string lockId)
	{
		if (!TracingEnabled)
		{
			return null;
		}

		Activity? activity = ActivitySource.StartActivity("distributed_lock.release", ActivityKind.Client);
		activity?.SetTag("lock.resource", resource);
		activity?.SetTag("lock.id", lockId);
		return activity;
	}

	public void RecordAcquire(string result, double durationMs)
	{
		if (!MetricsEnabled)
		{
			return;
		}

		// The same result tag on the counter and the histogram lets acquire counts and durations
		// be split by acquired, error or conflicted.
		var tag = new KeyValuePair<string, object?>("result", result);
		Acquires.Add(1, tag);
		AcquireDurationMs.Record(durationMs, tag);
	}

	public void RecordExtend(string result, string source)
	{
		if (!MetricsEnabled)
		{
			return;
		}

		Extends.Add(1,
			new KeyValuePair<string, object?>("result", result),
			new KeyValuePair<string, object?>("source", source));
	}

	public void RecordRelease(string result)
	{
		if (!MetricsEnabled)
		{
			return;
		}

		Releases.Add(1, new KeyValuePair<string, object?>("result", result));
	}

	/// <summary>
	/// Disposing the source and meter ends publishing for every instrument created above.
	/// </summary>
	public void Dispose()
	{
		ActivitySource.Dispose();
		Meter.Dispose();
	}
}
