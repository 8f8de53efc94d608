namespace Telvevan.Components.Shared;

/// <summary>
/// Defines typography settings used when applying a Renbetia theme.
///
/// <para>
/// This class currently contains font family definitions consumed by
/// <see cref="RenbetiaTheme" /> during theme initialization.
/// </para>
/// </summary>
public class RenbetiaFontSettings
{
    /// <summary>
    /// Including:
    /// - Noto Sans
    /// - Helvetica
    /// - Arial
    /// - Serif
    /// </summary>
    public string FontFamily { get; } = "\"Noto Sans\", Helvetica, Arial, serif";
}
