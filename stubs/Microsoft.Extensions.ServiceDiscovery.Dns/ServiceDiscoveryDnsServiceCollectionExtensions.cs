// Stands in for the package Microsoft.Extensions.ServiceDiscovery.Dns (not served here): the registration of the DNS
// endpoint provider that Telvevan.Extensions.ServiceDiscovery calls.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.ServiceDiscovery;
using Microsoft.Extensions.ServiceDiscovery.Dns;

namespace Microsoft.Extensions.Hosting;

/// <summary>
/// Registers the DNS service endpoint provider.
/// </summary>
public static class ServiceDiscoveryDnsServiceCollectionExtensions
{
    /// <summary>
    /// Adds service discovery that resolves a service name's A/AAAA records through the machine's DNS resolver.
    /// Providers are asked in registration order, so register pass-through after this one.
    /// </summary>
    public static IServiceCollection AddDnsServiceEndpointProvider(this IServiceCollection services, Action<DnsServiceEndpointProviderOptions> configureOptions)
    {
        services.AddServiceDiscoveryCore();
        services.AddOptions<DnsServiceEndpointProviderOptions>().Configure(configureOptions);
        services.AddSingleton<IServiceEndpointProviderFactory, DnsServiceEndpointProviderFactory>();
        return services;
    }
}
