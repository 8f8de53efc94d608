/*
 * Maps HexeTextType values to the strings the typography code needs: a fixed placeholder height
 * and a type name.
 */
namespace Telvevan.Components.Typography;
public static class HexeTextTypeHelper
{
    /// <summary>
    /// Gives the height a loading skeleton takes for each text type. Body1 and any unlisted value
    /// fall to "16px", the same as Body2.
    /// </summary>
    public static string GetSkeletonHeight(HexeTextType textType) => textType switch
    {
        HexeTextType.H1 => "34px",
        HexeTextType.H2 => "29px",
        HexeTextType.H3 => "25px",
        HexeTextType.H4 => "22px",
        HexeTextType.H5 => "18px",
        HexeTextType.H6 => "17px",
        HexeTextType.Subtitle1 => "15px",
        HexeTextType.Subtitle2 => "14px",
        HexeTextType.Body2 => "16px",
        HexeTextType.Caption => "10px",
        HexeTextType.Label => "13px",
        _ => "16px",
    };

    /// <summary>
    /// Any value not listed, Body1 included, becomes "body1".
    /// </summary>
    public static string ToStringTypographyType(this HexeTextType textType) => textType switch
    {
        HexeTextType.H1 => "h1",
        HexeTextType.H2 => "h2",
        HexeTextType.H3 => "h3",
        HexeTextType.H4 => "h4",
        HexeTextType.H5 => "h5",
        HexeTextType.H6 => "h6",
        HexeTextType.Subtitle1 => "subtitle1",
        HexeTextType.Subtitle2 => "subtitle2",
        HexeTextType.Body2 => "body2",
        HexeTextType.Caption => "caption",
        HexeTextType.Label => "label",
        _ => "body1",
    };
}
