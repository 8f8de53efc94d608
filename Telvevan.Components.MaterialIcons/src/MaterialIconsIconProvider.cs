/*
 * Resolves icon requests to glyphs and CSS classes for the material-symbols-outlined icon font.
 * GetIconGlyph accepts a HexeIconName holding either a well-known enum value or a free-form name.
 * It turns an enum value into a name through the switch at the bottom, then hands the name to
 * GetIconValueFromName. GetBaseCssClass is independent of the glyph path and only selects a class
 * string per variant. GetIconNames exposes the list held in ICON_NAMES.
 */
using Telvevan.Components.Icons;
using System.Collections.Generic;

namespace Telvevan.Components.MaterialIcons;

internal sealed partial class MaterialIconsIconProvider : IHexeIconProvider
{
    /// <summary>
    /// The font class on its own; both variant class strings below begin with this same token.
    /// </summary>
    private const string FONT_FAMILY_CSS_CLASS = "material-symbols-outlined";
    /// <summary>
    /// The filled and outlined strings share the font class and differ only in the second,
    /// space-separated modifier class, so markup gets both classes at once.
    /// </summary>
    private const string FILLED_CSS_CLASS = "material-symbols-outlined hexe-icon-filled";
    private const string OUTLINED_CSS_CLASS = "material-symbols-outlined hexe-icon-outlined";

    /// <summary>
    /// Returns ICON_NAMES.Value unchanged, so callers see that list through a read-only interface.
    /// </summary>
    public IReadOnlyList<string> GetIconNames() => ICON_NAMES.Value;
    /// <summary>
    /// Only Outlined selects the outlined class. Every other value falls through to the filled
    /// class, including integers cast to the enum that match no named member.
    /// </summary>
    public string GetBaseCssClass(HexeIconVariantType variant) => variant switch
    {
        HexeIconVariantType.Outlined => OUTLINED_CSS_CLASS,
        _ => FILLED_CSS_CLASS
    };
    /// <summary>
    /// Well-known values are checked before free-form names, so an icon holding an enum value never
    /// reaches the string branch. For example, HexeWellKnownIconType.Minus becomes the name
    /// "Remove", and that name is then passed to GetIconValueFromName.
    /// </summary>
    public string GetIconGlyph(HexeIconName icon)
    {
        // The enum is translated to a name first, so both branches resolve glyphs through the same
        // GetIconValueFromName lookup.
        if (icon.TryGetValue(out HexeWellKnownIconType wellKnownIcon))
            return GetIconValueFromName(GetIconNameFromWellKnownIcon(wellKnownIcon));
        // The name is passed through as given, without any case or format change, so it must
        // already match the names GetIconValueFromName expects.
        if (icon.TryGetValue(out string? iconName))
            return GetIconValueFromName(iconName);

        // Reached only when the icon holds neither an enum value nor a string; the caller then
        // gets an empty glyph rather than an exception.
        return string.Empty;
    }

    /// <summary>
    /// Most members map to a name spelled exactly like the member. Five are renamed:
    /// ChevronDoubleLeft and ChevronDoubleRight become KeyboardDoubleArrowLeft and
    /// KeyboardDoubleArrowRight, Minus becomes Remove, SearchClose becomes SearchOff, and Sun
    /// becomes Sunny. Any value not listed yields an empty name, which GetIconGlyph still passes on
    /// to GetIconValueFromName.
    /// </summary>
    private static string GetIconNameFromWellKnownIcon(HexeWellKnownIconType wellKnownIcon) => wellKnownIcon switch
    {
        HexeWellKnownIconType.Add => "Add",
        HexeWellKnownIconType.ArrowBack => "ArrowBack",
        HexeWellKnownIconType.ArrowDownward => "ArrowDownward",
        HexeWellKnownIconType.ArrowDownwardAlt => "ArrowDownwardAlt",
        HexeWellKnownIconType.ArrowLeft => "ArrowLeft",
        HexeWellKnownIconType.ArrowLeftAlt => "ArrowLeftAlt",
        HexeWellKnownIconType.ArrowRight => "ArrowRight",
        HexeWellKnownIconType.ArrowRightAlt => "ArrowRightAlt",
        HexeWellKnownIconType.ArrowUpwardAlt => "ArrowUpwardAlt",
        HexeWellKnownIconType.AttachFile => "AttachFile",
        HexeWellKnownIconType.CalendarMonth => "CalendarMonth",
        HexeWellKnownIconType.Cancel => "Cancel",
        HexeWellKnownIconType.Check => "Check",
        HexeWellKnownIconType.CheckBox => "CheckBox",
        HexeWellKnownIconType.IndeterminateCheckBox => "IndeterminateCheckBox",
        HexeWellKnownIconType.CheckBoxOutlineBlank => "CheckBoxOutlineBlank",
        HexeWellKnownIconType.CheckCircle => "CheckCircle",
        HexeWellKnownIconType.ChevronLeft => "ChevronLeft",
        HexeWellKnownIconType.ChevronRight => "ChevronRight",
        HexeWellKnownIconType.Circle => "Circle",
        HexeWellKnownIconType.Close => "Close",
        HexeWellKnownIconType.ContentCopy => "ContentCopy",
        HexeWellKnownIconType.ContentCut => "ContentCut",
        HexeWellKnownIconType.Delete => "Delete",
        HexeWellKnownIconType.Description => "Description",
        HexeWellKnownIconType.Deselect => "Deselect",
        HexeWellKnownIconType.Download => "Download",
        HexeWellKnownIconType.DragIndicator => "DragIndicator",
        HexeWellKnownIconType.Error => "Error",
        HexeWellKnownIconType.Event => "Event",
        HexeWellKnownIconType.EventNote => "EventNote",
        HexeWellKnownIconType.KeyboardArrowUp => "KeyboardArrowUp",
        HexeWellKnownIconType.KeyboardArrowDown => "KeyboardArrowDown",
        HexeWellKnownIconType.KeyboardArrowRight => "KeyboardArrowRight",
        HexeWellKnownIconType.FileSave => "FileSave",
        HexeWellKnownIconType.FilterAlt => "FilterAlt",
        HexeWellKnownIconType.FirstPage => "FirstPage",
        HexeWellKnownIconType.FitScreen => "FitScreen",
        HexeWellKnownIconType.Functions => "Functions",
        HexeWellKnownIconType.HumidityPercentage => "HumidityPercentage",
        HexeWellKnownIconType.Inbox => "Inbox",
        HexeWellKnownIconType.Info => "Info",
        HexeWellKnownIconType.LastPage => "LastPage",
        HexeWellKnownIconType.Lock => "Lock",
        HexeWellKnownIconType.Logout => "Logout",
        HexeWellKnownIconType.ManageSearch => "ManageSearch",
        HexeWellKnownIconType.Menu => "Menu",
        HexeWellKnownIconType.MoreHoriz => "MoreHoriz",
        HexeWellKnownIconType.MoreVert => "MoreVert",
        HexeWellKnownIconType.Notifications => "Notifications",
        HexeWellKnownIconType.OpenInNew => "OpenInNew",
        HexeWellKnownIconType.Person => "Person",
        HexeWellKnownIconType.Print => "Print",
        HexeWellKnownIconType.Rainy => "Rainy",
        HexeWellKnownIconType.DoNotDisturbOn => "DoNotDisturbOn",
        HexeWellKnownIconType.RotateLeft => "RotateLeft",
        HexeWellKnownIconType.RotateRight => "RotateRight",
        HexeWellKnownIconType.Save => "Save",
        HexeWellKnownIconType.Schedule => "Schedule",
        HexeWellKnownIconType.Search => "Search",
        HexeWellKnownIconType.Settings => "Settings",
        HexeWellKnownIconType.Star => "Star",
        HexeWellKnownIconType.SwapHoriz => "SwapHoriz",
        HexeWellKnownIconType.SwapVert => "SwapVert",
        HexeWellKnownIconType.Today => "Today",
        HexeWellKnownIconType.Undo => "Undo",
        HexeWellKnownIconType.UnfoldLess => "UnfoldLess",
        HexeWellKnownIconType.UnfoldMore => "UnfoldMore",
        HexeWellKnownIconType.Visibility => "Visibility",
        HexeWellKnownIconType.VisibilityOff => "VisibilityOff",
        HexeWellKnownIconType.Warning => "Warning",
        HexeWellKnownIconType.WaterDrop => "WaterDrop",
        HexeWellKnownIconType.Straight => "Straight",
        HexeWellKnownIconType.ZoomIn => "ZoomIn",
        HexeWellKnownIconType.ZoomOut => "ZoomOut",
        HexeWellKnownIconType.FormatBold => "FormatBold",
        HexeWellKnownIconType.FormatListBulleted => "FormatListBulleted",
        HexeWellKnownIconType.Title => "Title",
        HexeWellKnownIconType.HorizontalRule => "HorizontalRule",
        HexeWellKnownIconType.FormatItalic => "FormatItalic",
        HexeWellKnownIconType.Link => "Link",
        HexeWellKnownIconType.FormatListNumbered => "FormatListNumbered",
        HexeWellKnownIconType.FormatQuote => "FormatQuote",
        HexeWellKnownIconType.Redo => "Redo",
        HexeWellKnownIconType.FormatStrikethrough => "FormatStrikethrough",
        HexeWellKnownIconType.Table => "Table",
        HexeWellKnownIconType.Checklist => "Checklist",
        HexeWellKnownIconType.ArrowDropDown => "ArrowDropDown",
        HexeWellKnownIconType.Calculate => "Calculate",
        HexeWellKnownIconType.ChevronDoubleLeft => "KeyboardDoubleArrowLeft",
        HexeWellKnownIconType.ChevronDoubleRight => "KeyboardDoubleArrowRight",
        HexeWellKnownIconType.Code => "Code",
        HexeWellKnownIconType.Minus => "Remove",
        HexeWellKnownIconType.SearchClose => "SearchOff",
        HexeWellKnownIconType.Sun => "Sunny",
        HexeWellKnownIconType.Upload => "Upload",
        _ => string.Empty
    };
}
