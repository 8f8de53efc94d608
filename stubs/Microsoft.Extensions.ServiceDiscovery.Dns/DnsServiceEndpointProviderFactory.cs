// Stands in for the package Microsoft.Extensions.ServiceDiscovery.Dns (not served here): creates a DNS endpoint
// provider for each service name that service discovery resolves.
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Options;

namespace Microsoft.Extensions.ServiceDiscovery.Dns;

internal sealed class DnsServiceEndpointProviderFactory(IOptionsMonitor<DnsServiceEndpointProviderOptions> options) : IServiceEndpointProviderFactory
{
    public bool TryCreateProvider(ServiceEndpointQuery query, [NotNullWhen(true)] out IServiceEndpointProvider? provider)
    {
        provider = new DnsServiceEndpointProvider(query.ServiceName, options.CurrentValue.DefaultRefreshPeriod);
        return true;
    }
}
