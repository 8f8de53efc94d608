/*
 * Runs a scoped job on a cron schedule as a hosted background service. ExecuteAsync waits for the
 * startup-configuration service, if registered, then repeatedly calls TryScheduleAndExecuteAsync.
 * Each call queues the next five cron occurrences in ScheduledOccurrences, then drains that queue,
 * waiting for each time and running the job in its own service scope. A parse failure or
 * unreachable schedule returns false and ends the service.
 */
using Cronos;
using Telvevan.Common.Hosting.Startup;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Common.Hosting.Schedulers;

internal sealed partial class SchedulerBackgroundService<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors)] TScheduler>(
    IOptions<SchedulerOptions<TScheduler>> options,
    ILogger<SchedulerBackgroundService<TScheduler>> logger,
    IServiceProvider serviceProvider,
    TimeProvider timeProvider) : BackgroundService where TScheduler : class, IScheduler
{
    private readonly IServiceProvider _serviceProvider = serviceProvider;
    /// <summary>
    /// Read once here, so every batch uses this same options object.
    /// </summary>
    private readonly SchedulerOptions<TScheduler> _options = options.Value;
    private readonly ILogger _logger = logger;
    private readonly TimeProvider _timeProvider = timeProvider;
    private readonly string _workerName = typeof(TScheduler).Name;
    /// <summary>
    /// int.MaxValue milliseconds, about 24.8 days; longer waits are split into delays of at most
    /// this length.
    /// </summary>
    private static readonly TimeSpan MaxDelayChunk = TimeSpan.FromMilliseconds(int.MaxValue);
    /// <summary>
    /// Stays set across batches, so the startup run is queued only on the first batch.
    /// </summary>
    private bool _hasRunOnStartup;

    /// <summary>
    /// FIFO of pending run times, filled by the scheduling step and emptied by the execution step
    /// of the same call.
    /// </summary>
    public Queue<DateTime> ScheduledOccurrences { get; } = [];

    public sealed override Task StartAsync(CancellationToken cancellationToken) => base.StartAsync(cancellationToken);

    public sealed override Task StopAsync(CancellationToken cancellationToken)
    {
        // Base StopAsync signals stoppingToken, which ends both loops and interrupts a pending
        // delay.
        Log.StoppingSchedulerWorker(_logger, _workerName);
        return base.StopAsync(cancellationToken);
    }

    /// <inheritdoc />
    protected sealed override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // AddScheduler registers this service. If its StopAsync cancels CompleteTask, awaiting it
        // throws and the loop below never starts.
        var startupServicesConfiguration = _serviceProvider.GetService<IStartupServicesConfigurationBackgroundService>();
        if (startupServicesConfiguration is not null)
        {
            Log.WaitingForStartupServicesConfiguration(_logger, _workerName);
            await startupServicesConfiguration.CompleteTask;
            Log.StartupServicesConfigurationCompleted(_logger, _workerName);
        }

        // Each call handles one batch; the loop ends on cancellation or when a call returns false,
        // and either way the warning below is logged.
        while (!stoppingToken.IsCancellationRequested && await TryScheduleAndExecuteAsync(stoppingToken)) { }

        Log.UnableToCheckMoreSchedules(_logger, _workerName);
    }

    private async Task<bool> TryScheduleAndExecuteAsync(CancellationToken cancellationToken)
    {
        // Add the schedule to the timer so it can execute tasks according to the schedule
        if (_options.RunOnStartup && !_hasRunOnStartup)
        {
            _hasRunOnStartup = true;
            // Queued ahead of the cron times; when dequeued it is no longer in the future, so the
            // job runs at once.
            ScheduledOccurrences.Enqueue(_timeProvider.GetUtcNow().UtcDateTime);
        }
        try
        {
            var cronParser = CronExpression.Parse(_options.Schedule, CronFormat.IncludeSeconds);
            if (cronParser is null)
            {
                Log.ScheduledTimeUnreachable(_logger, _workerName, _options.Schedule);
                return false;
            }

            var now = _timeProvider.GetUtcNow().UtcDateTime;
            DateTime? occurrence = null;
            for (int i = 0; i < 5; i++)
            {
                var lastFromDate = occurrence ?? now;
                occurrence = cronParser.GetNextOccurrence(lastFromDate);
                // Null means no later time matches the expression, so the method returns false and
                // ExecuteAsync stops.
                if (occurrence is null)
                {
                    Log.ScheduledTimeUnreachable(_logger, _workerName, _options.Schedule);
                    return false;
                }
                ScheduledOccurrences.Enqueue(occurrence.Value);
                Log.NextOccurrence(_logger, _workerName, occurrence, lastFromDate, _options.Schedule);
            }
        }
        catch (CronFormatException)
        {
            Log.UnableToParseSchedule(_logger, _workerName, _options.Schedule);
            return false;
        }

        while (!cancellationToken.IsCancellationRequested && ScheduledOccurrences.Count > 0)
        {
            // If we're somehow falling behind, we want to make sure we execute the schedule
            try
            {
                var now = _timeProvider.GetUtcNow().UtcDateTime;
                var nextOccurrence = ScheduledOccurrences.Dequeue();
                // Only future times are awaited; a time already passed runs immediately, so the
                // loop catches up after a slow run instead of skipping occurrences.
                if (nextOccurrence > _timeProvider.GetUtcNow().UtcDateTime)
                {
                    Log.WaitForNextOccurrence(_logger, _workerName, nextOccurrence);
                    var remaining = nextOccurrence - now;
                    while (remaining > TimeSpan.Zero)
                    {
                        // Example: 30 days remaining gives one delay of about 24.8 days, then one
                        // of about 5.2 days.
                        var wait = remaining > MaxDelayChunk ? MaxDelayChunk : remaining;
                        await Task.Delay(wait, _timeProvider, cancellationToken);
                        remaining -= wait;
                    }
                }

                // The scope created below is disposed when this iteration ends, so each run gets a
                // fresh TScheduler and fresh scoped dependencies.
                Log.ExecutingScheduler(_logger, _workerName);

                // Create a scope for the background service to resolve temporary services that we will be using later:
                using var serviceScope = _serviceProvider.CreateScope();

                // Resolve the schedule, critical for getting scoped services to resolve properly:
                var schedule = serviceScope.ServiceProvider.GetRequiredService<TScheduler>();

                // Execute the schedule at the correct time/order:
                await schedule.ExecuteAsync(cancellationToken);
                Log.ExecutedScheduler(_logger, _workerName);
            }
            catch (OperationCanceledException)
            {
                // This is normal during shutdown, just break the loop.
            }
            catch (Exception ex)
            {
                // A failed run is logged and the loop moves on to the next queued occurrence.
                Log.UnableToExecuteScheduler(_logger, ex, _workerName);
            }
        }
        // True asks ExecuteAsync for another batch, computed from the time the queue emptied.
        return true;
    }

    private static partial class Log
    {
        /// <summary>
        /// Source-generated logging methods; {name} receives the scheduler type name.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Information, Message = "[{name}] Stopping scheduler worker")]
        public static partial void StoppingSchedulerWorker(ILogger logger, string name);

        [LoggerMessage(Level = LogLevel.Information, Message = "[{name}] Waiting for startup services configuration in progress")]
        public static partial void WaitingForStartupServicesConfiguration(ILogger logger, string name);

        [LoggerMessage(Level = LogLevel.Information, Message = "[{name}] Startup services configuration completed")]
        public static partial void StartupServicesConfigurationCompleted(ILogger logger, string name);

        [LoggerMessage(Level = LogLevel.Warning, Message = "[{name}] Unable to check more schedules")]
        public static partial void UnableToCheckMoreSchedules(ILogger logger, string name);

        [LoggerMessage(Level = LogLevel.Error, Message = "[{name}] Scheduled time is is unreachable (for example, Feb 30) for '{cron}'")]
        public static partial void ScheduledTimeUnreachable(ILogger logger, string name, string cron);

        [LoggerMessage(Level = LogLevel.Information, Message = "[{name}] Next occurrence at '{occurrence}' from '{date}' for '{cron}'")]
        public static partial void NextOccurrence(ILogger logger, string name, DateTime? occurrence, DateTime date, string cron);

        [LoggerMessage(Level = LogLevel.Error, Message = "[{name}] Unable to parse schedule string '{cron}'")]
        public static partial void UnableToParseSchedule(ILogger logger, string name, string cron);

        [LoggerMessage(Level = LogLevel.Information, Message = "[{name}] Wait for the next occurrence '{nextOccurrence}'")]
        public static partial void WaitForNextOccurrence(ILogger logger, string name, DateTime nextOccurrence);

        [LoggerMessage(Level = LogLevel.Information, Message = "[{name}] Executing scheduler")]
        public static partial void ExecutingScheduler(ILogger logger, string name);

        [LoggerMessage(Level = LogLevel.Information, Message = "[{name}] Executed scheduler")]
        public static partial void ExecutedScheduler(ILogger logger, string name);

        /// <summary>
        /// The Exception parameter is recorded as the entry's exception rather than a message
        /// placeholder.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Error, Message = "[{name}] Unable to execute scheduler")]
        public static partial void UnableToExecuteScheduler(ILogger logger, Exception exception, string name);
    }
}
