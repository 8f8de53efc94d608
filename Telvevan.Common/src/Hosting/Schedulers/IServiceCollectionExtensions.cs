/*
 * Registers what a scheduled job needs: its options, a clock, the startup-configuration gate, the
 * job type and a hosted service that runs it on a cron schedule.
 */
using System.Diagnostics.CodeAnalysis;
using Telvevan.Common.Hosting.Startup;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace Telvevan.Common.Hosting.Schedulers;

/// <summary>
/// Extension methods for <see cref="IServiceCollection"/>.
/// </summary>
public static class IServiceCollectionExtensions
{
    /// <summary>
    /// Adds a scheduler to the application
    /// </summary>
    public static IServiceCollection AddScheduler<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors)] TScheduler>(this IServiceCollection services, Action<SchedulerOptions<TScheduler>>? configure = default) where TScheduler : class, IScheduler
    {
        var builder = services.AddOptions<SchedulerOptions<TScheduler>>();
        if (configure is not null && builder is not null)
            builder.Configure(configure);

        // TryAdd keeps any TimeProvider registered earlier, so a substitute clock can drive every
        // scheduling wait instead of the system clock.
        services.TryAddSingleton(TimeProvider.System);
        services.AddStartupServiceConfigurations();
        // Scoped, so each run resolves a fresh instance.
        services.AddScoped<TScheduler>();
        services.AddHostedService<SchedulerBackgroundService<TScheduler>>();

        return services;
    }
}
