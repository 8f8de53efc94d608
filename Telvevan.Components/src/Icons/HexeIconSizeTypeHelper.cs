/*
 * Turns an icon size value into its lowercase, hyphenated name; None gives null, and any other
 * unlisted value gives "medium".
 */
namespace Telvevan.Components.Icons;

internal static class HexeIconSizeTypeHelper
{
    internal static string ToStringIconSize(HexeIconSizeType size)
    {
        return size switch
        {
            HexeIconSizeType.None => null,
            HexeIconSizeType.ExtraSmall => "extra-small",
            HexeIconSizeType.Small => "small",
            HexeIconSizeType.Large => "large",
            _ => "medium"
        };
    }
}
