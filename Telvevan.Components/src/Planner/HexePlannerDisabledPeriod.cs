/*
 * Describes a blocked-out span of time with an optional title, description and notes, plus a
 * predicate that decides which rows the span covers.
 */
using Telvevan.Common.Models;

namespace Telvevan.Components.Planner;

public class HexePlannerDisabledPeriod<TRowIdentifier> where TRowIdentifier : struct
{
	public int DisabledPeriodId { get; set; }

	public string? DisabledTitle { get; set; }

	public string? DisabledDescription { get; set; }

	public string? DisabledNotes { get; set; }

	public DateTimeRange Period { get; set; } = null!;

	/// <summary>
	/// By default the predicate returns false for every row, so the period covers no row until a
	/// predicate is assigned.
	/// </summary>
	public Func<HexePlannerRow<TRowIdentifier>, bool> IsRowInArea { get; set; } = new(_ => false);
}
