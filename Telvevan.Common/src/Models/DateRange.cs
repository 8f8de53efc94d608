/*
 * A date range whose ends are whole days, with a readable text form and a day count.
 */
using Telvevan.Common.Helpers;
using System.Diagnostics;

namespace Telvevan.Common.Models;

[DebuggerDisplay("{ToString(),nq}")]
public record DateRange : RangeBase<DateOnly>
{
    private const string DEBUG_FORMAT = "yyyy-MM-dd";

    public override string ToString()
    {
        return (Start?.ToString(DEBUG_FORMAT)) + " - " + (End?.ToString(DEBUG_FORMAT));
    }

    /// <summary>
    /// Throws unless both ends are set and Start is not after End. Any difference below 1 is raised
    /// to 1, so the count is never less than 1.
    /// </summary>
    public int GetDaysCount()
    {
        if (!HasBothValues || !IsValid())
            throw new InvalidOperationException("The period is invalid for days count: both dates must be set and valid");
        return Math.Max(1, DateTimeHelper.DifferenceInDays(End.Value, Start.Value));
    }
}
