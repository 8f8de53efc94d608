/*
 * Maps each HexeTextAlign value to its lowercase CSS text-align keyword, falling back to
 * "inherit".
 */
namespace Telvevan.Components.Typography;
internal static class AlignHelper
{
    internal static string ToStringTypographyAlign(this HexeTextAlign align) => align switch
    {
        HexeTextAlign.Left => "left",
        HexeTextAlign.Center => "center",
        HexeTextAlign.Right => "right",
        HexeTextAlign.Justify => "justify",
        _ => "inherit"
    };
}
