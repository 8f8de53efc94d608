/*
 * Single switch that turns the split feature on or off.
 */
namespace Telvevan.Components.Planner;

public class HexePlannerSplitOptions
{
    public bool IsEnabled { get; set; }
}
