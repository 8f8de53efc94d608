namespace Telvevan.Components.Planner;

/// <summary>
/// Represents the possible positions where a planner item's icon can be placed.
/// </summary>
public enum HexePlannerItemIconPosition
{
    /// <summary>
    /// Positions the icon at the beginning of the element.
    /// </summary>
    Start,

    /// <summary>
    /// Positions the icon at the end of the element.
    /// </summary>
    End,
}
