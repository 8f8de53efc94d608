/*
 * Maps a HexeTextAreaResize value to its CSS resize keyword, turning any value besides the three
 * listed into none.
 */
namespace Telvevan.Components.Inputs;

internal static class TextAreaResizeHelper
{
    public static string ToStringTextAreaResize(HexeTextAreaResize textAreaResize)
    {
        return textAreaResize switch
        {
            HexeTextAreaResize.Vertical => "vertical",
            HexeTextAreaResize.Horizontal => "horizontal",
            HexeTextAreaResize.Both => "both",
            _ => "none"
        };
    }
}
