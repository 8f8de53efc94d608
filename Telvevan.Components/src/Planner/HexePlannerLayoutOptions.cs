/*
 * Item offset, arrow and cell-size settings; the size entry flagged as default seeds the working
 * cell width and height.
 */
namespace Telvevan.Components.Planner;

public class HexePlannerLayoutOptions
{
	public int ArrowLength { get; set; }

	public int ItemOffset { get; set; }

	public HexePlannerLayoutSizeDefinition[] Sizes { get; set; } = [];

	public bool HasStickyHeaders { get; set; } = true;

	public int ArrowSmoothRadius { get; set; } = 2;
}
