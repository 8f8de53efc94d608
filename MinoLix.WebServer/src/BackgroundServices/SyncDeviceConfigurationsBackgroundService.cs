/*
 * Syncs all device configurations over and over until the host stops. Each call to TickAsync opens
 * a new DI scope, checks that the settings hold an access token and runs the device manager's
 * sync. It then returns how long to wait before the next pass: SUCCESS_INTERVAL_HOURS after
 * success, and FAILURE_RETRY_INTERVAL_MINUTES after a skip, a failed sync or an unexpected
 * exception. ExecuteAsync only waits that delay and repeats, and it ends quietly on cancellation.
 */
using MinoLix.WebServer.Managers.Device;
using MinoLix.WebServer.Managers.Settings;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
namespace MinoLix.WebServer.BackgroundServices;

internal sealed partial class SyncDeviceConfigurationsBackgroundService : BackgroundService
{
    private const int FAILURE_RETRY_INTERVAL_MINUTES = 1;
    private const int SUCCESS_INTERVAL_HOURS = 6;

    private readonly IServiceScopeFactory _serviceScopeFactory;
    private readonly ILogger<SyncDeviceConfigurationsBackgroundService> _logger;

    public SyncDeviceConfigurationsBackgroundService(
        IServiceScopeFactory serviceScopeFactory,
        ILogger<SyncDeviceConfigurationsBackgroundService> logger)
    {
        _serviceScopeFactory = serviceScopeFactory;
        _logger = logger;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        try
        {
            // Cancellation mostly arrives as an OperationCanceledException from TickAsync or
            // Task.Delay. It is caught below, so shutdown stops the loop without an error.
            while (!stoppingToken.IsCancellationRequested)
            {
                TimeSpan delay = await TickAsync(stoppingToken);
                await Task.Delay(delay, stoppingToken);
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// Throws only OperationCanceledException and turns every other outcome into a delay. A success
    /// waits six hours before the next pass, while any failure waits one minute.
    /// </summary>
    internal async Task<TimeSpan> TickAsync(CancellationToken cancellationToken)
    {
        try
        {
            using IServiceScope scope = _serviceScopeFactory.CreateScope();
            var settingsManager = scope.ServiceProvider.GetRequiredService<ISettingsManager>();

            var settingsResult = await settingsManager.GetSettingsAsync(cancellationToken);
            // A failed settings read, missing settings data and an empty token are all handled
            // alike: the sync is skipped and tried again in a minute.
            if (settingsResult.HasNonSuccessCode || string.IsNullOrEmpty(settingsResult.Data?.AccessToken))
            {
                Log.SkippedNoAccessToken(_logger);
                return TimeSpan.FromMinutes(FAILURE_RETRY_INTERVAL_MINUTES);
            }

            var deviceManager = scope.ServiceProvider.GetRequiredService<IDeviceManager>();
            var result = await deviceManager.SyncAllConfigurationsAsync(cancellationToken);

            if (result.HasNonSuccessCode)
            {
                Log.SyncFailed(_logger, result.Message);
                return TimeSpan.FromMinutes(FAILURE_RETRY_INTERVAL_MINUTES);
            }

            Log.SyncSucceeded(_logger);
            return TimeSpan.FromHours(SUCCESS_INTERVAL_HOURS);
        }
        catch (OperationCanceledException)
        {
            // Rethrown so that cancellation is not logged as a tick failure and instead ends the
            // loop in ExecuteAsync.
            throw;
        }
        catch (Exception ex)
        {
            Log.TickFailed(_logger, ex);
            return TimeSpan.FromMinutes(FAILURE_RETRY_INTERVAL_MINUTES);
        }
    }

    private static partial class Log
    {
        /// <summary>
        /// Skips log at Information, sync failures at Warning with the result message, and
        /// unexpected exceptions at Error with the exception attached.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Information, Message = "Device configurations synced")]
        public static partial void SyncSucceeded(ILogger logger);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Device configurations sync failed: {error}")]
        public static partial void SyncFailed(ILogger logger, string? error);

        [LoggerMessage(Level = LogLevel.Information, Message = "Sync skipped: no access token")]
        public static partial void SkippedNoAccessToken(ILogger logger);

        [LoggerMessage(Level = LogLevel.Error, Message = "Sync tick failed unexpectedly")]
        public static partial void TickFailed(ILogger logger, Exception ex);
    }
}
