/*
 * A named event spanning a date range, with an optional background color string.
 */
using Telvevan.Common.Models;

namespace Telvevan.Components.Planner;

public class HexePlannerEvent
{
	public required int EventId { get; set; }

	public required string EventName { get; set; }

	public required DateRange Period { get; set; }

	public string? BackgroundColor { get; set; }
}
