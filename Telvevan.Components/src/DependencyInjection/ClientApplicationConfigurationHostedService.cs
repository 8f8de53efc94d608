/*
 * When running in the browser, asks the registered client configuration to initialize at host
 * start and, only if that returns true, tells the JavaScript side that configuration has loaded.
 * Stopping does nothing.
 */
using Telvevan.Components.Interops;
using Telvevan.Components.Shared;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Telvevan.Components.DependencyInjection;

internal sealed class ClientApplicationConfigurationHostedService : IHostedService
{
    private readonly IServiceProvider _serviceProvider;

    public ClientApplicationConfigurationHostedService(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        // Outside the browser there is no JavaScript runtime to notify, so start returns at once.
        if (!OperatingSystem.IsBrowser())
        {
            return;
        }

        if (await _serviceProvider.GetRequiredService<IClientApplicationConfiguration>().InitializeAsync())
        {
            HexeJsInterops.Utility.NotifyApplicationConfigurationLoaded();
        }
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }
}
