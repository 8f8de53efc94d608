/*
 * A selection on one row over a date range, together with the items it holds.
 */
using Telvevan.Common.Models;

namespace Telvevan.Components.Planner;

public struct HexePlannerSelection<TRowIdentifier, TItem>
	where TRowIdentifier : struct
{
	public HexePlannerRow<TRowIdentifier> Row { get; set; }

	public DateRange Period { get; set; }

	public TItem[] Items { get; set; }
}
