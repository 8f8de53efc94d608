using Telvevan.Common.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using static Microsoft.Extensions.DependencyInjection.LocalizationServiceCollectionExtensions;
using static Microsoft.Extensions.DependencyInjection.LoggingServiceCollectionExtensions;

namespace Telvevan.Common.Localization;

/// <summary>
/// <see cref="IServiceCollection"/> extension methods for localization.
/// </summary>
public static class IServiceCollectionExtensions
{
    /// <summary>
    /// Sets up localization services in the <see cref="IServiceCollection" />.
    /// </summary>
    public static IServiceCollection AddRenbetiaLocalization(this IServiceCollection services) =>
        services.AddLocalization().AddLogging()
            .ReplaceService<IStringLocalizerFactory, RenbetiaResourceManagerStringLocalizerFactory>();
}
