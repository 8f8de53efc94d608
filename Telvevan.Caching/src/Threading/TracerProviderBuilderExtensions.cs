using OpenTelemetry.Trace;

namespace Telvevan.Caching.Threading;

/// <summary>
/// OpenTelemetry registration for the distributed-lock factory.
/// </summary>
public static class TracerProviderBuilderExtensions
{
	/// <summary>
	/// Registers the distributed-lock factory's <c>ActivitySource</c> on the OpenTelemetry tracer
	/// provider. Lock diagnostics flow through <see cref="System.Diagnostics.ActivitySource"/> directly,
	/// so this extension only adds the source name to the provider's configured set.
	/// </summary>
	public static TracerProviderBuilder AddRedisDistributedLockInstrumentation(this TracerProviderBuilder builder)
	{
		// The name has to match the source the diagnostics create, or lock spans are never
		// exported.
		return builder.AddSource(RedisLockDiagnostics.SOURCE_NAME);
	}
}
