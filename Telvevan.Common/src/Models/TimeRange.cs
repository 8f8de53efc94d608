/*
 * A time-of-day range that prints both ends to the second.
 */
using System.Diagnostics;

namespace Telvevan.Common.Models;

[DebuggerDisplay("{ToString(),nq}")]
public record TimeRange : RangeBase<TimeOnly>
{
    private const string DEBUG_FORMAT = "HH:mm:ss";

    public override string ToString()
    {
        return (Start?.ToString(DEBUG_FORMAT)) + " - " + (End?.ToString(DEBUG_FORMAT));
    }
}
