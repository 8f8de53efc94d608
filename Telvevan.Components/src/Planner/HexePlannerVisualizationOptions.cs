/*
 * Chosen display option ids plus the selected visualization and grouping, either of which may be
 * null.
 */
namespace Telvevan.Components.Planner;

public class HexePlannerVisualizationOptions
{
	public HashSet<int> SelectedDisplayOptionIds { get; init; } = [];

	public HexePlannerDefinition? Visualization { get; init; }

	public HexePlannerDefinition? Grouping { get; init; }
}
