namespace Telvevan.Components.Icons;

/// <summary>
/// The look of an icon; the provider turns it into its base CSS class.
/// </summary>
public enum HexeIconVariantType
{
    Filled,
    Outlined
}
