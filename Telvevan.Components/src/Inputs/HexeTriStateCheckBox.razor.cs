using Telvevan.Components.Annotations;
using Telvevan.Components.Extensions;
using Telvevan.Components.Icons;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Inputs;

/// <summary>
/// A component that represents a tri-state checkbox input control.
/// </summary>
[OptimizeSetParameters]
public partial class HexeTriStateCheckBox : HexeCheckBoxComponentBase
{
    /// <summary>
    /// Gets or sets the tri-state value of the checkbox input.
    /// </summary>
    [Parameter]
    public HexeTriStateValue State { get; set; }

    /// <summary>
    /// Gets or sets the callback that is called when the state changes.
    /// </summary>
    [Parameter]
    public EventCallback<HexeTriStateValue> StateChanged { get; set; }

    /// <summary>
    /// Gets or sets the icon name displayed when the checkbox is in indeterminate state.
    /// </summary>
    [Parameter]
    public HexeIconName IndeterminateIcon { get; set; } = new HexeIconName(HexeWellKnownIconType.IndeterminateCheckBox);

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        // A StateChanged-only change is ignored for the same reason as in the two-state box.
        _needUIUpdate |= parametersChanged.CountExcept(nameof(StateChanged)) > 0;

        if (!IsInitialized || _needUIUpdate)
        {
            UpdateCssClass();
            _needUIUpdate = false;
        }
    }

    /// <inheritdoc />
    protected override void OnInputChange(ChangeEventArgs args)
    {
        // Cycles Checked to Unchecked, and Unchecked or Indeterminate to Checked. A click never
        // produces Indeterminate, which only the parent can set. A value outside the enum is left
        // unchanged but still reported.
        switch (State)
        {
            case HexeTriStateValue.Checked:
                State = HexeTriStateValue.Unchecked;
                break;
            case HexeTriStateValue.Unchecked:
            case HexeTriStateValue.Indeterminate:
                State = HexeTriStateValue.Checked;
                break;
        }

        StateChanged.InvokeAsync(State)
            .AndForget();

        base.OnInputChange(args);
    }

    /// <inheritdoc />
    protected override bool GetInputValue()
    {
        // The native input shows checked only for Checked. Indeterminate appears through the icon
        // and the class instead.
        return State == HexeTriStateValue.Checked;
    }

    /// <inheritdoc />
    protected override string GetCheckboxCssClass()
    {
        return State == HexeTriStateValue.Checked
            ? "checked"
            : State == HexeTriStateValue.Indeterminate
                ? "indeterminate"
                : "unchecked";
    }

    /// <inheritdoc />
    protected override HexeIconName GetCheckboxIconType()
    {
        // Undefined enum values fall back to the unchecked icon.
        return State switch
        {
            HexeTriStateValue.Unchecked => UncheckedIcon,
            HexeTriStateValue.Checked => CheckedIcon,
            HexeTriStateValue.Indeterminate => IndeterminateIcon,
            _ => UncheckedIcon
        };
    }
}
