/*
 * Sets up the database for SyncDbContext once while the host starts, retrying up to MAX_ATTEMPTS
 * times with a fixed RETRY_DELAY between tries. StartAsync does all the work and returns after the
 * first success, and StopAsync has nothing to undo. A cancelled wait ends startup quietly. A
 * failed last attempt logs a critical entry and ends the process with exit code 1.
 */
using Telvevan.Database.Helpers;
using MinoLix.WebServer.Database;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
namespace MinoLix.WebServer.BackgroundServices;

internal sealed partial class DatabaseInitializationService : IHostedService
{
    /// <summary>
    /// Counts the first try too. With 3 attempts and a 3-second RETRY_DELAY, two failures cost
    /// about 6 seconds of waiting before the final try.
    /// </summary>
    private const int MAX_ATTEMPTS = 3;
    private static readonly TimeSpan RETRY_DELAY = TimeSpan.FromSeconds(3);

    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<DatabaseInitializationService> _logger;

    public DatabaseInitializationService(IServiceProvider serviceProvider, ILogger<DatabaseInitializationService> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        // The loop has no condition. It ends only through the return after success, the return on
        // cancellation, or Environment.Exit.
        for (int attempt = 1; ; attempt++)
        {
            try
            {
                Log.LogSettingUpDatabase(_logger, attempt, MAX_ATTEMPTS);
                // The token is not passed here, so cancellation is seen only during the wait
                // between attempts.
                await DatabaseHelper.SetupDbContextAsync<SyncDbContext>(_serviceProvider);
                Log.LogDatabaseReady(_logger);
                return;
            }
            catch (Exception ex)
            {
                if (attempt < MAX_ATTEMPTS)
                {
                    Log.LogSetupAttemptFailed(_logger, attempt, ex);

                    try
                    {
                        // Cancelling this wait returns from StartAsync with the database not set
                        // up and nothing more logged.
                        await Task.Delay(RETRY_DELAY, cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }
                }
                else
                {
                    // The migration did not complete. Exit the process so the host
                    // supervisor (systemd) restarts the service — otherwise it keeps
                    // running, reports healthy and never retries the migration.
                    Log.LogSetupFailedFatally(_logger, MAX_ATTEMPTS, ex);
                    // Environment.Exit follows at once, so Serilog is flushed first to get the
                    // critical entry into its sinks.
                    Serilog.Log.CloseAndFlush();
                    Environment.Exit(1);
                }
            }
        }
    }

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    private static partial class Log
    {
        /// <summary>
        /// The logging source generator implements these partial methods, and an Exception
        /// parameter is attached to the entry rather than filling a placeholder.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Information, Message = "Setting up database (attempt {attempt}/{maxAttempts})")]
        public static partial void LogSettingUpDatabase(ILogger logger, int attempt, int maxAttempts);

        [LoggerMessage(Level = LogLevel.Information, Message = "Database is ready")]
        public static partial void LogDatabaseReady(ILogger logger);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Database setup attempt {attempt} failed, retrying")]
        public static partial void LogSetupAttemptFailed(ILogger logger, int attempt, Exception ex);

        [LoggerMessage(Level = LogLevel.Critical, Message = "Database setup failed after {maxAttempts} attempts; terminating so the service is restarted")]
        public static partial void LogSetupFailedFatally(ILogger logger, int maxAttempts, Exception ex);
    }
}
