namespace Telvevan.Components.Shared;

/// <summary>
/// Defines the complete set of colors used by a Renbetia theme.
///
/// <para>
/// A color palette contains all visual tokens required to render components consistently,
/// including backgrounds, typography colors, borders, semantic colors, alert colors,
/// buttons, inputs, tables and interactive states.
/// </para>
///
/// <para>
/// This class is primarily designed to support theme presets such as:
/// <see cref="RenbetiaColorPalette.DARK" /> and <see cref="RenbetiaColorPalette.LIGHT" />.
/// </para>
///
/// <para>
/// All color values use CSS formatting and may be provided as:
/// hexadecimal values (<c>#fdfdfd</c>), RGB values (<c>rgb(255,255,255)</c>),
/// RGBA values (<c>rgba(255,255,255,.8)</c>) or any other CSS-compatible color format.
/// </para>
///
/// <para>
/// Members defining RGB-based colors (for example <see cref="BodyTextRgb" />) should follow
/// CSS RGB syntax without the surrounding <c>rgb()</c> or <c>rgba()</c> function.
/// This allows components to safely compose transparency values such as
/// <c>rgb(var(--body-text))</c> or <c>rgba(var(--body-text), .6)</c>.
/// </para>
/// </summary>
public sealed class RenbetiaColorPalette
{
    /// <summary>Pure black.</summary>
    public required string Black { get; init; }

    /// <summary>Pure white.</summary>
    public required string White { get; init; }

    /// <summary>Main page background.</summary>
    public required string BodyBackground { get; init; }

    /// <summary>Base body text.</summary>
    public required string BodyTextRgb { get; init; }

    /// <summary>Background of cards, panels and surfaces.</summary>
    public required string SurfaceBackground { get; init; }

    /// <summary>Light primary color.</summary>
    public required string PrimaryLight { get; init; }
    /// <summary>Primary color.</summary>
    public required string PrimaryRgb { get; init; }
    /// <summary>Dark primary color.</summary>
    public required string PrimaryDark { get; init; }

    /// <summary>Default toast background.</summary>
    public required string ToastBackground { get; init; }
    /// <summary>Default toast text.</summary>
    public required string ToastText { get; init; }
    /// <summary>Success toast color.</summary>
    public required string ToastSuccess { get; init; }
    /// <summary>Warning toast color.</summary>
    public required string ToastWarning { get; init; }
    /// <summary>Info toast color.</summary>
    public required string ToastInfo { get; init; }
    /// <summary>Danger toast color.</summary>
    public required string ToastDanger { get; init; }
    /// <summary>Modal background.</summary>
    public required string DialogBackground { get; init; }
    /// <summary>Modal footer background.</summary>
    public required string DialogFooterBackground { get; init; }

    /// <summary>Default text drawn over primary-colored surfaces.</summary>
    public required string TextOverPrimary { get; init; }

    /// <summary>Light error color.</summary>
    public required string ErrorLight { get; init; }
    /// <summary>RGB error color.</summary>
    public required string ErrorRgb { get; init; }
    /// <summary>Dark error color.</summary>
    public required string ErrorDark { get; init; }

    /// <summary>Default text drawn over error-colored surfaces.</summary>
    public required string TextOverError { get; init; }

    /// <summary>Darkest neutral tone.</summary>
    public required string GrayDark7 { get; init; }
    /// <summary>Very dark neutral tone.</summary>
    public required string GrayDark6 { get; init; }
    /// <summary>Dark neutral tone.</summary>
    public required string GrayDark5 { get; init; }
    /// <summary>Medium-dark neutral tone.</summary>
    public required string GrayDark4 { get; init; }
    /// <summary>Dark-medium neutral tone.</summary>
    public required string GrayDark3 { get; init; }
    /// <summary>Dark-light neutral tone.</summary>
    public required string GrayDark2 { get; init; }
    /// <summary>Light-dark neutral tone.</summary>
    public required string GrayDark1 { get; init; }

    /// <summary>Base neutral gray.</summary>
    public required string Gray { get; init; }

    /// <summary>Light-medium neutral tone.</summary>
    public required string GrayLight1 { get; init; }
    /// <summary>Medium-light neutral tone.</summary>
    public required string GrayLight2 { get; init; }
    /// <summary>Light-dark neutral tone.</summary>
    public required string GrayLight3 { get; init; }
    /// <summary>Light neutral tone.</summary>
    public required string GrayLight4 { get; init; }
    /// <summary>Lighter neutral tone.</summary>
    public required string GrayLight5 { get; init; }
    /// <summary>Very light neutral tone.</summary>
    public required string GrayLight6 { get; init; }
    /// <summary>Lightest neutral tone.</summary>
    public required string GrayLight7 { get; init; }

    /// <summary>Section background.</summary>
    public required string SectionBackground { get; init; }

    /// <summary>Section text.</summary>
    public required string SectionText { get; init; }

    /// <summary>Background overlay color.</summary>
    public required string OverlayBackgroundRgb { get; init; }

    /// <summary>Loading overlay background color.</summary>
    public required string OverlayLoadingBackgroundRgb { get; init; }

    /// <summary>Section gradient start border.</summary>
    public required string SectionStartBorder { get; init; }

    /// <summary>Section gradient end border.</summary>
    public required string SectionEndBorder { get; init; }

    /// <summary>Sidenav menu text color.</summary>
    public required string SidenavMenuText { get; set; }

    /// <summary>Sidenav menu gradient start background color.</summary>
    public required string SidenavMenuStartBackground { get; init; }

    /// <summary>Sidenav menu gradient end background color.</summary>
    public required string SidenavMenuEndBackground { get; init; }

    /// <summary>Sidenav menu footer background color.</summary>
    public required string SidenavMenuFooterBackground { get; init; }

    // BOTTOMAPPBAR

    /// <summary>BottomAppBar background RGB.</summary>
    public required string BottomAppBarBackgroundRgb { get; init; }

    /// <summary>BottomAppBar button disabled background RGB.</summary>
    public required string BottomAppBarButtonDisabledBackgroundRgb { get; init; }

    /// <summary>BottomAppBar button disabled text RGB.</summary>
    public required string BottomAppBarButtonDisabledTextRgb { get; init; }

    // BUTTONS

    /// <summary>Neutral button background RGB.</summary>
    public required string ButtonNeutralBackgroundRgb { get; init; }

    /// <summary>Neutral filled button background RGB.</summary>
    public required string ButtonNeutralFilledBackgroundRgb { get; init; }

    /// <summary>Neutral button text RGB.</summary>
    public required string ButtonNeutralTextRgb { get; init; }

    /// <summary>Neutral button hover RGB.</summary>
    public required string ButtonNeutralHoverRgb { get; init; }

    /// <summary>Primary button background RGB.</summary>
    public required string ButtonPrimaryBackgroundRgb { get; init; }

    /// <summary>Primary filled button background RGB.</summary>
    public required string ButtonPrimaryFilledBackgroundRgb { get; init; }

    /// <summary>Primary button text RGB.</summary>
    public required string ButtonPrimaryTextRgb { get; init; }

    /// <summary>Primary button hover RGB.</summary>
    public required string ButtonPrimaryHoverRgb { get; init; }

    /// <summary>Success button background RGB.</summary>
    public required string ButtonSuccessBackgroundRgb { get; init; }

    /// <summary>Success filled button background RGB.</summary>
    public required string ButtonSuccessFilledBackgroundRgb { get; init; }

    /// <summary>Success button text RGB.</summary>
    public required string ButtonSuccessTextRgb { get; init; }

    /// <summary>Success button hover RGB.</summary>
    public required string ButtonSuccessHoverRgb { get; init; }

    /// <summary>Warning button background RGB.</summary>
    public required string ButtonWarningBackgroundRgb { get; init; }

    /// <summary>Warning filled button background RGB.</summary>
    public required string ButtonWarningFilledBackgroundRgb { get; init; }

    /// <summary>Warning button text RGB.</summary>
    public required string ButtonWarningTextRgb { get; init; }

    /// <summary>Warning button hover RGB.</summary>
    public required string ButtonWarningHoverRgb { get; init; }

    /// <summary>Danger button background RGB.</summary>
    public required string ButtonDangerBackgroundRgb { get; init; }

    /// <summary>Danger filled button background RGB.</summary>
    public required string ButtonDangerFilledBackgroundRgb { get; init; }

    /// <summary>Danger button text RGB.</summary>
    public required string ButtonDangerTextRgb { get; init; }

    /// <summary>Danger button hover RGB.</summary>
    public required string ButtonDangerHoverRgb { get; init; }

    /// <summary>Disabled button background RGB.</summary>
    public required string ButtonDisabledBackgroundRgb { get; init; }

    /// <summary>Disabled button text RGB.</summary>
    public required string ButtonDisabledTextRgb { get; init; }

    // PROGRESS BAR

    /// <summary>Neutral progress color.</summary>
    public required string ProgressNeutral { get; init; }

    /// <summary>Primary progress color.</summary>
    public required string ProgressPrimary { get; init; }

    /// <summary>Success progress color.</summary>
    public required string ProgressSuccess { get; init; }

    /// <summary>Warning progress color.</summary>
    public required string ProgressWarning { get; init; }

    /// <summary>Danger progress color.</summary>
    public required string ProgressDanger { get; init; }

    /// <summary>High-contrast progress tone.</summary>
    public required string ProgressContrast { get; init; }

    /// <summary>Light progress tone.</summary>
    public required string ProgressLight { get; init; }

    // INPUTS

    /// <summary>Input field background.</summary>
    public required string InputBackground { get; init; }

    /// <summary>Input text RGB.</summary>
    public required string InputTextRgb { get; init; }

    /// <summary>Border color of input elements.</summary>
    public required string InputBorder { get; init; }

    /// <summary>Text color of input labels.</summary>
    public required string InputLabelText { get; init; }

    /// <summary>Text color of input helper text.</summary>
    public required string InputHelperText { get; init; }

    /// <summary>Background color of disabled inputs.</summary>
    public required string InputDisabledBackgroundRgb { get; init; }

    /// <summary>Text color of disabled inputs.</summary>
    public required string InputDisabledTextRgb { get; init; }

    /// <summary>Border color of disabled inputs.</summary>
    public required string InputDisabledBorder { get; init; }

    /// <summary>Text color of focused inputs.</summary>
    public required string InputFocusedText { get; init; }

    /// <summary>Used in inputs, BottomAppBar, Dividers, etc.</summary>
    public required string LineRgb { get; init; }

    /// <summary>Starting skeleton shimmer color.</summary>
    public required string SkeletonStart { get; init; }

    /// <summary>Ending skeleton shimmer color.</summary>
    public required string SkeletonEnd { get; init; }

    // DATATABLE

    /// <summary>Datatable background.</summary>
    public required string DatatableBackground { get; init; }

    /// <summary>Datatable header background.</summary>
    public required string DatatableHeaderBackground { get; init; }

    /// <summary>Datatable inner border RGB.</summary>
    public required string DatatableInnerBorderRgb { get; init; }

    /// <summary>TAG success background.</summary>
    public required string TagSuccessBackground { get; init; }

    /// <summary>TAG success text.</summary>
    public required string TagSuccessText { get; init; }

    /// <summary>TAG danger background.</summary>
    public required string TagDangerBackground { get; init; }

    /// <summary>TAG danger text.</summary>
    public required string TagDangerText { get; init; }

    /// <summary>TAG warning background.</summary>
    public required string TagWarningBackground { get; init; }

    /// <summary>TAG warning text.</summary>
    public required string TagWarningText { get; init; }

    /// <summary>TAG info background.</summary>
    public required string TagInfoBackground { get; init; }

    /// <summary>TAG info text.</summary>
    public required string TagInfoText { get; init; }

    /// <summary>TAG default background.</summary>
    public required string TagDefaultBackground { get; init; }

    /// <summary>TAG default text.</summary>
    public required string TagDefaultText { get; init; }

    /// <summary>Datatable selected row background RGB.</summary>
    public required string RowSelectedBackgroundRgb { get; init; }

    /// <summary>Datatable selected row text RGB.</summary>
    public required string RowSelectedTextRgb { get; init; }

    /// <summary>Datatable row highlighted background.</summary>
    public required string RowHighlightedBackground { get; init; }

    /// <summary>Datatable row highlighted text.</summary>
    public required string RowHighlightedText { get; init; }

    /// <summary>Datatable row even background.</summary>
    public required string RowEvenBackground { get; init; }

    /// <summary>Datatable row group background.</summary>
    public required string RowGroupBackground { get; init; }

    // ALERT

    /// <summary>Alert normal background.</summary>
    public required string AlertNormalBackground { get; init; }

    /// <summary>Alert normal icon.</summary>
    public required string AlertNormalIcon { get; init; }

    /// <summary>Alert success background.</summary>
    public required string AlertSuccessBackground { get; init; }

    /// <summary>Alert success icon.</summary>
    public required string AlertSuccessIcon { get; init; }

    /// <summary>Alert warning background.</summary>
    public required string AlertWarningBackground { get; init; }

    /// <summary>Alert warning icon.</summary>
    public required string AlertWarningIcon { get; init; }

    /// <summary>Alert danger background.</summary>
    public required string AlertDangerBackground { get; init; }

    /// <summary>Alert danger icon.</summary>
    public required string AlertDangerIcon { get; init; }

    /// <summary>Alert info background.</summary>
    public required string AlertInfoBackground { get; init; }

    /// <summary>Alert info icon.</summary>
    public required string AlertInfoIcon { get; init; }

    /// <summary>And group/condition background color for the query builder.</summary>
    public required string AndConditionBackground { get; init; }

    /// <summary>Or group/condition background color for the query builder.</summary>
    public required string OrConditionBackground { get; init; }

    /// <summary>
    /// Default light theme palette.
    /// </summary>
    internal static readonly RenbetiaColorPalette LIGHT = new()
    {
        Black = "#000000",
        White = "#ffffff",

        BodyBackground = "#fdfdfd",
        BodyTextRgb = "0, 0, 0",

        SurfaceBackground = "#ffffff",

        PrimaryLight = "#6798ff",
        PrimaryRgb = "60, 123, 255",
        PrimaryDark = "#1460ff",

        TextOverPrimary = "#fafafa",

        ErrorLight = "#ed7b7b",
        ErrorRgb = "240, 103, 103",
        ErrorDark = "#d83b3b",

        TextOverError = "#fafafa",

        GrayDark7 = "#111111",
        GrayDark6 = "#222222",
        GrayDark5 = "#333333",
        GrayDark4 = "#444444",
        GrayDark3 = "#555555",
        GrayDark2 = "#666666",
        GrayDark1 = "#777777",

        Gray = "#757575",

        GrayLight1 = "#888888",
        GrayLight2 = "#999999",
        GrayLight3 = "#aaaaaa",
        GrayLight4 = "#bbbbbb",
        GrayLight5 = "#cccccc",
        GrayLight6 = "#dddddd",
        GrayLight7 = "#eeeeee",

        SectionBackground = "#fafafa",
        SectionText = "#000000",
        
        SectionStartBorder = "#d8d8da",
        SectionEndBorder = "#c8c9cb",

        OverlayBackgroundRgb = "33, 33, 33",
        OverlayLoadingBackgroundRgb = "230, 230, 230",

        SidenavMenuText = "#fafafa",

        SidenavMenuStartBackground = "#191f2a",
        SidenavMenuEndBackground = "#191f2a",
        SidenavMenuFooterBackground = "#141921",

        BottomAppBarBackgroundRgb = "20, 23, 32",
        BottomAppBarButtonDisabledBackgroundRgb = "79, 79, 79",
        BottomAppBarButtonDisabledTextRgb = "128, 128, 128",

        DialogBackground = "#ffffff",
        DialogFooterBackground = "#f7f7f7",

        ButtonNeutralBackgroundRgb = "161, 161, 161",
        ButtonNeutralFilledBackgroundRgb = "138, 138, 138",
        ButtonNeutralTextRgb = "250, 250, 250",
        ButtonNeutralHoverRgb = "150, 150, 150",

        ButtonPrimaryBackgroundRgb = "60, 123, 255",
        ButtonPrimaryFilledBackgroundRgb = "55, 117, 251",
        ButtonPrimaryTextRgb = "250, 250, 250",
        ButtonPrimaryHoverRgb = "20, 96, 255",

        ButtonSuccessBackgroundRgb = "40, 199, 111",
        ButtonSuccessFilledBackgroundRgb = "40, 199, 111",
        ButtonSuccessTextRgb = "250, 250, 250",
        ButtonSuccessHoverRgb = "55, 215, 127",

        ButtonWarningBackgroundRgb = "226, 132, 54",
        ButtonWarningFilledBackgroundRgb = "226, 132, 54",
        ButtonWarningTextRgb = "250, 250, 250",
        ButtonWarningHoverRgb = "245, 142, 46",

        ButtonDangerBackgroundRgb = "240, 103, 103",
        ButtonDangerFilledBackgroundRgb = "231, 80, 80",
        ButtonDangerTextRgb = "250, 250, 250",
        ButtonDangerHoverRgb = "216, 59, 59",

        ButtonDisabledBackgroundRgb = "240, 240, 240",
        ButtonDisabledTextRgb = "193, 193, 193",

        ProgressNeutral = "#B4B4B4",
        ProgressPrimary = "#3C7BFF",
        ProgressSuccess = "#28C76F",
        ProgressWarning = "#FF9F43",
        ProgressDanger = "#F06767",
        ProgressContrast = "rgb(161, 161, 161)",
        ProgressLight = "rgb(181, 181, 181)",

        InputTextRgb = " 0, 0, 0",
        InputBackground = "#ffffff",
        InputBorder = "rgb(161 161 161)",
        InputFocusedText = "#000000",
        InputLabelText = "#1b1b1b",
        InputHelperText = "#555555",
        InputDisabledBackgroundRgb = "210, 210, 210",
        InputDisabledTextRgb = "0, 0, 0",
        InputDisabledBorder = "rgb(161, 161, 161)",

        LineRgb = "199, 199, 199",
        SkeletonStart = "#f3f3f3",
        SkeletonEnd = "#eaeaea",

        DatatableBackground = "#ffffff",
        DatatableHeaderBackground = "rgb(237, 237, 237)",
        DatatableInnerBorderRgb = "199, 199, 199",

        TagInfoBackground = "#e9f8ff",
        TagInfoText = "#1e3a8a",

        TagSuccessBackground = "#e5f8ed",
        TagSuccessText = "#166534",

        TagWarningBackground = "#fff3e8",
        TagWarningText = "#854d0e",

        TagDangerBackground = "#fceaea",
        TagDangerText = "#991b1b",

        TagDefaultBackground = "#00000016",
        TagDefaultText = "#374151",

        RowSelectedBackgroundRgb = "222, 236, 249",
        RowSelectedTextRgb = "0, 0, 0",
        RowHighlightedBackground = "rgba(237, 237, 237, 1)",
        RowHighlightedText = "rgba(0, 0, 0, .9)",
        RowEvenBackground = "rgba(248, 248, 248, .9)",
        RowGroupBackground = "rgba(240, 240, 240, .9)",

        ToastBackground = "rgb(255, 255, 255)",
        ToastText = "rgb(35, 35, 35)",
        ToastSuccess = "rgb(127, 184, 0)",
        ToastWarning = "rgb(177, 133, 37)",
        ToastDanger = "rgb(233, 45, 61)",
        ToastInfo = "rgb(0, 120, 212)",


        AlertNormalBackground = "rgb(237, 238, 239)",
        AlertNormalIcon = "rgb(91, 91, 91)",

        AlertSuccessBackground = "rgb(229, 248, 237)",
        AlertSuccessIcon = "rgb(40, 199, 111)",

        AlertWarningBackground = "rgb(255, 243, 232)",
        AlertWarningIcon = "rgb(246, 145, 49)",

        AlertDangerBackground = "rgb(252, 234, 234)",
        AlertDangerIcon = "rgb(185, 28, 28)",

        AlertInfoBackground = "rgb(233, 248, 255)",
        AlertInfoIcon = "rgb(29, 78, 216)",

        AndConditionBackground = "#C9D9FC",
        OrConditionBackground = "#FED9A8"
    };

    /// <summary>
    /// Default dark theme palette.
    /// </summary>
    internal static readonly RenbetiaColorPalette DARK = new()
    {
        BodyBackground = "rgba(43, 44, 45)",
        BodyTextRgb = "255, 255, 255",

        SurfaceBackground = "#1d1d1d",

        Black = "#ffffff",
        White = "#000000",

        PrimaryLight = "#8bb0ff",
        PrimaryRgb = "77, 110, 179",
        PrimaryDark = "#2d4c8d",

        TextOverPrimary = "#fafafa",

        ErrorLight = "#c76f6f",
        ErrorRgb = "231, 99, 99",
        ErrorDark = "#9f3838",

        TextOverError = "#fafafa",

        GrayDark7 = "#eeeeee",
        GrayDark6 = "#dddddd",
        GrayDark5 = "#cccccc",
        GrayDark4 = "#bbbbbb",
        GrayDark3 = "#aaaaaa",
        GrayDark2 = "#999999",
        GrayDark1 = "#888888",

        Gray = "#757575",

        GrayLight1 = "#777777",
        GrayLight2 = "#666666",
        GrayLight3 = "#555555",
        GrayLight4 = "#444444",
        GrayLight5 = "#333333",
        GrayLight6 = "#222222",
        GrayLight7 = "#111111",

        SectionBackground = "rgba(54, 54, 54, 1)",
        SectionText = "rgba(210, 210, 210, 1)",
        SectionStartBorder = "#4a4b4e",
        SectionEndBorder = "#3b3c3f",

        OverlayBackgroundRgb = "180, 180, 180",
        OverlayLoadingBackgroundRgb = "33, 33, 33",

        SidenavMenuText = "#fafafa",
        SidenavMenuStartBackground = "#1a2730",
        SidenavMenuEndBackground = "#141720",
        SidenavMenuFooterBackground = "#1e222a",

        BottomAppBarBackgroundRgb = "20, 23, 32",
        BottomAppBarButtonDisabledBackgroundRgb = "79, 79, 79",
        BottomAppBarButtonDisabledTextRgb = "128, 128, 128",

        DialogBackground = "rgba(50, 49, 48, 1);",
        DialogFooterBackground = "rgba(60, 59, 58, 1);",

        ButtonNeutralBackgroundRgb = "181, 181, 181",
        ButtonNeutralFilledBackgroundRgb = "83, 83, 83",
        ButtonNeutralTextRgb = "250, 250, 250",
        ButtonNeutralHoverRgb = "113, 113, 113",

        ButtonPrimaryBackgroundRgb = "115, 158, 232",
        ButtonPrimaryFilledBackgroundRgb = "64, 98, 177",
        ButtonPrimaryTextRgb = "250, 250, 250",
        ButtonPrimaryHoverRgb = "98, 140, 227",

        ButtonSuccessBackgroundRgb = "63, 191, 108",
        ButtonSuccessFilledBackgroundRgb = "46, 138, 78",
        ButtonSuccessTextRgb = "250, 250, 250",
        ButtonSuccessHoverRgb = "79, 196, 120",

        ButtonWarningBackgroundRgb = "233, 131, 32",
        ButtonWarningFilledBackgroundRgb = "163, 95, 24",
        ButtonWarningTextRgb = "250, 250, 250",
        ButtonWarningHoverRgb = "209, 136, 59",

        ButtonDangerBackgroundRgb = "209, 74, 74",
        ButtonDangerFilledBackgroundRgb = "161, 69, 69",
        ButtonDangerTextRgb = "250, 250, 250",
        ButtonDangerHoverRgb = "239, 97, 97",

        ButtonDisabledBackgroundRgb = "79, 79, 79",
        ButtonDisabledTextRgb = "128, 128, 128",

        ProgressNeutral = "#646464",
        ProgressPrimary = "#4d6eb3",
        ProgressSuccess = "#3fbf6c",
        ProgressWarning = "#f0974d",
        ProgressDanger = "#bf4848",
        ProgressContrast = "#fafafa",
        ProgressLight = "rgb(181, 181, 181)",

        InputTextRgb = "227, 227, 227",
        InputBackground = "rgba(37, 37, 37, .9)",
        InputBorder = "rgb(128, 128, 128)",
        InputFocusedText = "rgba(227, 227, 227, 1)",
        InputLabelText = "#fefefe",
        InputHelperText = "rgb(179, 179, 179)",
        InputDisabledBackgroundRgb = "19, 19, 19",
        InputDisabledTextRgb = "197, 197, 197",
        InputDisabledBorder = "rgba(79, 79, 79, 1)",

        LineRgb = "66, 66, 66",
        SkeletonStart = "#383838",
        SkeletonEnd = "#404040",

        DatatableBackground = "rgb(50, 50, 50)",
        DatatableHeaderBackground = "rgb(45, 45, 45)",
        DatatableInnerBorderRgb = "89, 89, 89",

        TagSuccessBackground = "rgb(36, 71, 46)",
        TagSuccessText = "rgb(75, 195, 117)",

        TagDangerBackground = "rgb(71, 51, 51)",
        TagDangerText = "rgb(224, 72, 77)",

        TagWarningBackground = "rgb(78, 58, 24)",
        TagWarningText = "rgb(240, 151, 77)",

        TagInfoBackground = "rgb(45, 67, 89)",
        TagInfoText = "rgb(76, 202, 224)",

        TagDefaultBackground = "#333333",
        TagDefaultText = "#d3d3d3",

        RowSelectedBackgroundRgb = "47, 59, 86",
        RowSelectedTextRgb = "250, 250, 250",
        RowHighlightedBackground = "#3a4f7e",
        RowHighlightedText = "#fafafa",
        RowEvenBackground = "#2d2d2d",
        RowGroupBackground = "#383838",

        ToastBackground = "rgb(43, 43, 43)",
        ToastText = "rgb(227, 227, 227)",
        ToastSuccess = "rgb(127, 184, 0)",
        ToastWarning = "rgb(177, 133, 37)",
        ToastDanger = "rgb(203, 15, 31)",
        ToastInfo = "rgb(97, 168, 255)",

        AlertNormalBackground = "rgb(79, 80, 83)",
        AlertNormalIcon = "rgb(250, 250, 250)",

        AlertSuccessBackground = "rgb(43, 74, 52)",
        AlertSuccessIcon = "rgb(63, 191, 108)",

        AlertWarningBackground = "rgb(107, 78, 27)",
        AlertWarningIcon = "rgb(240, 151, 77)",

        AlertDangerBackground = "rgb(99, 60, 60)",
        AlertDangerIcon = "rgb(255, 93, 97)",

        AlertInfoBackground = "rgb(46, 71, 97)",
        AlertInfoIcon = "rgb(76, 202, 224)",

        AndConditionBackground = "#4978E4",
        OrConditionBackground = "#D38322"
    };
}
