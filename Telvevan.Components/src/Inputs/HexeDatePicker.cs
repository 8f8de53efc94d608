using System.Text;
using Microsoft.AspNetCore.Components;
using Telvevan.Components.Annotations;
using Telvevan.Components.Extensions;

namespace Telvevan.Components.Inputs;

/// <summary>
/// Component for selecting a <see cref="DateOnly"/> using a dropdown calendar.
/// </summary>
[OptimizeSetParameters, OptimizeRender]
public partial class HexeDatePicker : HexeDatePickerComponentBase
{
    /// <summary>
    /// Set by a day click so the next Value change does not move the displayed month; cleared after
    /// every Value change.
    /// </summary>
    bool _skipUpdateDisplayedDateRef = false;

    /// <summary>
    /// Gets or sets the selected date.
    /// </summary>
    [Parameter]
    public DateOnly? Value { get; set; } = null;

    /// <summary>
    /// Gets or sets the callback invoked when the selected date changes.
    /// </summary>
    [Parameter, OptimizeSetParametersMember(IgnoreForRender = true)]
    public EventCallback<DateOnly?> ValueChanged { get; set; }

    [ObserveParameterChange(nameof(Value))]
    void OnValueChanged(DateOnly? _)
    {
        // Before initialization the displayed month always follows Value; afterwards it is skipped
        // only when the change came from a click.
        if (!IsInitialized || !_skipUpdateDisplayedDateRef)
        {
            // A null Value leaves the displayed month unchanged.
            if (Value != null)
            {
                DateOnly v = Value.Value;
                // Normalized to the first of the month, e.g. 2024-03-17 displays from 2024-03-01.
                _displayedDateRef = new DateOnly(v.Year, v.Month, 1);
                UpdateDisplayedDays();
            }
        }
        _skipUpdateDisplayedDateRef = false;
    }
    
    private protected override void OnDayClick(DateOnly day)
    {
        _skipUpdateDisplayedDateRef = true;
        // Not awaited; the render is requested without waiting for the host's handler.
        ValueChanged.InvokeAsync(day).AndForget();
        RequireRender();
    }

    private protected override void AppendDayClass(DateOnly day, StringBuilder classBuilder)
    {
        if (Value != null && day == Value.Value)
        {
            classBuilder.Append(" selected");
        }
    }
}
