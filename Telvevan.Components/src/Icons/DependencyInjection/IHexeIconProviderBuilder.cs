using Microsoft.Extensions.DependencyInjection;

namespace Telvevan.Components.Icons.DependencyInjection;

/// <summary>
/// Returned by the registration of an icon provider, to go on configuring the services.
/// </summary>
public interface IHexeIconProviderBuilder
{
    IServiceCollection Services { get; }
}

internal sealed class HexeIconProviderBuilder : IHexeIconProviderBuilder
{
    public HexeIconProviderBuilder(IServiceCollection services)
    {
        Services = services;
    }

    public IServiceCollection Services { get; }
}
