/*
 * Registers the three exception handlers. ASP.NET Core tries them in registration order: the API
 * handler first, then the Development handler, then the fallback.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Telvevan.WebServer.Diagnostics;

public static class IServiceCollectionExtensions
{
    internal static IServiceCollection AddHexeExceptionHandling(this IServiceCollection services)
    {
        services.AddExceptionHandler<HexeApiExceptionHandler>();
        services.AddExceptionHandler<HexeDevelopmentExceptionHandler>();
        services.AddExceptionHandler<HexeFallbackExceptionHandler>();

        return services;
    }
}
