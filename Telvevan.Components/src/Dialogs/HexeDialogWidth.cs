/*
 * Preset dialog widths as CSS length strings, mostly fixed pixels.
 */
namespace Telvevan.Components.Dialogs;

public static class HexeDialogWidth
{
    public const string ExtraSmall = "444px";
    public const string Small = "600px";
    public const string Medium = "960px";
    public const string Large = "1280px";
    public const string ExtraLarge = "1920px";
    public const string ExtraExtraLarge = "2560px";
    /// <summary>
    /// Subtracts 64px in total, e.g. a 1000px container gives 936px.
    /// </summary>
    public const string FullWidth = "calc(100% - 64px)";
}
