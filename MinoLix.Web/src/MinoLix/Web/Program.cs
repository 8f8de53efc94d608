/*
 * Entry point of the WebAssembly client: it mounts App on the #app element and configures the
 * TelleVo services with ClientApplicationConfiguration as the configuration type. It then
 * registers the material icons, builds the host, starts its hosted services one by one and runs
 * it.
 */
using Telvevan.Components.DependencyInjection;
using Telvevan.Components.Helpers;
using Telvevan.Components.MaterialIcons.DependencyInjection;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using System.Reflection;

namespace MinoLix.Web;

public static class Program
{
    public static async Task Main(string[] args)
    {
        WebAssemblyHostBuilder builder = WebAssemblyHostBuilder.CreateDefault(args);

        builder.RootComponents.Add<App>("#app");

        builder.AddTelleVo<Shared.ClientApplicationConfiguration>(options =>
        {
            options.AntiforgeryTokenCookieName = "minolix-xsrf-token";
            // Reads the WebServerUrl key from the host configuration; a missing key yields null.
            options.WebServerBaseUrl = builder.Configuration["WebServerUrl"];
            options.UseLocalNetwork = true;
            options.Routes = Shared.RouteDefinition.ROUTES;
            // Trim removes the slashes, so the fallback route is "home".
            options.FallbackRoute = "/home".Trim('/');
            options.VirtualUrlIdentifierChar = '~';
            options.ApplicationName = "minolix";
            // The chained assignment gives the light and dark theme logos the same URL.
            options.ApplicationLightThemeLogoUrl = options.ApplicationDarkThemeLogoUrl = $"{ComponentHelper.GetImagesPath(builder.HostEnvironment, false)}/logo-renbetia-one-white.svg";
            options.ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version!.ToString();
        });

        builder.Services.AddRenbetiaMaterialIcons();

        WebAssemblyHost host = builder.Build();

        // The WebAssembly host runs no IHostedService: start the ones AddTelleVo registers (the JS
        // module import, then GET /api/configuration) in order, before the app renders.
        foreach (Microsoft.Extensions.Hosting.IHostedService hostedService in host.Services.GetServices<Microsoft.Extensions.Hosting.IHostedService>())
            await hostedService.StartAsync(CancellationToken.None);

        await host.RunAsync();
    }
}
