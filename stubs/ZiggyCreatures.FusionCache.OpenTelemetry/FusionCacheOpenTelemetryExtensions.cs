// Stands in for the package ZiggyCreatures.FusionCache.OpenTelemetry, which no registry here serves.
// Only the members Telvevan.Caching calls: AddFusionCacheInstrumentation on the tracer and on the
// meter builder, subscribing them to the ActivitySource and Meter that FusionCache itself emits
// under (FusionCacheDiagnostics). No per-level switches: no caller uses them.
using OpenTelemetry.Metrics;
using OpenTelemetry.Trace;

namespace ZiggyCreatures.Caching.Fusion.OpenTelemetry;

internal static class FusionCacheOpenTelemetryExtensions
{
    public static TracerProviderBuilder AddFusionCacheInstrumentation(this TracerProviderBuilder builder)
    {
        return builder.AddSource(FusionCacheDiagnostics.ActivitySourceName);
    }

    public static MeterProviderBuilder AddFusionCacheInstrumentation(this MeterProviderBuilder builder)
    {
        return builder.AddMeter(FusionCacheDiagnostics.MeterName);
    }
}
