/*
 * Registers the JWT token service with dependency injection and returns the same collection so
 * calls can be chained.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Telvevan.Common.Web.Jwt;

public static class IServiceCollectionExtensions
{
    /// <summary>
    /// JWTサービスを追加します。
    /// </summary>
    public static IServiceCollection AddJwt(
        this IServiceCollection services)
    {
        // TryAdd keeps any IJwtTokenService registered earlier.
        services.TryAddSingleton<IJwtTokenService, JwtTokenService>();
        return services;
    }
}
