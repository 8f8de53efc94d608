/*
 * Backs a color text input with a popover that clicks and hotkeys open and close. Each handler
 * calls RequireRender before StateHasChanged, because the base ShouldRender returns true only when
 * that flag is set, then clears it. Picker selections reach the bound value through SetValueAsync,
 * which raises ValueChanged and then notifies the edit context.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Shared;
using Telvevan.Components.Popovers;
using System.CodeDom.Compiler;

namespace Telvevan.Components.Inputs;

/// <summary>
/// Color text input component with swatches popover.
/// </summary>
public partial class HexeInputColor
{
    HexePopover? _popoverRef;

    /// <summary>
    /// Set to true only when OnInputKeyDown handled a hotkey; reset to false at the start of every
    /// key event.
    /// </summary>
    bool _preventDefault = false;

    readonly IClientApplicationConfiguration _applicationConfiguration;

    /// <summary>
    /// Determines whether the color may have an alpha channel
    /// </summary>
    [Parameter]
    public bool AllowAlpha { get; set; }

    /// <summary>
    /// Color swatches
    /// </summary>
    [Parameter]
    public IReadOnlyList<string> Swatches { get; set; }

    /// <summary>
    /// Determines whether the component should show the format toggle button inside the picker tabs.
    /// </summary>
    [Parameter]
    public bool ShowFormatToggle { get; set; }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="applicationConfiguration">Application Configuration Store</param>
    public HexeInputColor(IClientApplicationConfiguration applicationConfiguration)
    {
        ShowFormatToggle = true;
        // InputElementId has no setter, so this generated id stays fixed for the instance, and
        // Focus finds the input by it.
        InputElementId = ComponentHelper.CreateUniqueId("inpclr");
        _applicationConfiguration = applicationConfiguration;
        _trackParameterChanges = true;
    }

    /// <summary>
    /// Element id
    /// </summary>
    public override string InputElementId { get; }

    /// <summary>
    /// on value changed event handler
    /// </summary>
    protected internal override void OnValueChanged()
    {

    }

    private void OnClick(MouseEventArgs a)
    {
        // Disabled or read-only inputs ignore clicks, leaving the popover state and the render
        // flag as they were.
        if (Disabled || IsReadOnly) return;
        _popoverRef?.Toggle();

        // Focus only when the toggle left the popover open; a null popover reference counts as
        // closed.
        if (_popoverRef?.IsVisible ?? false) {
            Focus();
        }

        RequireRender();
        StateHasChanged();
    }

    private void OnInputKeyDown(KeyboardEventArgs args)
    {
        _preventDefault = false;
        if (Disabled || IsReadOnly) return;
        // Confirm and Toggle both force the popover open and Close forces it shut; any other key
        // only requests a render.
        if (args.Key == _applicationConfiguration.DefaultHotKeys.Confirm.KeyEventValue || args.Key == _applicationConfiguration.DefaultHotKeys.Toggle.KeyEventValue)
        {
            _preventDefault = true;
            _popoverRef?.Toggle(true);
        }
        else if (args.Key == _applicationConfiguration.DefaultHotKeys.Close.KeyEventValue)
        {
            _preventDefault = true;
            _popoverRef?.Toggle(false);
        }

        RequireRender();
        StateHasChanged();
    }

    private string GetPreviewStyle()
    {
        // A value that fails to parse, null included, previews as transparent.
        var previewColor = 
        HexeColorPickerHelper.TryParse(Value, AllowAlpha, out var parsedColor) ? parsedColor 
            : "transparent";
        return string.Create(provider: CultureInfo.InvariantCulture, handler: $"--hexe-input-color-preview:{previewColor};");
    }

    private System.Threading.Tasks.Task OnPickerValueChangedAsync(string? hexColor)
        => SetValueAsync(hexColor);

    private async Task SetValueAsync(string? hexColor)
    {
        // The parent gets the new value first; the edit context is then notified under the
        // FieldIdentifier taken from the value expression.
        await ValueChanged.InvokeAsync(hexColor);
        NotifyEditContextFieldChanged();
        RequireRender();
        StateHasChanged();
    }

}
