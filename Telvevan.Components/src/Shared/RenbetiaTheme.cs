using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Shared;

/// <summary>
/// Represents the runtime theme state used by Renbetia components.
///
/// <para>
/// <see cref="RenbetiaTheme" /> centralizes visual configuration including:
/// color palettes, typography defaults and layout dimensions for some components.
/// </para>
///
/// <para>
/// A singleton instance exposed through <see cref="CURRENT" /> is shared by
/// components and services such as:
/// <see cref="Telvevan.Components.Services.RenbetiaThemeService" />.
/// </para>
///
/// <para>
/// When a user applies a theme, version, or custom color palette,
/// the theme service updates the corresponding properties on <see cref="CURRENT" />
/// and starts the application initialization flow required for
/// consistent rendering across all components.
/// </para>
/// </summary>
public class RenbetiaTheme
{
    /// <summary>
    /// Singleton instance representing the active Renbetia theme.
    /// </summary>
    public static RenbetiaTheme CURRENT { get; } = new();

    /// <summary>
    /// Active color palette used by all Renbetia components.
    /// </summary>
    public RenbetiaColorPalette Palette { get; internal set; } = RenbetiaColorPalette.LIGHT;

    /// <summary>
    /// Typography configuration shared across the Renbetia UI.
    /// </summary>
    public RenbetiaFontSettings Font { get; } = new();

    /// <summary>
    /// Height reserved for the BottomAppBar layout.
    /// </summary>
    public string BottomAppBarHeight { get; } = "62px";
}
