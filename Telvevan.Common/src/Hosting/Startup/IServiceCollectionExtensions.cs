using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;

namespace Telvevan.Common.Hosting.Startup;

/// <summary>
/// Extensions methods for <see cref="IServiceCollection"/>.
/// </summary>
public static class IServiceCollectionExtensions
{
    /// <summary>
    /// Adds services for performing startup service configuration as a <see cref="IHostedService"/> in <see cref="IServiceCollection"/>.
    /// </summary>
    /// <remarks>
    /// It must be registered in the <see cref="IServiceCollection"/> because it implements the <see cref="IStartupServicesConfigurationBackgroundService.CompleteTask"/> which provides <see cref="Task"/>
    /// that indicates when all <see cref="IStartupConfigurable"/> is completed, so other background tasks can wait for only this task to complete.
    /// </remarks>
    public static IServiceCollection AddStartupServiceConfigurations(this IServiceCollection services)
    {
        // One singleton instance serves both as the injectable interface and as the hosted
        // service, so waiters observe the same CompleteTask that the host runs.
        services.TryAddSingleton<IStartupServicesConfigurationBackgroundService, StartupServicesConfigurationBackgroundService>();
        // The factory resolves the existing singleton instead of creating a second instance, and
        // TryAddEnumerable keeps repeated calls from registering the hosted service twice.
        services.TryAddEnumerable(ServiceDescriptor.Singleton<IHostedService, IStartupServicesConfigurationBackgroundService>(
            static serviceProvider => serviceProvider.GetRequiredService<IStartupServicesConfigurationBackgroundService>()));

        // Calling this more than once is harmless because both registrations are Try-based.
        return services;
    }
}
