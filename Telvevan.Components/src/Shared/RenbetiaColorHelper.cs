/*
 * Maps HexeColor to lowercase style names; any value not listed, including unlisted enum values,
 * yields "default".
 */
namespace Telvevan.Components.Shared;

internal static class RenbetiaColorHelper
{
    internal static string ToStringColor(this HexeColor color)
    {
        return color switch
        {
            HexeColor.Primary => "primary",
            HexeColor.Info => "info",
            HexeColor.Success => "success",
            HexeColor.Warning => "warning",
            HexeColor.Danger => "danger",
            _ => "default",
        };
    }
}
