/*
 * Injects the application's theme into the page and places the dialog, sidenav, popover and
 * tooltip providers. When UseTheme is on, initialization picks the dark or light palette, builds a
 * style block of CSS custom properties from the shared current theme, and subscribes to
 * configuration changes so that a theme change rebuilds that block and re-renders. Rendering puts
 * the style block in the document head, then renders the four providers. After a render that
 * follows a palette change, a DOM interop adds or removes a dark-theme class on the body element.
 * ShouldRender lets a render through only when the component itself has raised a flag.
 */
using Telvevan.Components.Dialogs;
using Telvevan.Components.Interops;
using Telvevan.Components.Popovers;
using Telvevan.Components.Shared;
using Telvevan.Components.Sidenavs;
using Telvevan.Components.Tooltips;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Text;

namespace Telvevan.Components;

/// <summary>
/// Component without markup: its tree is built by hand in BuildRenderTree, and its re-renders are
/// gated by ShouldRender.
/// </summary>
public class ImportTelleVo : ComponentBase
{
    /// <summary>
    /// One-shot render permit, set by the constructor and by the theme-change handler and cleared
    /// by ShouldRender. Renders asked for by a parent, such as on parameter updates, are skipped
    /// unless it is set.
    /// </summary>
    private bool _shouldRender;
    /// <summary>
    /// Set by UpdateTheme whenever a new palette is applied, and consumed in OnAfterRender. The
    /// body class can only be changed through JS interop once the render has happened.
    /// </summary>
    private bool _isBodyThemeClassToRender;

    private readonly IClientApplicationConfiguration _applicationConfiguration;

    [Parameter]
    public bool UseTheme { get; set; }

    /// <summary>
    /// The full style block, from the opening style tag to the closing one, built from the current
    /// theme. It stays null when UseTheme is false, because UpdateTheme is then never called.
    /// </summary>
    internal string? CustomColorsStyle { get; private set; }

    public ImportTelleVo(IClientApplicationConfiguration applicationConfiguration)
    {
        // Theming is on unless the parent passes false. The parameter value set by the parent is
        // in place before OnInitialized reads it.
        UseTheme = true;

        _shouldRender = true;
        _applicationConfiguration = applicationConfiguration;
    }

    /// <summary>
    /// Nothing theme-related happens when UseTheme is false: no change subscription, no style block
    /// and no body class.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();

        if (!UseTheme)
        {
            return;
        }

        // Reacts only to changes whose flags include Theme; any other configuration change is
        // ignored here. A theme change raises the render permit so that the next render writes the
        // new style block into the head.
        _applicationConfiguration.OnChange += changeType =>
        {
            if (changeType.HasFlag(ClientApplicationConfigurationChangeType.Theme) == false)
            {
                return;
            }

            UpdateTheme();

            _shouldRender = true;
            StateHasChanged();
        };

        // Forced because RenbetiaTheme.CURRENT is shared. Its palette may already be the one
        // wanted, for example when set by an earlier instance, yet this component still needs its
        // own style string and body class.
        UpdateTheme(force: true);
    }

    /// <summary>
    /// Hands out the permit once: a true value lets one render through and is reset at once, so a
    /// later render request without a new flag is refused.
    /// </summary>
    protected override bool ShouldRender()
    {
        var shouldRender = _shouldRender;

        _shouldRender = false;

        return shouldRender;
    }

    /// <summary>
    /// Picks the palette from UseDarkTheme and installs it on the shared current theme, then
    /// rebuilds the CSS and marks the body class for update. Palettes are compared by reference, so
    /// a call that finds the same palette instance already installed does nothing unless forced.
    /// </summary>
    private void UpdateTheme(bool force = false)
    {
        var newPalette = _applicationConfiguration.UseDarkTheme
            ? RenbetiaColorPalette.DARK
            : RenbetiaColorPalette.LIGHT;

        if (ReferenceEquals(RenbetiaTheme.CURRENT.Palette, newPalette) && !force)
        {
            return;
        }

        RenbetiaTheme.CURRENT.Palette = newPalette;

        // Built after the palette is assigned, because BuildThemeStyle reads its values from
        // RenbetiaTheme.CURRENT and not from a parameter.
        CustomColorsStyle = BuildThemeStyle();

        _isBodyThemeClassToRender = true;
    }

    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);

        // Runs at most once per palette change: the flag is cleared first, then the body class is
        // set to match UseDarkTheme as read now, after the render.
        if (_isBodyThemeClassToRender)
        {
            _isBodyThemeClassToRender = false;

            if (_applicationConfiguration.UseDarkTheme)
            {
                HexeJsInterops.Dom.AddClassBySelector("body", ["use-dark-theme"]);
            }
            else
            {
                HexeJsInterops.Dom.RemoveClassBySelector("body", ["use-dark-theme"]);
            }
        }
    }

    /// <summary>
    /// Sequence numbers 0 to 9 are fixed constants so that the renderer can match nodes between
    /// renders. The head content is present only when UseTheme is true.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (UseTheme)
        {
            builder.OpenComponent<HeadContent>(0);
            builder.AddAttribute(1, nameof(HeadContent.ChildContent), (RenderFragment)(headBuilder =>
            {
                // Cast to MarkupString so the style tags go into the head as raw HTML and are not
                // escaped as text. The null-forgiving operator depends on UseTheme being true, in
                // which case OnInitialized has already forced UpdateTheme and built the string.
                headBuilder.AddContent(2, (MarkupString)CustomColorsStyle!);
            }));
            builder.CloseComponent();
        }

        // Each provider is rendered once with no parameters or child content, with a line break
        // between each pair.
        builder.OpenComponent<HexeDialogProvider>(3);
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\r\n");
        builder.OpenComponent<HexeSidenavProvider>(5);
        builder.CloseComponent();
        builder.AddMarkupContent(6, "\r\n");
        builder.OpenComponent<HexePopoverProvider>(7);
        builder.CloseComponent();
        builder.AddMarkupContent(8, "\r\n");
        builder.OpenComponent<HexeTooltipProvider>(9);
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps every variable in one rule that applies to :root and to the ::before and ::after
    /// pseudo-elements. For a variable named "a" with value "b" the output is the opening style
    /// tag, the line ":root, ::after, ::before{", the line "--a:b;", a closing brace and the
    /// closing style tag.
    /// </summary>
    private static string BuildThemeStyle()
    {
        var builder = new StringBuilder()
            .AppendLine("<style>")
            .Append(":root, ::after, ::before").AppendLine("{");

        // Theme-wide variables are written first and the palette colours after them, all inside
        // the same braces.
        AppendCurrentThemeVariables(builder);
        AppendCurrentThemePalette(builder);

        builder.AppendLine("}")
            .AppendLine("</style>");

        return builder.ToString();
    }

    /// <summary>
    /// Reads the font family and bottom app bar height from the shared current theme, not from the
    /// palette, so these two values do not change between dark and light.
    /// </summary>
    private static void AppendCurrentThemeVariables(StringBuilder builder)
    {
        var theme = RenbetiaTheme.CURRENT;

        builder
            .AppendCSSVariable("hexe-body-font-family", theme.Font.FontFamily)
            .AppendCSSVariable("hexe-bottom-app-bar-height", theme.BottomAppBarHeight);
    }

    /// <summary>
    /// Maps each palette property to one CSS custom property on the current palette. Values are
    /// inserted as they are, with no escaping or format conversion, so a property ending in Rgb
    /// yields whatever text that property holds. A few variables reuse general entries: the input
    /// placeholder colour takes GrayLight2 and the focused input border takes PrimaryRgb.
    /// </summary>
    private static void AppendCurrentThemePalette(StringBuilder builder)
    {
        var palette = RenbetiaTheme.CURRENT.Palette;

        builder
            .AppendCSSVariable("hexe-palette-body-text-color", palette.BodyTextRgb)
            .AppendCSSVariable("hexe-palette-body-bg-color", palette.BodyBackground)
            .AppendCSSVariable("hexe-palette-surface-bg-color", palette.SurfaceBackground)
            .AppendCSSVariable("hexe-palette-black-color", palette.Black)
            .AppendCSSVariable("hexe-palette-white-color", palette.White)
            .AppendCSSVariable("hexe-palette-section-text-color", palette.SectionText)
            .AppendCSSVariable("hexe-palette-section-bg-color", palette.SectionBackground)
            .AppendCSSVariable("hexe-palette-section-start-border-color", palette.SectionStartBorder)
            .AppendCSSVariable("hexe-palette-section-end-border-color", palette.SectionEndBorder)
            .AppendCSSVariable("hexe-palette-overlay-bg-color", palette.OverlayBackgroundRgb)
            .AppendCSSVariable("hexe-palette-overlay-loading-bg-color", palette.OverlayLoadingBackgroundRgb)
            .AppendCSSVariable("hexe-palette-line-color", palette.LineRgb)
            .AppendCSSVariable("hexe-palette-primary-light-color", palette.PrimaryLight)
            .AppendCSSVariable("hexe-palette-primary-color", palette.PrimaryRgb)
            .AppendCSSVariable("hexe-palette-primary-dark-color", palette.PrimaryDark)
            .AppendCSSVariable("hexe-palette-text-over-primary-color", palette.TextOverPrimary)
            .AppendCSSVariable("hexe-palette-error-light-color", palette.ErrorLight)
            .AppendCSSVariable("hexe-palette-error-color", palette.ErrorRgb)
            .AppendCSSVariable("hexe-palette-error-dark-color", palette.ErrorDark)
            .AppendCSSVariable("hexe-palette-text-over-error-color", palette.TextOverError)
            .AppendCSSVariable("hexe-palette-gray-dark-7-color", palette.GrayDark7)
            .AppendCSSVariable("hexe-palette-gray-dark-6-color", palette.GrayDark6)
            .AppendCSSVariable("hexe-palette-gray-dark-5-color", palette.GrayDark5)
            .AppendCSSVariable("hexe-palette-gray-dark-4-color", palette.GrayDark4)
            .AppendCSSVariable("hexe-palette-gray-dark-3-color", palette.GrayDark3)
            .AppendCSSVariable("hexe-palette-gray-dark-2-color", palette.GrayDark2)
            .AppendCSSVariable("hexe-palette-gray-dark-1-color", palette.GrayDark1)
            .AppendCSSVariable("hexe-palette-gray-color", palette.Gray)
            .AppendCSSVariable("hexe-palette-gray-light-1-color", palette.GrayLight1)
            .AppendCSSVariable("hexe-palette-gray-light-2-color", palette.GrayLight2)
            .AppendCSSVariable("hexe-palette-gray-light-3-color", palette.GrayLight3)
            .AppendCSSVariable("hexe-palette-gray-light-4-color", palette.GrayLight4)
            .AppendCSSVariable("hexe-palette-gray-light-5-color", palette.GrayLight5)
            .AppendCSSVariable("hexe-palette-gray-light-6-color", palette.GrayLight6)
            .AppendCSSVariable("hexe-palette-gray-light-7-color", palette.GrayLight7)
            .AppendCSSVariable("hexe-palette-sidenav-menu-text-color", palette.SidenavMenuText)
            .AppendCSSVariable("hexe-palette-sidenav-menu-start-bg-color", palette.SidenavMenuStartBackground)
            .AppendCSSVariable("hexe-palette-sidenav-menu-end-bg-color", palette.SidenavMenuEndBackground)
            .AppendCSSVariable("hexe-palette-sidenav-menu-footer-bg-color", palette.SidenavMenuFooterBackground)
            .AppendCSSVariable("hexe-palette-bottom-app-bar-bg-color", palette.BottomAppBarBackgroundRgb)
            .AppendCSSVariable("hexe-palette-bottom-app-bar-button-disabled-bg-color", palette.BottomAppBarButtonDisabledBackgroundRgb)
            .AppendCSSVariable("hexe-palette-bottom-app-bar-button-disabled-text-color", palette.BottomAppBarButtonDisabledTextRgb)
            .AppendCSSVariable("hexe-palette-dialog-bg-color", palette.DialogBackground)
            .AppendCSSVariable("hexe-palette-dialog-footer-bg-color", palette.DialogFooterBackground)
            .AppendCSSVariable("hexe-palette-button-neutral-bg-color", palette.ButtonNeutralBackgroundRgb)
            .AppendCSSVariable("hexe-palette-button-neutral-filled-bg-color", palette.ButtonNeutralFilledBackgroundRgb)
            .AppendCSSVariable("hexe-palette-button-neutral-text-color", palette.ButtonNeutralTextRgb)
            .AppendCSSVariable("hexe-palette-button-neutral-hover-color", palette.ButtonNeutralHoverRgb)
            .AppendCSSVariable("hexe-palette-button-primary-bg-color", palette.ButtonPrimaryBackgroundRgb)
            .AppendCSSVariable("hexe-palette-button-primary-filled-bg-color", palette.ButtonPrimaryFilledBackgroundRgb)
            .AppendCSSVariable("hexe-palette-button-primary-text-color", palette.ButtonPrimaryTextRgb)
            .AppendCSSVariable("hexe-palette-button-primary-hover-color", palette.ButtonPrimaryHoverRgb)
            .AppendCSSVariable("hexe-palette-button-success-bg-color", palette.ButtonSuccessBackgroundRgb)
            .AppendCSSVariable("hexe-palette-button-success-filled-bg-color", palette.ButtonSuccessFilledBackgroundRgb)
            .AppendCSSVariable("hexe-palette-button-success-text-color", palette.ButtonSuccessTextRgb)
            .AppendCSSVariable("hexe-palette-button-success-hover-color", palette.ButtonSuccessHoverRgb)
            .AppendCSSVariable("hexe-palette-button-warning-bg-color", palette.ButtonWarningBackgroundRgb)
            .AppendCSSVariable("hexe-palette-button-warning-filled-bg-color", palette.ButtonWarningFilledBackgroundRgb)
            .AppendCSSVariable("hexe-palette-button-warning-text-color", palette.ButtonWarningTextRgb)
            .AppendCSSVariable("hexe-palette-button-warning-hover-color", palette.ButtonWarningHoverRgb)
            .AppendCSSVariable("hexe-palette-button-danger-bg-color", palette.ButtonDangerBackgroundRgb)
            .AppendCSSVariable("hexe-palette-button-danger-filled-bg-color", palette.ButtonDangerFilledBackgroundRgb)
            .AppendCSSVariable("hexe-palette-button-danger-text-color", palette.ButtonDangerTextRgb)
            .AppendCSSVariable("hexe-palette-button-danger-hover-color", palette.ButtonDangerHoverRgb)
            .AppendCSSVariable("hexe-palette-button-disabled-bg-color", palette.ButtonDisabledBackgroundRgb)
            .AppendCSSVariable("hexe-palette-button-disabled-text-color", palette.ButtonDisabledTextRgb)
            .AppendCSSVariable("hexe-palette-progress-neutral-color", palette.ProgressNeutral)
            .AppendCSSVariable("hexe-palette-progress-primary-color", palette.ProgressPrimary)
            .AppendCSSVariable("hexe-palette-progress-success-color", palette.ProgressSuccess)
            .AppendCSSVariable("hexe-palette-progress-warning-color", palette.ProgressWarning)
            .AppendCSSVariable("hexe-palette-progress-danger-color", palette.ProgressDanger)
            .AppendCSSVariable("hexe-palette-progress-contrast-color", palette.ProgressContrast)
            .AppendCSSVariable("hexe-palette-progress-light-color", palette.ProgressLight)
            .AppendCSSVariable("hexe-palette-input-bg-color", palette.InputBackground)
            .AppendCSSVariable("hexe-palette-input-text-color", palette.InputTextRgb)
            .AppendCSSVariable("hexe-palette-input-border-color", palette.InputBorder)
            .AppendCSSVariable("hexe-palette-input-focused-text-color", palette.InputFocusedText)
            .AppendCSSVariable("hexe-palette-input-disabled-bg-color", palette.InputDisabledBackgroundRgb)
            .AppendCSSVariable("hexe-palette-input-disabled-text-color", palette.InputDisabledTextRgb)
            .AppendCSSVariable("hexe-palette-input-disabled-border-color", palette.InputDisabledBorder)
            .AppendCSSVariable("hexe-palette-input-label-color", palette.InputLabelText)
            .AppendCSSVariable("hexe-palette-input-helper-color", palette.InputHelperText)
            .AppendCSSVariable("hexe-palette-input-placeholder-color", palette.GrayLight2)
            .AppendCSSVariable("hexe-palette-input-focused-border-color", palette.PrimaryRgb)
            .AppendCSSVariable("hexe-palette-skeleton-start-color", palette.SkeletonStart)
            .AppendCSSVariable("hexe-palette-skeleton-end-color", palette.SkeletonEnd)
            .AppendCSSVariable("hexe-palette-datatable-bg-color", palette.DatatableBackground)
            .AppendCSSVariable("hexe-palette-datatable-header-bg-color", palette.DatatableHeaderBackground)
            .AppendCSSVariable("hexe-palette-datatable-inner-border-color", palette.DatatableInnerBorderRgb)
            .AppendCSSVariable("hexe-palette-tag-default-bg-color", palette.TagDefaultBackground)
            .AppendCSSVariable("hexe-palette-tag-default-text-color", palette.TagDefaultText)
            .AppendCSSVariable("hexe-palette-tag-info-bg-color", palette.TagInfoBackground)
            .AppendCSSVariable("hexe-palette-tag-info-text-color", palette.TagInfoText)
            .AppendCSSVariable("hexe-palette-tag-success-bg-color", palette.TagSuccessBackground)
            .AppendCSSVariable("hexe-palette-tag-success-text-color", palette.TagSuccessText)
            .AppendCSSVariable("hexe-palette-tag-warning-bg-color", palette.TagWarningBackground)
            .AppendCSSVariable("hexe-palette-tag-warning-text-color", palette.TagWarningText)
            .AppendCSSVariable("hexe-palette-tag-danger-bg-color", palette.TagDangerBackground)
            .AppendCSSVariable("hexe-palette-tag-danger-text-color", palette.TagDangerText)
            .AppendCSSVariable("hexe-palette-row-selected-bg-color", palette.RowSelectedBackgroundRgb)
            .AppendCSSVariable("hexe-palette-row-selected-text-color", palette.RowSelectedTextRgb)
            .AppendCSSVariable("hexe-palette-row-highlighted-bg-color", palette.RowHighlightedBackground)
            .AppendCSSVariable("hexe-palette-row-highlighted-text-color", palette.RowHighlightedText)
            .AppendCSSVariable("hexe-palette-row-even-bg-color", palette.RowEvenBackground)
            .AppendCSSVariable("hexe-palette-row-group-bg-color", palette.RowGroupBackground)
            .AppendCSSVariable("hexe-palette-toast-bg-color", palette.ToastBackground)
            .AppendCSSVariable("hexe-palette-toast-text-color", palette.ToastText)
            .AppendCSSVariable("hexe-palette-toast-success-color", palette.ToastSuccess)
            .AppendCSSVariable("hexe-palette-toast-danger-color", palette.ToastDanger)
            .AppendCSSVariable("hexe-palette-toast-warning-color", palette.ToastWarning)
            .AppendCSSVariable("hexe-palette-toast-info-color", palette.ToastInfo)
            .AppendCSSVariable("hexe-palette-alert-neutral-bg-color", palette.AlertNormalBackground)
            .AppendCSSVariable("hexe-palette-alert-neutral-icon-color", palette.AlertNormalIcon)
            .AppendCSSVariable("hexe-palette-alert-success-bg-color", palette.AlertSuccessBackground)
            .AppendCSSVariable("hexe-palette-alert-success-icon-color", palette.AlertSuccessIcon)
            .AppendCSSVariable("hexe-palette-alert-warning-bg-color", palette.AlertWarningBackground)
            .AppendCSSVariable("hexe-palette-alert-warning-icon-color", palette.AlertWarningIcon)
            .AppendCSSVariable("hexe-palette-alert-danger-bg-color", palette.AlertDangerBackground)
            .AppendCSSVariable("hexe-palette-alert-danger-icon-color", palette.AlertDangerIcon)
            .AppendCSSVariable("hexe-palette-alert-info-bg-color", palette.AlertInfoBackground)
            .AppendCSSVariable("hexe-palette-alert-info-icon-color", palette.AlertInfoIcon);
    }
}

/// <summary>
/// The file modifier limits this extension class to this source file.
/// </summary>
file static class CssStringBuilderExtensions
{
    /// <summary>
    /// Writes one declaration line, for example name "x" and value "y" give "--x:y;" followed by a
    /// line break, and returns the same builder so calls can be chained.
    /// </summary>
    public static StringBuilder AppendCSSVariable(this StringBuilder builder, string name, string value)
    {
        return builder
            .Append("--")
            .Append(name)
            .Append(':')
            .Append(value)
            .AppendLine(";");
    }
}
