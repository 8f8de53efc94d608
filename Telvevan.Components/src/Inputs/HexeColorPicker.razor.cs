/*
 * Implements the logic behind a Blazor color picker. The current color is held as hue, saturation
 * and brightness doubles plus an alpha percentage, and UpdateStyles derives every displayed string
 * and CSS variable from that state. ReadFromValue loads the Value parameter into the state. Each
 * user input (area drag, arrow keys, sliders, RGB and HSL fields, text field, swatches) edits the
 * state and then calls NotifyValueChangedAsync. That method composes a hex string and raises
 * ValueChanged only when forced or Immediate is set. The _value field remembers the last accepted
 * or sent hex, so duplicates are not re-raised and the parent's echo is not parsed again.
 */
using System.Runtime.CompilerServices;
using Telvevan.Common.Helpers;
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Interops;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Inputs;

/// <summary>
/// Renders an color-pickers input field.
/// </summary>
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeColorPicker
{
    /// <summary>
    /// Seeds the state when Value is missing or cannot be parsed, and on reset. In those cases
    /// _value stays null, so this color is shown but never reported as a selection.
    /// </summary>
    private const string DEFAULT_HEX_COLOR = "#ff0000";
    /// <summary>
    /// Arrow-key steps, in percentage points of saturation or brightness. Holding Shift selects the
    /// larger step.
    /// </summary>
    private const double KEYBOARD_STEP = 1.0;
    private const double KEYBOARD_LARGE_STEP = 10.0;
    /// <summary>
    /// Pointer offsets are divided by this to get percentages. For example, an OffsetX of 50 gives
    /// a saturation of 25, and offsets beyond 200 clamp to 100.
    /// </summary>
    private const double AREA_SIZE = 200.0;

    /// <summary>
    /// Hue is in degrees (0–360). Saturation and brightness are percentages (0–100), as MoveTo and
    /// the HsvToHex(_hue, 100, 100) call in UpdateStyles expect.
    /// </summary>
    private double _hue;
    private double _saturation;
    private double _brightness;

    /// <summary>
    /// Normalized hex last taken from Value or sent through ValueChanged, or null when there is no
    /// selection. It is compared ordinally to detect real changes in both directions.
    /// </summary>
    private string _value;
    /// <summary>
    /// True only between pointer down and pointer up on the area. Pointer moves are ignored while
    /// it is false.
    /// </summary>
    private bool _isDragging;
    /// <summary>
    /// True after OnAreaKeyDownAsync handled one of the four movement keys, and false for any other
    /// key.
    /// </summary>
    private bool _preventDefault;

    /// <summary>
    /// Chooses how the text field shows the color. OnFormatToggleClick cycles it.
    /// </summary>
    private HexeColorFormat _format;

    private readonly string _elementId;
    /// <summary>
    /// Derived from the unique element id, so the pointer-capture calls address this instance's
    /// area element.
    /// </summary>
    private readonly string _areaElementId;
    private readonly IClientApplicationConfiguration _applicationConfiguration;
    private readonly IStringLocalizer<Translations> _stringLocalizer;

    /// <summary>
    /// CSS custom-property strings rebuilt by UpdateStyles after every state change.
    /// </summary>
    private string _areaStyle = string.Empty;
    private string _areaThumbStyle = string.Empty;

    private string _hueInputValue = "0";

    /// <summary>
    /// Alpha as a percentage (0–100). ApplyHexToState keeps it at 100 when AllowAlpha is false, so
    /// the composed color stays opaque.
    /// </summary>
    private double _alpha = 100.0;
    private string _alphaInputValue = "100";
    private string _alphaStyle = string.Empty;

    private string _previewStyle = string.Empty;

    private string _textInputValue = string.Empty;

    /// <summary>
    /// Channel field values (0–255), taken from the opaque color without alpha.
    /// </summary>
    private string _redInputValue = "0";
    private string _greenInputValue = "0";
    private string _blueInputValue = "0";

    /// <summary>
    /// HSL field values in percent, also taken from the opaque color.
    /// </summary>
    private string _hslSaturationInputValue = "0";
    private string _hslLuminanceInputValue = "0";

    /// <summary>
    /// Gets or sets the currently selected color.
    /// </summary>
    [Parameter]
    public string? Value { get; set; }

    /// <summary>
    /// Gets or sets an event handler/delegate that will be called when the <see cref="Value"/> has been changed.
    /// </summary>
    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }

    /// <summary>
    /// Gets or sets whether the color changes while the user drags or typess.
    /// </summary>
    /// <remarks>
    /// When <see langword="false"/> the color updates after the user stops dragging/typing.
    /// </remarks>
    [Parameter]
    public bool Immediate { get; set; }

    /// <summary>
    /// Gets or sets whether the picker is disabled.
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// Gets or sets whether the transparency (alpha) slider and channel are available.
    /// </summary>
    [Parameter]
    public bool AllowAlpha { get; set; }

    /// <summary>
    /// Gets or sets a collection of preset colors rendered as a swatches strip.
    /// </summary>
    [Parameter]
    public IReadOnlyList<string>? Swatches { get; set; }

    /// <summary>
    /// Gets or sets whether the format toggle button (HEX/RGB/HSL) is displayed in panel footer.
    /// </summary>
    [Parameter]
    public bool ShowFormatToggle { get; set; } = true;

    /// <summary>
    /// Gets or sets whether the reset button is displayed in panel footer.
    /// </summary>
    [Parameter]
    public bool AllowClear { get; set; } = true;

    /// <summary>
    /// Gets or sets the CSS class(es) for the root element.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Gets or sets the CSS style(s) for the root element.
    /// </summary>
    [Parameter]
    public string? Style { get; set; }

    public HexeColorPicker(IClientApplicationConfiguration applicationConfiguration,
        IStringLocalizer<Translations> stringLocalizer)
    {
        _applicationConfiguration = applicationConfiguration;
        _stringLocalizer = stringLocalizer;
        _elementId = ComponentHelper.CreateUniqueId("clrpck");
        _areaElementId = $"{_elementId}-area";
    }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        var valueChanged = false;
        // The comparison is against _value, not the previous parameter. When the parent echoes
        // back exactly what was sent, the finer HSV state is not rebuilt from the rounded hex.
        if (parametersChanged.Contains(nameof(Value)) && !string.Equals(Value, _value, StringComparison.Ordinal))
        {
            valueChanged = true;
        }
        // The first parameter pass always reads Value, even when the parent did not supply it, so
        // the state is seeded before the first render.
        if (!IsInitialized || valueChanged)
        {
            ReadFromValue();
        }
    }

    private void ReadFromValue()
    {
        // A null or unparsable Value displays the default color but leaves _value null. A later
        // valid Value therefore counts as a change.
        var normalized = HexeColorPickerHelper.TryParse(Value, true, out var hex) ? hex : null;
        ApplyHexToState(normalized ?? DEFAULT_HEX_COLOR);
        _value = normalized;
        UpdateStyles();
    }

    private void ApplyHexToState(string hexColor)
    {
        (_hue, _saturation, _brightness) = ColorHelper.HexToHsv(hexColor);
        var (_, _, _, alpha) = ColorHelper.HexToRgba(hexColor);
        // HexToRgba's alpha is scaled from 0–1 to percent; for example, 0.5 becomes 50.
        _alpha = AllowAlpha ? alpha * 100.0 : 100.0;
    }

    private void UpdateStyles()
    {
        // This is the opaque current color, not a pure hue. pureHue, at full saturation and
        // brightness, tints the area background instead.
        var areaHue = ColorHelper.HsvToHex(_hue, _saturation, _brightness);
        var pureHue = ColorHelper.HsvToHex(_hue, 100.0, 100.0);
        var composedHex = ComposeHexColor();

        // The invariant culture keeps '.' as the decimal separator in CSS values whatever the UI
        // culture.
        _areaStyle = string.Create(System.Globalization.CultureInfo.InvariantCulture, $"--hexe-color-picker-hue:{pureHue};");
        // Brightness grows upward, so top is inverted. For example, saturation 30 and brightness
        // 75 place the thumb at left 30% and top 25%.
        _areaThumbStyle = string.Create(System.Globalization.CultureInfo.InvariantCulture, $"left:{_saturation}%;top:{100.0 - _brightness}%;");
        _hueInputValue = Math.Round(_hue).ToString(System.Globalization.CultureInfo.InvariantCulture);
        _alphaInputValue = Math.Round(_alpha).ToString(System.Globalization.CultureInfo.InvariantCulture);
        _alphaStyle = string.Create(System.Globalization.CultureInfo.InvariantCulture, $"--hexe-color-picker-opaque:{areaHue};");
        _previewStyle = string.Create(System.Globalization.CultureInfo.InvariantCulture, $"--hexe-color-picker-preview:{composedHex};");
        _textInputValue = HexeColorPickerHelper.Format(composedHex, _format);

        // Channels come back in 0–1 and are scaled to 0–255. For example, 0.5 gives 127.5, which
        // Math.Round's default to-even rounding makes 128.
        var (r, g, b, _) = ColorHelper.HexToRgba(areaHue);
        _redInputValue = Math.Round(r * 255.0).ToString(System.Globalization.CultureInfo.InvariantCulture);
        _greenInputValue = Math.Round(g * 255.0).ToString(System.Globalization.CultureInfo.InvariantCulture);
        _blueInputValue = Math.Round(b * 255.0).ToString(System.Globalization.CultureInfo.InvariantCulture);

        var (_, hslSat, hslLum) = ColorHelper.HexToHsl(areaHue);
        _hslSaturationInputValue = Math.Round(hslSat).ToString(System.Globalization.CultureInfo.InvariantCulture);
        _hslLuminanceInputValue = Math.Round(hslLum).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Every edit funnels through here. Styles are always refreshed, but the parent is told only on
    /// a forced commit or when Immediate is set.
    /// </summary>
    private async Task NotifyValueChangedAsync(bool force)
    {
        UpdateStyles();

        // A non-forced, non-immediate edit (a drag or a slider input event) only re-renders the
        // preview.
        if (!Immediate && !force)
        {
            StateHasChanged();
            return;
        }

        var newValue = ComposeHexColor();
        // Skips raising the event when the composed hex equals the last sent value. This happens,
        // for example, when the pointer is released where the last immediate move already
        // reported.
        if (string.Equals(newValue, _value, StringComparison.Ordinal))
        {
            return;
        }

        // _value is updated before invoking, so the parent's echo of Value matches it in
        // OnParametersChanged and is not parsed again.
        _value = newValue;
        await ValueChanged.InvokeAsync(newValue);
    }

    private string ComposeHexColor()
    {
        // The HSV state is converted to opaque hex first. Alpha is appended only when AllowAlpha
        // is set.
        var opaqueHex = ColorHelper.HsvToHex(_hue, _saturation, _brightness);
        if (!AllowAlpha)
        {
            return opaqueHex;
        }
        return ApplyAlpha(opaqueHex, _alpha);
    }

    private static string ApplyAlpha(string opaqueHexColor, double alpha)
    {
        var (r, g, b, _) = ColorHelper.HexToRgba(opaqueHexColor);
        // The alpha percent is clamped and turned into a 0–1 fraction; for example, 40 becomes
        // 0.4.
        return ColorHelper.RgbaToHex(r, g, b, Math.Clamp(alpha, 0.0, 100.0) / 100.0);
    }

    private async Task SetAlphaAsync(string? value, bool force)
    {
        // Text that is not an invariant-culture number is ignored, leaving the state and the value
        // unchanged.
        if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var parsed))
        {
            return;
        }
        _alpha = Math.Clamp(parsed, 0.0, 100.0);
        await NotifyValueChangedAsync(force);
    }

    private async Task SetHueAsync(string? value, bool force)
    {
        if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var parsed))
        {
            return;
        }
        _hue = Math.Clamp(parsed, 0.0, 360.0);
        await NotifyValueChangedAsync(force);
    }

    private Task OnHueInputAsync(ChangeEventArgs eventArgs)
    {
        return SetHueAsync(eventArgs.Value?.ToString(), force: false);
    }

    private Task OnHueChangeAsync(ChangeEventArgs eventArgs)
    {
        return SetHueAsync(eventArgs.Value?.ToString(), force: true);
    }

    private Task OnAlphaInputAsync(ChangeEventArgs eventArgs)
    {
        return SetAlphaAsync(eventArgs.Value?.ToString(), false);
    }

    private Task OnAlphaChangeAsync(ChangeEventArgs eventArgs)
    {
        return SetAlphaAsync(eventArgs.Value?.ToString(), true);
    }

    private void ApplyRgbComponent(int channelIndex, double channelValue)
    {
        // Rebuilds the current color as RGB, replaces one channel (0 red, 1 green, 2 blue) and
        // converts the result back to HSV.
        var (r, g, b, _) = ColorHelper.HexToRgba(ColorHelper.HsvToHex(_hue, _saturation, _brightness));
        var channels = new[] { r, g, b };
        // Field values are 0–255 and are clamped before scaling; for example, 300 becomes 255 and
        // then 1.0.
        channels[channelIndex] = Math.Clamp(channelValue, 0.0, 255.0) / 255.0;
        var (newHue, newSat, newBri) = ColorHelper.HexToHsv(ColorHelper.RgbaToHex(channels[0], channels[1], channels[2], 1));
        _saturation = newSat;
        _brightness = newBri;
        // A gray result (saturation 0) has no meaningful hue, so the old hue is kept. Making all
        // channels equal then does not move the hue slider.
        if (newSat > 0.0)
        {
            _hue = newHue;
        }
    }

    private async Task SetRedAsync(string? value, bool force)
    {
        if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var parsed))
        {
            return;
        }
        ApplyRgbComponent(0, parsed);
        await NotifyValueChangedAsync(force);
    }

    private async Task SetGreenAsync(string? value, bool force)
    {
        if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var parsed))
        {
            return;
        }
        ApplyRgbComponent(1, parsed);
        await NotifyValueChangedAsync(force);
    }

    private async Task SetBlueAsync(string? value, bool force)
    {
        if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var parsed))
        {
            return;
        }
        ApplyRgbComponent(2, parsed);
        await NotifyValueChangedAsync(force);
    }

    private Task OnRedInputAsync(ChangeEventArgs eventArgs)
    {
        return SetRedAsync(eventArgs.Value?.ToString(), force: false);
    }

    private Task OnRedChangeAsync(ChangeEventArgs eventArgs)
    {
        return SetRedAsync(eventArgs.Value?.ToString(), force: true);
    }

    private Task OnGreenInputAsync(ChangeEventArgs eventArgs)
    {
        return SetGreenAsync(eventArgs.Value?.ToString(), force: false);
    }

    private Task OnGreenChangeAsync(ChangeEventArgs eventArgs)
    {
        return SetGreenAsync(eventArgs.Value?.ToString(), force: true);
    }

    private Task OnBlueInputAsync(ChangeEventArgs eventArgs)
    {
        return SetBlueAsync(eventArgs.Value?.ToString(), force: false);
    }

    private Task OnBlueChangeAsync(ChangeEventArgs eventArgs)
    {
        return SetBlueAsync(eventArgs.Value?.ToString(), force: true);
    }

    private void ApplyHslComponent(bool isSaturation, double componentValue)
    {
        // The current saturation and lightness are read in HSL terms. The new color is rebuilt
        // with the unchanged _hue, so only saturation and brightness change.
        var (_, currentSat, currentLum) = ColorHelper.HexToHsl(ColorHelper.HsvToHex(_hue, _saturation, _brightness));
        var newSat = isSaturation ? Math.Clamp(componentValue, 0.0, 100.0) : currentSat;
        var newLum = isSaturation ? currentLum : Math.Clamp(componentValue, 0.0, 100.0);
        // NormalizeHex with keepAlpha false drops any alpha before the color is converted back to
        // HSV.
        var (_, normalizedSat, normalizedBri) = ColorHelper.HexToHsv(ColorHelper.NormalizeHex(ColorHelper.HslToHex(_hue, newSat, newLum), keepAlpha: false));
        _saturation = normalizedSat;
        _brightness = normalizedBri;
    }

    private async Task SetHslSaturationAsync(string? value, bool force)
    {
        if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var parsed))
        {
            return;
        }
        ApplyHslComponent(isSaturation: true, parsed);
        await NotifyValueChangedAsync(force);
    }

    private async Task SetHslLuminanceAsync(string? value, bool force)
    {
        if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var parsed))
        {
            return;
        }
        ApplyHslComponent(isSaturation: false, parsed);
        await NotifyValueChangedAsync(force);
    }

    private Task OnHslSaturationInputAsync(ChangeEventArgs eventArgs)
    {
        return SetHslSaturationAsync(eventArgs.Value?.ToString(), force: false);
    }

    private Task OnHslSaturationChangeAsync(ChangeEventArgs eventArgs)
    {
        return SetHslSaturationAsync(eventArgs.Value?.ToString(), force: true);
    }

    private Task OnHslLuminanceInputAsync(ChangeEventArgs eventArgs)
    {
        return SetHslLuminanceAsync(eventArgs.Value?.ToString(), force: false);
    }

    private Task OnHslLuminanceChangeAsync(ChangeEventArgs eventArgs)
    {
        return SetHslLuminanceAsync(eventArgs.Value?.ToString(), force: true);
    }

    private async Task OnAreaPointerDownAsync(PointerEventArgs eventArgs)
    {
        if (Disabled)
        {
            return;
        }
        // Marks the drag as started, so the move and up handlers act until pointer up clears it.
        _isDragging = true;
        HexeJsInterops.Dom.SetPointerCapture(_areaElementId, eventArgs.PointerId);
        MoveTo(eventArgs);
        // Drag updates are not forced. With Immediate off, only the preview changes until pointer
        // up commits.
        await NotifyValueChangedAsync(false);
    }

    private async Task OnAreaPointerMoveAsync(PointerEventArgs eventArgs)
    {
        if (Disabled || !_isDragging)
        {
            return;
        }
        MoveTo(eventArgs);
        await NotifyValueChangedAsync(false);
    }

    private async Task OnAreaPointerUpAsync(PointerEventArgs eventArgs)
    {
        // Ignores a pointer up without a matching down, for example one that started outside the
        // area.
        if (!_isDragging)
        {
            return;
        }
        _isDragging = false;
        HexeJsInterops.Dom.ReleasePointerCapture(_areaElementId, eventArgs.PointerId);
        MoveTo(eventArgs);
        // Pointer up is the commit point of a drag, so it always forces notification.
        await NotifyValueChangedAsync(force: true);
    }

    private void MoveTo(PointerEventArgs eventArgs)
    {
        // For example, offsets of 150 and 50 give saturation 75 and brightness 75. Positions
        // outside the square clamp to the edges.
        _saturation = Math.Clamp(eventArgs.OffsetX / AREA_SIZE * 100.0, 0.0, 100.0);
        _brightness = Math.Clamp(100.0 - (eventArgs.OffsetY / AREA_SIZE * 100.0), 0.0, 100.0);
    }

    private async Task OnAreaKeyDownAsync(KeyboardEventArgs eventArgs)
    {
        if (Disabled)
        {
            return;
        }

        var step = eventArgs.ShiftKey ? KEYBOARD_LARGE_STEP : KEYBOARD_STEP;
        // The key is assumed to be handled, and the flag is cleared in the final branch for keys
        // that are not movement keys.
        _preventDefault = true;

        // Keys are matched against the configured hotkeys. Right and left change saturation; up
        // and down change brightness.
        if (eventArgs.Key == _applicationConfiguration.DefaultHotKeys.MoveRight.KeyEventValue)
        {
            // +s
            _saturation = Math.Clamp(_saturation + step, 0.0, 100.0);
        }
        else if (eventArgs.Key == _applicationConfiguration.DefaultHotKeys.MoveLeft.KeyEventValue)
        {
            // -s
            _saturation = Math.Clamp(_saturation - step, 0.0, 100.0);
        }
        else if (eventArgs.Key == _applicationConfiguration.DefaultHotKeys.MoveUp.KeyEventValue)
        {
            // +b
            _brightness = Math.Clamp(_brightness + step, 0.0, 100.0);
        }
        else if (eventArgs.Key == _applicationConfiguration.DefaultHotKeys.MoveDown.KeyEventValue)
        {
            // -b
            _brightness = Math.Clamp(_brightness - step, 0.0, 100.0);
        }
        else
        {
            _preventDefault = false;
            return;
        }

        // Each handled keystroke is a complete edit, so it commits right away.
        await NotifyValueChangedAsync(force: true);
    }

    private async Task SetTextAsync(string? text)
    {
        if (!HexeColorPickerHelper.TryParse(text, AllowAlpha, out var hex))
        {
            // Wait until the hexCode is updated and recreates the input control
            await Task.Yield();

            // The field is cleared and rendered, then the formatted current color is restored and
            // rendered again. The two different values make the renderer write the restored text
            // over what the user typed.
            _textInputValue = string.Empty;
            StateHasChanged();

            UpdateStyles();
            StateHasChanged();
            return;
        }

        // Valid text is parsed with AllowAlpha, so an alpha part is honored only when the alpha
        // channel is enabled.
        ApplyHexToState(hex);
        await NotifyValueChangedAsync(force: true);
    }

    private void OnFormatToggleClick()
    {
        // Cycles Hex, then Rgb, then Hsl. Any other value falls back to Hex.
        _format = _format switch
        {
            HexeColorFormat.Hex => HexeColorFormat.Rgb,
            HexeColorFormat.Rgb => HexeColorFormat.Hsl,
            _ => HexeColorFormat.Hex,
        };
        // Refreshes the text field so it shows the same color in the new format.
        UpdateStyles();
    }

    /// <summary>
    /// Determines whether the reset (clear) button should be shown.
    /// </summary>
    private bool IsResetButtonToShow()
    {
        // Checks the Value parameter rather than _value, so the button follows what the parent
        // holds.
        return AllowClear && !string.IsNullOrWhiteSpace(Value);
    }

    private async Task OnResetClickAsync()
    {
        if (Disabled)
        {
            return;
        }

        // Resets the state to the default color and clears _value, so the parent receives null and
        // the default is displayed without being selected.
        ApplyHexToState(DEFAULT_HEX_COLOR);
        _value = null;
        UpdateStyles();
        await ValueChanged.InvokeAsync(null);
    }

    private async Task OnSwatchClickAsync(string hexColor)
    {
        if (Disabled)
        {
            return;
        }

        // An unparsable swatch is ignored, and the current color is kept.
        if (!HexeColorPickerHelper.TryParse(hexColor, AllowAlpha, out var normalized))
        {
            return;
        }

        ApplyHexToState(normalized);
        await NotifyValueChangedAsync(force: true);
    }

    /// <summary>
    /// Determines whether the specified swatch is the current selection.
    /// </summary>
    private bool IsSwatchSelected(string hexColor)
    {
        // With no selection, no swatch is marked.
        if (_value is null)
        {
            return false;
        }
        if (!HexeColorPickerHelper.TryParse(hexColor, AllowAlpha, out var normalized))
        {
            return false;
        }
        // Both sides are normalized under the same AllowAlpha setting before the ordinal
        // comparison.
        return string.Equals(normalized, ColorHelper.NormalizeHex(_value, AllowAlpha), StringComparison.Ordinal);
    }

    private string GetSwatchStyle(string hexColor)
    {
        // An unparsable swatch renders as transparent instead of breaking the style.
        return string.Create(System.Globalization.CultureInfo.InvariantCulture,
            $"--hexe-color-picker-swatch:{(HexeColorPickerHelper.TryParse(hexColor, AllowAlpha, out var normalized) ? normalized : "transparent")};");
    }
}
