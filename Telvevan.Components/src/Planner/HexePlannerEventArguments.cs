/*
 * Immutable payload pairing a date with an item that may be absent.
 */
namespace Telvevan.Components.Planner;

public readonly struct HexePlannerEventArguments<TItem>
{
    public DateOnly Date { get; init; }

    public TItem? Item { get; init; }
}
