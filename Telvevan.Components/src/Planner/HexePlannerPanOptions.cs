/*
 * Single switch that turns panning on or off.
 */
namespace Telvevan.Components.Planner;

public class HexePlannerPanOptions
{
    public bool IsEnabled { get; set; }
}
