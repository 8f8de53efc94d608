/*
 * A named cell size; the first entry flagged IsDefault sets the initial cell width and height.
 */
namespace Telvevan.Components.Planner;

public class HexePlannerLayoutSizeDefinition
{
    public required string Name { get; init; }

    public required int CellWidth { get; init; }

    public required int CellHeight { get; init; }

    public bool IsDefault { get; init; }
}
