/*
 * A date-and-time range that prints both ends to the second and can drop down to a date-only
 * range.
 */
using Telvevan.Common.Extensions;
using System.Diagnostics;

namespace Telvevan.Common.Models;

[DebuggerDisplay("{ToString(),nq}")]
public record DateTimeRange : RangeBase<DateTime>
{
    private const string DEBUG_FORMAT = "yyyy-MM-dd HH:mm:ss";

    public override string ToString()
    {
        return (Start?.ToString(DEBUG_FORMAT)) + " - " + (End?.ToString(DEBUG_FORMAT));
    }
    /// <summary>
    /// Converts each end separately with ToDateOnly. A null end stays null, so an open-ended range
    /// stays open on the same side.
    /// </summary>
    public DateRange ToDateRange()
    {
        return new DateRange()
        {
            Start = Start?.ToDateOnly(),
            End = End?.ToDateOnly()
        };
    }
}
