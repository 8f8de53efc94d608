namespace Telvevan.Common.Hosting.Schedulers;

/// <summary>
/// The options for configuring a scheduler.
/// </summary>
public class SchedulerOptions<TScheduler>
{
    /// <summary>
    /// The Cron's expression to schedule when the job will execute.
    /// </summary>
    /// <remarks>
    /// See https://en.wikipedia.org/wiki/Cron for expression format.
    /// Examples: 
    /// <list type="bullet">
    /// <item>0 */5 * * * * runs every 5 minutes</item>
    /// <item>0 0 * * * * runs hourly on the hour</item>
    /// <item>0 30 9 * * * fires at 9:30 am every day</item>
    /// <item>0 30 9 * * Mon-Fri runs at 9:30 am from Monday through Friday</item>
    /// </list>
    /// For more lessons, see https://crontab.guru.
    /// </remarks>
    public required string Schedule { get; set; }

    /// <summary>
    /// Whether to execute the schedule immediately on startup or wait until the next schedule occurrence
    /// </summary>
    /// <remarks>
    /// Defaults to false, which means it will wait until the next scheduled time.
    /// Setting to true means the schedule will run once on startup at the earliest time permitted to execute
    /// inside the background service, then resume waiting for subsequent schedule occurrences.
    /// </remarks>
    public bool RunOnStartup { get; set; }
}
