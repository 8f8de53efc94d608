namespace Telvevan.Components.Icons;

/// <summary>
/// Icons that components use by default.
/// </summary>
public static class HexeSupportedIcon
{
    /// <summary>
    /// A full and an empty star are the same glyph: the rating draws the full one filled and the
    /// empty one outlined.
    /// </summary>
    public static readonly HexeIconName StarFull = new HexeIconName(HexeWellKnownIconType.Star);

    public static readonly HexeIconName StarEmpty = new HexeIconName(HexeWellKnownIconType.Star);
}
