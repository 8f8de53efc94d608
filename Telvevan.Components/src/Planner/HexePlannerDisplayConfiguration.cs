/*
 * Lists the display choices a planner offers: groups-data, column, visualization and grouping
 * definitions plus toggleable options, each defaulting to an empty array.
 * HexePlannerWorkingConfiguration.InitializeFromConfiguration reads these to pick the initial
 * active values.
 */
namespace Telvevan.Components.Planner;

public class HexePlannerDisplayConfiguration<TRowIdentifier>
	where TRowIdentifier : struct
{
	public string? GroupsDataOptionLabel { get; set; }

	/// <summary>
	/// Copied into the working configuration's ScrollTimeUnit; defaults to 3 here, whereas
	/// HexePlannerWorkingConfiguration.Default uses 1.
	/// </summary>
	public int ScrollTimeUnit { get; set; } = 3;

	public bool ShowGroupsIndicators { get; set; }

	public HexePlannerDefinition[] GroupsDataDefinitions { get; init; } = [];

	public HexePlannerColumnDefinitionBase<TRowIdentifier>[] ColumnDefinitions { get; init; } = [];

	public HexePlannerDefinition[] VisualizationDefinitions { get; init; } = [];

	public HexePlannerDefinition[] GroupingDefinitions { get; init; } = [];

	public HexePlannerDisplayOptionDefinition[] Options { get; init; } = [];
}
