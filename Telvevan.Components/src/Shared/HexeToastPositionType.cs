namespace Telvevan.Components.Shared;

/// <summary>
/// Represents the possible position where toasts appears on screen 
/// </summary>
public enum HexeToastPositionType
{
    /// <summary>
    /// Toast will appear in the on the top left of the screen
    /// </summary>
    TopLeft,

    /// <summary>
    /// Toast will appear in the on the top center of the screen
    /// </summary>
    TopCenter,

    /// <summary>
    /// Toast will appear in the on the top right of the screen
    /// </summary>
    TopRight,

    /// <summary>
    /// Toast will appear in the on the bottom left of the screen
    /// </summary>
    BottomLeft,

    /// <summary>
    /// Toast will appear in the on the bottom center of the screen
    /// </summary>
    BottomCenter,

    /// <summary>
    /// Toast will appear in the on the bottom right of the screen
    /// </summary>
    BottomRight
}
