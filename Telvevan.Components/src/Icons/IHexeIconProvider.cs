namespace Telvevan.Components.Icons;

/// <summary>
/// An icon set (e.g. Material Symbols): its icon names, the base CSS class of its font and the
/// glyph of each icon.
/// </summary>
public interface IHexeIconProvider
{
    /// <summary>
    /// The names of every icon of the set, the form <see cref="HexeIconName(string)"/> takes.
    /// </summary>
    IReadOnlyList<string> GetIconNames();

    /// <summary>
    /// The CSS class of the element that shows a glyph in the given look.
    /// </summary>
    string GetBaseCssClass(HexeIconVariantType variant = HexeIconVariantType.Filled);

    /// <summary>
    /// The text to place in the element styled by <see cref="GetBaseCssClass"/>.
    /// </summary>
    string GetIconGlyph(HexeIconName icon);
}
