namespace Telvevan.Components.BottomAppBar;

/// <summary>
/// Placement of app bar content relative to local content.
/// </summary>
public enum HexeBottomAppBarPosition
{
    /// <summary>
    /// The app bar content will be laid out to the right of the local content.
    /// </summary>
    Right,

    /// <summary>
    /// The app bar content will be laid out in the center of the local content.
    /// If there is no space for it, it will overlap the right and left parts.
    /// </summary>
    Center,

    /// <summary>
    /// The app bar content will be laid out to the left of the local content.
    /// </summary>
    Left,
}
