using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Telvevan.Common.Extensions;

/// <summary>
/// Helpers that swap a registered service for another implementation, keeping the lifetime it was
/// first registered with unless one is given.
/// </summary>
public static class IServiceCollectionExtensions
{
    /// <summary>
    /// Replaces a service from one implementation another.
    /// Can be use to change the framework default implementations
    /// </summary>
    /// <typeparam name="TService">Service interface</typeparam>
    /// <typeparam name="TImplementation">Service implementation to replace</typeparam>
    /// <param name="services"><see cref="IServiceCollection"/></param>
    /// <param name="lifetime"><see cref="ServiceLifetime"/></param>
    /// <returns><see cref="IServiceCollection"/></returns>
    public static IServiceCollection ReplaceService<TService, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors)] TImplementation>(this IServiceCollection services, ServiceLifetime? lifetime = null)
    {
        // Get the current service descriptor from the dependency injection container
        var serviceDescription = services.FirstOrDefault(serviceDescription => serviceDescription.ServiceType == typeof(TService));

        // Replaces
        services.Replace(
            new(
                serviceType: typeof(TService),
                implementationType: typeof(TImplementation),
                lifetime: lifetime ?? serviceDescription?.Lifetime ?? ServiceLifetime.Singleton
            )
        );

        // Lifetime falls back from the argument, to the existing registration, to Singleton when
        // the service was never registered.
        return services;
    }

    /// <summary>
    /// Replaces a keyed service from one implementation another.
    /// Can be use to change the framework default implementations
    /// </summary>
    /// <typeparam name="TService">Service interface</typeparam>
    /// <typeparam name="TImplementation">Service implementation to replace</typeparam>
    /// <param name="services"><see cref="IServiceCollection"/></param>
    /// <param name="serviceKey">Key used to call keyed service</param>
    /// <param name="lifetime"><see cref="ServiceLifetime"/></param>
    /// <returns><see cref="IServiceCollection"/></returns>
    public static IServiceCollection ReplaceKeyedService<TService, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors)] TImplementation>(this IServiceCollection services, [NotNull] object serviceKey, ServiceLifetime? lifetime = null)
    {
        // Get the current service descriptor from the dependency injection container
        var serviceDescription = services.FirstOrDefault(serviceDescription => Equals(serviceDescription.ServiceKey, serviceKey) && serviceDescription.ServiceType == typeof(TService));

        // Replaces
        services.Replace(
            new(
                serviceType: typeof(TService),
                serviceKey: serviceKey,
                implementationType: typeof(TImplementation),
                lifetime: lifetime ?? serviceDescription?.Lifetime ?? ServiceLifetime.Singleton
            )
        );

        // The lookup compares keys with Equals, so an equal key matches the existing registration;
        // when none is found the lifetime falls back to Singleton.
        return services;
    }
}
