using Telvevan.Components.Icons;

namespace Telvevan.Components.Planner;

/// <summary>
/// A cell value with a primary and optional secondary icon or text; unset strings are null.
/// </summary>
public readonly struct HexePlannerColumnRenderValue
{
    /// <summary>
    /// Icono a mostrar como valor principal
    /// </summary>
    public HexeIconName Icon { get; init; }
    /// <summary>
    /// Texto a mostrar como valor principal
    /// </summary>
    public string? Text { get; init; }
    /// <summary>
    /// Icono a mostrar como valor secundario
    /// </summary>
    public HexeIconName SecondaryIcon { get; init; }
    /// <summary>
    /// Texto a mostrar como valor secundario
    /// </summary>
    public string? SecondaryText { get; init; }
    /// <summary>
    /// Color del texto
    /// </summary>
    public string? Color { get; init; }
}
