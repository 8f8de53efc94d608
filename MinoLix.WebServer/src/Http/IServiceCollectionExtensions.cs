using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace MinoLix.WebServer.Http;

public static class IServiceCollectionExtensions
{
    /// <summary>
    /// Registers <see cref="ZalsaTroClient"/> as a typed client on the host the hub connection uses
    /// (the same URL tree): https://localhost:5002 in Development.
    /// </summary>
    public static IServiceCollection AddZalsaTroClient(this IServiceCollection services, IHostEnvironment environment)
    {
        services.AddHttpClient<ZalsaTroClient>(httpClient =>
        {
            httpClient.BaseAddress = new Uri(environment.IsDevelopment()
                ? "https://localhost:5002"
                : "https://sync-hub.example");
        });

        return services;
    }
}
