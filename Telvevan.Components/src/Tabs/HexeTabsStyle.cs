namespace Telvevan.Components.Tabs;

/// <summary>
/// Represents the visual style of tabs
/// </summary>
public enum HexeTabsStyle
{
    /// <summary>
    /// Default is the first member, so it is the value of an unset style.
    /// </summary>
    Default,
    Filled,
    Underlined,
}
