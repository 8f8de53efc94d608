/*
 * Registers caching, distributed locking and Redis rate limiting on an IServiceCollection.
 * AddCache builds a FusionCache with an in-process memory cache in front of Redis, a Redis
 * backplane that spreads changes to the memory caches of other instances, MemoryPack serialization
 * and default entry options, and can then add OpenTelemetry and a health check. The lock factory
 * and rate-limit checkers are singletons that open their own Redis connections and share one
 * TimeProvider registration.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using OpenTelemetry.Metrics;
using OpenTelemetry.Trace;
using Telvevan.Caching.Threading;
using Telvevan.Common.Threading;
using ZiggyCreatures.Caching.Fusion;
using ZiggyCreatures.Caching.Fusion.Backplane.StackExchangeRedis;
using ZiggyCreatures.Caching.Fusion.OpenTelemetry;

namespace Telvevan.Caching.DependencyInjection;

public static class IServiceCollectionExtensions
{
    public static IServiceCollection AddCache(
        this IServiceCollection services,
        RenbetiaCacheOptions options)
    {
        // One RedisConnectionString feeds the distributed cache, the backplane and the health
        // check. The default entry options at the end of the chain cache for 1 minute plus up to 2
        // seconds of jitter, and with fail-safe keep expired values for up to 2 hours, so a
        // factory slower than 100 ms can be answered with a stale value.
        var builder = services
            .AddMemoryCache()
            .AddStackExchangeRedisCache(redisCacheOptions =>
            {
                // A non-empty ApplicationName prefixes every Redis key, e.g. "shop" gives "shop:",
                // so applications can share one Redis; a null or empty name leaves keys
                // unprefixed.
                if (!string.IsNullOrEmpty(options.ApplicationName))
                {
                    redisCacheOptions.InstanceName = options.ApplicationName + ":";
                }

                redisCacheOptions.Configuration = options.RedisConnectionString;
            })
            .AddFusionCache()
            .WithOptions(o =>
            {
                // After a Redis failure the distributed layer is skipped for 2 seconds and only
                // the memory cache is used.
                o.DistributedCacheCircuitBreakerDuration = TimeSpan.FromSeconds(2);

                // Fail-safe fallbacks and synthetic timeouts log at Debug, real errors at Error,
                // so routine degradation stays out of error logs.
                o.FailSafeActivationLogLevel = LogLevel.Debug;
                o.SerializationErrorsLogLevel = LogLevel.Warning;
                o.DistributedCacheSyntheticTimeoutsLogLevel = LogLevel.Debug;
                o.DistributedCacheErrorsLogLevel = LogLevel.Error;
                o.FactorySyntheticTimeoutsLogLevel = LogLevel.Debug;
                o.FactoryErrorsLogLevel = LogLevel.Error;
            })
            .WithRegisteredMemoryCache()
            .WithRegisteredDistributedCache()
            .WithBackplane(new RedisBackplane(
                new RedisBackplaneOptions
                {
                    Configuration = options.RedisConnectionString
                }))
            .WithCysharpMemoryPackSerializer()
            .WithDefaultEntryOptions(new FusionCacheEntryOptions(duration: null)
            {
                Duration = TimeSpan.FromMinutes(1), // Default duration
                JitterMaxDuration = TimeSpan.FromSeconds(2), // Jitter to avoid stampedes
                
                IsFailSafeEnabled = true,
                FailSafeMaxDuration = TimeSpan.FromHours(2), // Serve stale if backend fails
                FailSafeThrottleDuration = TimeSpan.FromSeconds(30), // Limit retries during failures
                
                FactorySoftTimeout = TimeSpan.FromMilliseconds(100),// Fallback to stale if slow
                FactoryHardTimeout = TimeSpan.FromMilliseconds(1500), // Kill slow loader
                
                DistributedCacheSoftTimeout = TimeSpan.FromSeconds(1), // Redis slow queries fallback to memory
                DistributedCacheHardTimeout = TimeSpan.FromSeconds(2) // Hard timeouts on Redis ops
            });

        // Tracing and metrics are separate switches, each calling AddOpenTelemetry on its own, so
        // either works without the other.
        if (options.EnableTracing)
        {
            services.AddOpenTelemetry()
                .WithTracing(tracing =>
                {
                    tracing.AddFusionCacheInstrumentation();
                });
        }

        if (options.EnableMetrics)
        {
            services.AddOpenTelemetry()
                .WithMetrics(metrics =>
                {
                    metrics.AddFusionCacheInstrumentation();
                });
        }

        // The "ready" tag lets health endpoints that filter on it, such as a readiness probe,
        // include the Redis check.
        if (options.EnableHealthChecks)
        {
            services.AddHealthChecks()
                .AddRedis(
                    options.RedisConnectionString,
                    tags: ["ready"]);
        }

        return services;
    }

    /// <summary>
    /// Registers the Redis <see cref="IDistributedLockFactory"/>; it opens its own connection on
    /// first use.
    /// </summary>
    public static IServiceCollection AddDistributedLock(
        this IServiceCollection services,
        string redisConnectionString,
        Action<DistributedLockFactoryOptions>? configure = null)
    {
        // configure runs once here at registration, not per resolution; the factory lambda
        // captures this single instance.
        var options = new DistributedLockFactoryOptions();
        configure?.Invoke(options);

        // TryAdd keeps a TimeProvider registered earlier, such as a fake clock.
        services.TryAddSingleton(TimeProvider.System);
        services.AddSingleton<IDistributedLockFactory>(serviceProvider => new RedisDistributedLockFactory(
            redisConnectionString,
            options,
            serviceProvider.GetRequiredService<TimeProvider>(),
            serviceProvider.GetRequiredService<ILoggerFactory>()));

        return services;
    }

    /// <summary>
    /// Registers a Redis fixed-window <see cref="IRateLimitChecker"/> keyed by <paramref name="name"/>,
    /// with the named <see cref="RateLimitCheckerOptions"/> (slots per window, window length).
    /// </summary>
    public static IServiceCollection AddRateLimitChecker(
        this IServiceCollection services,
        string redisConnectionString,
        string name,
        Action<RateLimitCheckerOptions> configure)
    {
        // Options and service share the key name; the checker reads them with
        // IOptionsMonitor.Get(name), giving each name its own limit and window.
        services.Configure(name, configure);
        services.TryAddSingleton(TimeProvider.System);
        services.AddKeyedSingleton<IRateLimitChecker>(name, (serviceProvider, _) => new RedisFixedWindowRateLimitChecker(
            redisConnectionString,
            name,
            serviceProvider.GetRequiredService<TimeProvider>(),
            serviceProvider.GetRequiredService<ILogger<RedisFixedWindowRateLimitChecker>>(),
            serviceProvider.GetRequiredService<IOptionsMonitor<RateLimitCheckerOptions>>()));

        return services;
    }
}
