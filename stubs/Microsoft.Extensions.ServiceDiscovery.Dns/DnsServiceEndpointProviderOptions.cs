// Stands in for the package Microsoft.Extensions.ServiceDiscovery.Dns (not served here): the options of the DNS
// endpoint provider that Telvevan.Extensions.ServiceDiscovery configures.
namespace Microsoft.Extensions.ServiceDiscovery.Dns;

/// <summary>
/// Options of the DNS service endpoint provider.
/// </summary>
public class DnsServiceEndpointProviderOptions
{
    /// <summary>
    /// How long resolved addresses are used before the name is resolved again.
    /// </summary>
    public TimeSpan DefaultRefreshPeriod { get; set; } = TimeSpan.FromMinutes(1);
}
