using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Telvevan.Components.Icons.DependencyInjection;

public static class IServiceCollectionExtensions
{
    /// <summary>
    /// Registers what the icon components need besides the <see cref="IHexeIconProvider"/>, which
    /// the icon set package registers before calling this.
    /// </summary>
    public static IHexeIconProviderBuilder AddHexeIconProviderCore(this IServiceCollection services)
    {
        services.TryAddSingleton<HexeIconOptions>();

        return new HexeIconProviderBuilder(services);
    }
}
