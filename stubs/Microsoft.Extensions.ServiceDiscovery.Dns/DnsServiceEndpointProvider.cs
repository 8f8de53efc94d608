// Stands in for the package Microsoft.Extensions.ServiceDiscovery.Dns (not served here): resolves one service name's
// A/AAAA records through System.Net.Dns and asks for a new resolution after the refresh period.
using System.Net;
using Microsoft.Extensions.Primitives;

namespace Microsoft.Extensions.ServiceDiscovery.Dns;

internal sealed class DnsServiceEndpointProvider(string hostName, TimeSpan refreshPeriod) : IServiceEndpointProvider, IHostNameFeature
{
    /// <summary>
    /// The resolved name, kept on every endpoint so requests to its addresses still name the host (Host header, TLS).
    /// </summary>
    public string HostName => hostName;

    public async ValueTask PopulateAsync(IServiceEndpointBuilder endpoints, CancellationToken cancellationToken)
    {
        // Port 0 keeps the port of the requested address.
        IPAddress[] addresses = await System.Net.Dns.GetHostAddressesAsync(hostName, cancellationToken).ConfigureAwait(false);
        foreach (IPAddress address in addresses)
        {
            ServiceEndpoint endpoint = ServiceEndpoint.Create(new IPEndPoint(address, 0));
            endpoint.Features.Set<IHostNameFeature>(this);
            endpoints.Endpoints.Add(endpoint);
        }

        // The token fires after the refresh period, which makes the watcher resolve the name again.
        endpoints.AddChangeToken(new CancellationChangeToken(new CancellationTokenSource(refreshPeriod).Token));
    }

    public ValueTask DisposeAsync() => default;

    public override string ToString() => "DNS";
}
