/*
 * Abstract per-date data tied to a group header row id, with an optional indicator color and text;
 * each subclass produces its display text for the chosen groups-data definition.
 */
using Telvevan.Components.Shared;
using Telvevan.MVVM.Models;

namespace Telvevan.Components.Planner;

public abstract class HexePlannerGroupData
{
	public ItemGroupKey? HeaderRowId { get; set; }

	public DateOnly Date { get; set; }

	public string? IndicatorColor { get; set; }

	public string? IndicatorText { get; set; }

	public abstract string GetText(IClientApplicationConfiguration applicationConfiguration, HexePlannerDefinition groupsDataDefinition);
}
