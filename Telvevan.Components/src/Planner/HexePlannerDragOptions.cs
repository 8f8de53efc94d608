/*
 * Switches for item dragging, with optional restriction to a single axis.
 */
namespace Telvevan.Components.Planner;

public class HexePlannerDragOptions
{
    public bool IsEnabled { get; set; }

    public bool OnlyVerticalDrag { get; set; }

    public bool OnlyHorizontalDrag { get; set; }
}
