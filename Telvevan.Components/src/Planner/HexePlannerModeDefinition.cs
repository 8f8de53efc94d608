/*
 * A planner mode with id, icon and description; the first listed mode becomes the active one
 * initially.
 */
using Telvevan.Components.Icons;

namespace Telvevan.Components.Planner;

public class HexePlannerModeDefinition
{
	public required int ModeId { get; set; }

	public required HexeIconName Icon { get; set; }

	public required string Description { get; set; }

	public string? GroupLabel { get; set; }
}
