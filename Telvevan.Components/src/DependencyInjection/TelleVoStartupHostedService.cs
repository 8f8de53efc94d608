/*
 * When running in the browser, chooses the core or full interop script path and, outside
 * development unless UseLocalNetwork is set, rewrites it to a versioned remote path with a ".br"
 * suffix. It then imports the script as the "Telvevan.Components" JavaScript module and calls its
 * initializeAssemblyExports function. Only after that does it initialize the window and navigation
 * services, which depend on the module being loaded.
 */
using Telvevan.Components.Interops;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Services.Window;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;

namespace Telvevan.Components.DependencyInjection;

internal sealed partial class TelleVoStartupHostedService : IHostedService
{
    private readonly IServiceProvider _serviceProvider;

    public TelleVoStartupHostedService(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        if (!OperatingSystem.IsBrowser())
        {
            return;
        }

        string src = HexeJsInterops.IsCoreOnly
            ? "/_content/Telvevan.Components/scripts/interops-core.js"
            : "/_content/Telvevan.Components/scripts/interops.js";

        // in release, the interops bundle is loaded from the cdn under <cdn>/<app name>/<app version>/...
        IWebAssemblyHostEnvironment environment = _serviceProvider.GetRequiredService<IWebAssemblyHostEnvironment>();
        // Reading Value runs the option validation registered in AddTelleVo, so invalid options
        // throw here.
        RenbetiaComponentOptions options = _serviceProvider.GetRequiredService<IOptions<RenbetiaComponentOptions>>().Value;
        if (!environment.IsDevelopment() && !options.UseLocalNetwork)
        {
            if (string.IsNullOrEmpty(options.ApplicationName) || string.IsNullOrEmpty(options.ApplicationVersion))
            {
                throw new InvalidOperationException("'ApplicationName' and 'ApplicationVersion' have to be " +
                    "configured within 'services.AddTelleVo': outside development the interops bundle is loaded " +
                    "from the cdn, under a path composed of the two.");
            }

            // For example, ApplicationName "shop", ApplicationVersion "2.1" and the core script
            // give a path ending in
            // /shop/2.1/_content/Telvevan.Components/scripts/interops-core.js, and the next line
            // appends ".br".
            src = $"https://web.cdn.example/{options.ApplicationName}/{options.ApplicationVersion}{src}";
            src += ".br";
        }

        // The module name must match the one in the JSImport attribute below, or that call cannot
        // find initializeAssemblyExports.
        await JSHost.ImportAsync("Telvevan.Components", src, cancellationToken);

        // Must follow the import, since the JavaScript function lives in the module just loaded.
        await InitializeAssemblyExportsAsync();

        // The window and navigation services are initialized last, after the module's exports are
        // set up.
        _serviceProvider.GetRequiredService<IHexeWindowService>().Initialize();
        _serviceProvider.GetRequiredService<HexeNavigationService>().Initialize();
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    [JSImport("initializeAssemblyExports", "Telvevan.Components")]
    [SupportedOSPlatform("browser")]
    internal static partial Task InitializeAssemblyExportsAsync();
}
