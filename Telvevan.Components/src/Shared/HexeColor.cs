namespace Telvevan.Components.Shared;

/// <summary>
/// Generic component color theme
/// </summary>
/// <remarks>
/// Default value is <see cref="Default"/>
/// </remarks>
public enum HexeColor
{
    /// <summary>
    /// Default is the first member, so an unset value means Default.
    /// </summary>
    Default,
    Primary,
    Info,
    Success,
    Warning,
    Danger,
}
