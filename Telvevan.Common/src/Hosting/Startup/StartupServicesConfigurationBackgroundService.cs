using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Telvevan.Common.Hosting.Startup;

/// <summary>
/// A background service that will perform <see cref="IStartupConfigurable.ConfigureAsync"/> for every <see cref="IStartupConfigurable"/>.
/// </summary>
/// <remarks>
/// This is not for performing runtime operations such as querying, processing, and migration logic.
/// </remarks>
/// <param name="serviceProvider">The application's service provider, which can be used to create a scope.</param>
/// <param name="logger">A logger for transient information to help troubleshoot.</param>
internal class StartupServicesConfigurationBackgroundService(
    IServiceProvider serviceProvider,
    ILogger<StartupServicesConfigurationBackgroundService> logger
) : BackgroundService, IStartupServicesConfigurationBackgroundService
{
    private readonly ILogger _logger = logger;
    private readonly IServiceProvider _serviceProvider = serviceProvider;
    /// <summary>
    /// Continuations run asynchronously so that waiting schedulers do not resume inline on this
    /// service's thread while it completes.
    /// </summary>
    private readonly TaskCompletionSource _taskCompletionSource = new(TaskCreationOptions.RunContinuationsAsynchronously);

    /// <inheritdoc />
    public bool IsCompleted { get; private set; }

    /// <inheritdoc />
    public Task CompleteTask => _taskCompletionSource.Task;

    /// <inheritdoc />
    protected async override Task ExecuteAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation("Services startup configuration hosted service is started");

        // Configurables are resolved from the root provider, so scoped ones cannot be resolved
        // here.
        var startupConfigurables = _serviceProvider.GetServices<IStartupConfigurable>().ToList();
        try
        {
            // With no configurables the completion task is still set, so waiters are released
            // immediately.
            if (startupConfigurables.Count > 0)
            {
                // run each of them independant of the next one
                Task[] taskArray = new Task[startupConfigurables.Count];
                for (var i = 0; i < startupConfigurables.Count; i++)
                    taskArray[i] = ConfigureStartupConfigurable(_logger, startupConfigurables[i], cancellationToken);
                // All tasks start before any is awaited, so they run concurrently. A
                // non-cancellation failure escapes here and leaves CompleteTask pending until
                // StopAsync cancels it.
                await Task.WhenAll(taskArray);
            }
            // IsCompleted is set before the result so StopAsync does not cancel a task that has
            // already finished.
            IsCompleted = true;
            _taskCompletionSource.TrySetResult();
        }
        catch (OperationCanceledException)
        {
            // Will be cancelled if app wants to stop before finishing. Either way, stop.
        }
    }

    /// <inheritdoc />
    public override Task StopAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation("Services startup configuration hosted service is stopping");
        // Without this, schedulers awaiting CompleteTask would hang through shutdown. TrySet is a
        // no-op if the task has already completed.
        if (!IsCompleted)
            // signal cancellation to any waiting background services, cancellation can only be triggered while awaiting a task that yields
            _taskCompletionSource.TrySetCanceled(cancellationToken);
        return base.StopAsync(cancellationToken);
    }

    internal static async Task ConfigureStartupConfigurable(ILogger logger, IStartupConfigurable startupConfigurable, CancellationToken cancellationToken)
    {
        string startupConfigurableName = startupConfigurable.GetType().Name;
        logger.LogInformation("Starting startup configurable '{name}'.", startupConfigurableName);
        await startupConfigurable.ConfigureAsync(cancellationToken);
        logger.LogInformation("Completed startup configurable '{name}'.", startupConfigurableName);
    }
}
