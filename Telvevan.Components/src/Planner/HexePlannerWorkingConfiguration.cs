/*
 * Mutable runtime copy of the planner's display state: cell sizes, arrow and offset settings,
 * scroll unit, active definitions and visible columns. The constructor is private, so instances
 * come only from Default, which uses fixed values, or from InitializeFromConfiguration, which
 * derives each value from a planner configuration's layout, display settings and modes. As a
 * record it compares by value, but its HashSet properties compare by reference.
 */
using Telvevan.Components.Shared;

namespace Telvevan.Components.Planner;

public record HexePlannerWorkingConfiguration
{
	public int CellWidth { get; set; }

	public int CellHeight { get; set; }

	public int ArrowSmoothRadius { get; set; }

	public int ArrowLength { get; set; }

	public int ItemOffset { get; set; }

	public int ScrollTimeUnit { get; set; }

	public HexePlannerDefinition? ActiveGroupsDataDefinition { get; set; }

	/// <summary>
	/// True exactly when a groups-data definition is active; setting it to null makes this false.
	/// </summary>
	public bool ShowGroupsData => ActiveGroupsDataDefinition is not null;

	public bool ShowGroupsIndicators { get; set; }

	public HashSet<int> VisibleColumnIds { get; set; } = [];

	public HashSet<int> ActiveDisplayOptionIds { get; set; } = [];

	public HexePlannerDefinition? ActiveVisualization { get; set; }

	public HexePlannerDefinition? ActiveGrouping { get; set; }

	public HexePlannerModeDefinition? ActiveMode { get; set; }

	private HexePlannerWorkingConfiguration()
	{
	}

	/// <summary>
	/// Each read builds a new instance, so callers never share and mutate one common default.
	/// </summary>
	internal static HexePlannerWorkingConfiguration Default { get => new()
	{
		CellWidth = 100,
		CellHeight = 50,
		ScrollTimeUnit = 1,
		ShowGroupsIndicators = false
	};
	}

	internal static HexePlannerWorkingConfiguration InitializeFromConfiguration<TRowIdentifier>(HexePlannerConfiguration<TRowIdentifier> hexePlannerConfiguration)
        where TRowIdentifier : struct
    {
        return new()
		{
			CellWidth = hexePlannerConfiguration.Layout.Sizes.FirstOrDefault(size => size.IsDefault)?.CellWidth ?? 100,
			CellHeight = hexePlannerConfiguration.Layout.Sizes.FirstOrDefault(size => size.IsDefault)?.CellHeight ?? 50,
			ArrowSmoothRadius = hexePlannerConfiguration.Layout.ArrowSmoothRadius,
			ArrowLength = hexePlannerConfiguration.Layout.ArrowLength,
			ItemOffset = hexePlannerConfiguration.Layout.ItemOffset,
			ScrollTimeUnit = hexePlannerConfiguration.DisplayConfiguration.ScrollTimeUnit,
			ActiveGroupsDataDefinition = hexePlannerConfiguration.DisplayConfiguration.GroupsDataDefinitions.FirstOrDefault(groupsDataDefinition => groupsDataDefinition.IsDefault),
			ShowGroupsIndicators = hexePlannerConfiguration.DisplayConfiguration.ShowGroupsIndicators,
			VisibleColumnIds = [.. hexePlannerConfiguration.DisplayConfiguration.ColumnDefinitions
				.Where(columnDefinition => !columnDefinition.IsDefaultHidden)
				.Select(columnDefinition => columnDefinition.Id)],
			ActiveDisplayOptionIds = [.. hexePlannerConfiguration.DisplayConfiguration.Options
				.Where(optionalRow => optionalRow.IsActiveByDefault)
				.Select(optionalRow => optionalRow.DisplayOptionId)],
			ActiveVisualization = hexePlannerConfiguration.DisplayConfiguration.VisualizationDefinitions.OrderByDescending(visualizationDefinition => visualizationDefinition.IsDefault)
				.FirstOrDefault(),
			ActiveGrouping = hexePlannerConfiguration.DisplayConfiguration.GroupingDefinitions.OrderByDescending(groupingDefinition => groupingDefinition.IsDefault)
				.FirstOrDefault(),
			ActiveMode = hexePlannerConfiguration.ModeDefinitions.FirstOrDefault()
        };
    }
}
