namespace Telvevan.Components.Icons;

/// <summary>
/// The size of an icon; see <see cref="HexeIconSizeTypeHelper"/> for the CSS class of each value.
/// None adds no size class.
/// </summary>
public enum HexeIconSizeType
{
    None,
    ExtraSmall,
    Small,
    Medium,
    Large
}
