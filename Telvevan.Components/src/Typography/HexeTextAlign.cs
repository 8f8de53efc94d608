namespace Telvevan.Components.Typography;

/// <summary>
/// Represents the text alignment options for an <see cref="HexeText"/> element.
/// </summary>
public enum HexeTextAlign
{
    /// <summary>
    /// Inherits the text alignment from its parent element.
    /// </summary>
    /// <remarks>
    /// Default value is <see cref="Inherit"/>
    /// </remarks>
    Inherit,

    /// <summary>
    /// Aligns the text to the left.
    /// </summary>
    Left,

    /// <summary>
    /// Centers the text horizontally.
    /// </summary>
    Center,

    /// <summary>
    /// Aligns the text to the right.
    /// </summary>
    Right,

    /// <summary>
    /// Justifies the text, spreading it evenly across the container.
    /// </summary>
    Justify
}
