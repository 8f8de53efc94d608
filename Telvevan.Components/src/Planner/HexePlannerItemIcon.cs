/*
 * An icon drawn on a planner item, with a position and an optional color.
 */
using Telvevan.Components.Icons;

namespace Telvevan.Components.Planner;

public struct HexePlannerItemIcon
{
	public HexePlannerItemIconPosition Position { get; set; }

	public HexeIconName Icon { get; set; }

	public string? Color { get; set; }
}
