/*
 * Settings for a Renbetia context. By default, pooling is on with 512 contexts, thread-safety and
 * health checks are on, and tracing and metrics are off.
 */
namespace Telvevan.Database;

public class RenbetiaDbContextOptions
{
    public bool EnableContextPool { get; set; } = true;

    public int ContextPoolSize { get; set; } = 512;

    public bool EnableTracing { get; set; }

    public bool EnableMetrics { get; set; }

    public bool EnableThreadSafetyChecks { get; set; } = true;

    public bool EnableHealthChecks { get; set; } = true;
}
