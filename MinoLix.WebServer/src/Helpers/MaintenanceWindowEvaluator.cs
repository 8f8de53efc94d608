namespace MinoLix.WebServer.Helpers;

/// <summary>
/// Decides whether an update may be applied now, from the maintenance window in the settings.
/// </summary>
public static class MaintenanceWindowEvaluator
{
    /// <summary>
    /// A window needs both bounds: with either one unset there is no window and any time is in
    /// it. The start is inclusive and the end exclusive; a start after the end spans midnight
    /// (22:00-04:00 holds 23:30 and 03:00), and equal bounds hold no time.
    /// </summary>
    public static bool IsInWindow(TimeOnly now, TimeOnly? start, TimeOnly? end)
    {
        if (start is null || end is null)
        {
            return true;
        }

        return now.IsBetween(start.Value, end.Value);
    }
}
