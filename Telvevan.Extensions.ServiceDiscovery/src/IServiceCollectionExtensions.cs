using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.ServiceDiscovery;
using Microsoft.Extensions.ServiceDiscovery.Dns;

namespace Telvevan.Extensions.ServiceDiscovery;

public static class IServiceCollectionExtensions
{
    /// <summary>
    /// Development reads endpoints from configuration; every other environment resolves them
    /// through DNS. In both, pass-through is registered last, so a name no earlier provider
    /// resolves is used as given.
    /// </summary>
    public static IServiceCollection ConfigureServiceDiscovery(this IServiceCollection services, IHostEnvironment environment)
    {
        if (environment.IsDevelopment())
        {
            services
                .AddServiceDiscoveryCore()
                .AddConfigurationServiceEndpointProvider()
                .AddPassThroughServiceEndpointProvider() // Will automatically fallback to passthrough and default resolution when no other provider resolves a service. Must be registered after all other providers.
                ;
            return services;
        }
        else
        {
            services
                .AddServiceDiscoveryCore(options =>
                {
                    // Resolved endpoints are refreshed every ten seconds, so address changes take
                    // effect without a restart.
                    options.RefreshPeriod = TimeSpan.FromSeconds(10);

                })
                .AddDnsServiceEndpointProvider(options =>
                {
                    // The DNS provider's default refresh is also ten seconds, matching the core
                    // refresh period.
                    options.DefaultRefreshPeriod = TimeSpan.FromSeconds(10);

                })
                .AddPassThroughServiceEndpointProvider() // Will automatically fallback to passthrough and default resolution when no other provider resolves a service. Must be registered after all other providers.
                ;
            return services;
        }
    }
}
