using Telvevan.Components.Annotations;
using Telvevan.Components.Extensions;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Inputs;

/// <summary>
/// A component that represents a checkbox input control.
/// </summary>
[OptimizeSetParameters]
public partial class HexeCheckBox : HexeCheckBoxComponentBase
{
    /// <summary>
    /// Gets or sets whether the checkbox is checked.
    /// </summary>
    [Parameter]
    public bool Checked { get; set; }

    /// <summary>
    /// Gets or sets the callback that is called when the checkbox is checked or unchecked.
    /// </summary>
    [Parameter]
    public EventCallback<bool> CheckedChanged { get; set; }

    /// <summary>
    /// Runs on every parameter set, including the first. Before initialization the class is always
    /// built, so it is never null at first render.
    /// </summary>
    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        // A change to the callback alone leaves the look unchanged, so it does not force a
        // rebuild. Any other changed parameter, or a Disabled change flagged by the base, does.
        _needUIUpdate |= parametersChanged.CountExcept(nameof(CheckedChanged)) > 0;

        if (!IsInitialized || _needUIUpdate)
        {
            UpdateCssClass();
            _needUIUpdate = false;
        }
    }

    /// <inheritdoc />
    protected override void OnInputChange(ChangeEventArgs args)
    {
        // Flips the local value first, so the callback, the CSS class and the next render all see
        // the new state even before the parent binds it back.
        Checked = !Checked;

        // Not awaited, so the handler returns at once and the base rebuilds the class right away
        // without waiting for the parent.
        CheckedChanged.InvokeAsync(Checked)
            .AndForget();

        base.OnInputChange(args);
    }

    /// <inheritdoc />
    protected override bool GetInputValue()
    {
        return Checked;
    }

    /// <inheritdoc />
    protected override string GetCheckboxCssClass()
    {
        return Checked ? "checked" : "unchecked";
    }

    /// <inheritdoc />
    protected override Icons.HexeIconName GetCheckboxIconType()
    {
        return Checked ? CheckedIcon : UncheckedIcon;
    }
}
