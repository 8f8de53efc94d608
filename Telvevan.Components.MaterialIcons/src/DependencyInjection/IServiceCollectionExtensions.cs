using Telvevan.Components.Icons;
using Telvevan.Components.Icons.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;

namespace Telvevan.Components.MaterialIcons.DependencyInjection;

/// <summary>
/// Extensions helper for <see cref="IServiceCollection"/>.
/// </summary>
public static class IServiceCollectionExtensions
{
    /// <summary>
    /// Adds Google Material Symbols icons to the project.
    /// </summary>
    /// <param name="services">The service collection.</param>
    /// <returns>The icon provider builder.</returns>
    public static IHexeIconProviderBuilder AddRenbetiaMaterialIcons(this IServiceCollection services)
    {
        // Registered as a singleton, so the whole application shares one provider instance and its
        // name list.
        services.AddSingleton<IHexeIconProvider, MaterialIconsIconProvider>();

        // The core registration runs after the provider is added, and its builder is returned so
        // callers can keep configuring.
        return services.AddHexeIconProviderCore();
    }
}
