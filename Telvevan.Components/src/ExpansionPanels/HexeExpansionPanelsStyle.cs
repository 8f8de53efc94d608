namespace Telvevan.Components.ExpansionPanels;

/// <summary>
/// Visual style of expansion panels.
/// </summary>
public enum HexeExpansionPanelsStyle
{
    /// <summary>
    /// Use the default style of the expansion panels component.
    /// </summary>
    Default,

    /// <summary>
    /// Display a border around the side of each expansion panel.
    /// </summary>
    Bordered,

    /// <summary>
    /// Display a shadow border around the side of each expansion panel and the whole component.
    /// </summary>
    IsolatedCard
}
