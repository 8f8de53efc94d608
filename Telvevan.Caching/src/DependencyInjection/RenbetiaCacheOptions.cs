namespace Telvevan.Caching.DependencyInjection;

/// <summary>
/// Settings of AddCache: the Redis server behind the distributed level and the backplane, and the
/// tracing, metrics and health check switches.
/// </summary>
public class RenbetiaCacheOptions
{
    public required string RedisConnectionString { get; set; }
    /// <summary>
    /// Prefix of every Redis key, as "name:", keeping applications apart on a shared server.
    /// </summary>
    public string? ApplicationName { get; set; }
    public bool EnableTracing { get; set; }
    public bool EnableMetrics { get; set; }
    public bool EnableHealthChecks { get; set; } = true;
}
