/*
 * Immutable payload for a finished drag, carrying the moved item, the target row identifier if
 * any, and the resulting date range.
 */
using Telvevan.Common.Models;

namespace Telvevan.Components.Planner;

public readonly struct HexePlannerDragEndEventArguments<TRowIdentifier, TItem>
    where TRowIdentifier : struct
{
    public TItem Item { get; init; }

    public TRowIdentifier? EndRowIdentifier { get; init; }

    public DateRange Period { get; init; }
}
