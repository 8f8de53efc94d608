/*
 * Lets a user pick a date range by clicking days or choosing suggestions, on top of the shared
 * date picker base. Clicks edit a working copy, _tempValue, which is recopied from Value on every
 * Value change. Each click result with no disabled day inside it is sent through ValueChanged. A
 * range that spans a disabled day stays local and is flagged so its days render with an error
 * class. StartDisabled and EndDisabled lock one end: they decide which end a click edits, and they
 * disable days beyond the fixed end.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Extensions;
using Telvevan.Common.Helpers;
using Telvevan.Common.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Text;

namespace Telvevan.Components.Inputs;

[OptimizeRender]
[OptimizeSetParameters]
public partial class HexeDateRangePicker : HexeDatePickerComponentBase
{
    /// <summary>
    /// Working copy that clicks edit and the day styling reads; it is replaced by a copy of Value
    /// whenever Value changes.
    /// </summary>
    private DateRange? _tempValue;
    private bool _hasDisabledDateInRange;
    /// <summary>
    /// Set just before a click emits ValueChanged, so the Value change it causes does not move the
    /// displayed month; the next Value change clears it.
    /// </summary>
    private bool _skipUpdateDisplayedDateRef;
    
    [Parameter]
    public DateRange? Value { get; set; }

    [Parameter, OptimizeSetParametersMember(IgnoreForRender = true)] 
    public EventCallback<DateRange?> ValueChanged { get; set; }

    [Parameter]
    public List<HexeDateRangePickerSuggestion>? Suggestions { get; set; }

    int? _oldSuggestionsCount;
    
    [Parameter]
    public bool StartDisabled { get; set; }
    
    [Parameter]
    public bool EndDisabled { get; set; }
    
    [ObserveParameterChange(nameof(Value))]
    private void OnValueChanged(DateRange? a)
    {
        // The shown month follows the start only on first set or for changes not caused by a
        // click. For example, a start on the 17th of a month gives a reference on the 1st of that
        // month.
        if ((!IsInitialized || !_skipUpdateDisplayedDateRef) && Value != null && Value.Start.HasValue)
        {
            var start = Value.Start.Value;
            _displayedDateRef = new DateOnly(start.Year, start.Month, 1);
            UpdateDisplayedDays();
        }
        
        _skipUpdateDisplayedDateRef = false;
        // The copy keeps clicks, which set properties on _tempValue, from altering the parent's
        // Value object.
        _tempValue = Value != null ? Value with {} : null;
    }
    
    protected override bool IsDayDisabledInternal(DateOnly day)
    {
        if (base.IsDayDisabledInternal(day))
            return true;
        
        // A lifted comparison against a null Value or start yields false, so nothing is disabled
        // here until that end exists.
        if (StartDisabled && day < Value?.Start)
            return true;
        
        if (EndDisabled && day > Value?.End)
            return true;
        
        return false;
    }

    private protected override void OnDayClick(DateOnly day)
    {
        if (_tempValue != null)
        {
            // Start is filled when it is empty or end is locked; otherwise end is filled when
            // empty or start is locked; with both ends set and editable, the click begins a new
            // range.
            if (!StartDisabled && (!_tempValue.Start.HasValue || EndDisabled))
                _tempValue.Start = day;
            else if (!EndDisabled && (!_tempValue.End.HasValue || StartDisabled))
                _tempValue.End = day;
            else if (!StartDisabled && !EndDisabled)
            {
                _tempValue.Start = day;
                _tempValue.End = null;
            }
        }
        else
        {
            if (!StartDisabled)
                _tempValue = new DateRange { Start = day };
            else if (!EndDisabled)
                _tempValue = new DateRange { End = day };
            else
                return;
        }
        
        // When both ends are set and IsValid fails, the ends are swapped.
        if (_tempValue.Start.HasValue && _tempValue.End.HasValue && !_tempValue.IsValid())
            _tempValue = new DateRange { Start = _tempValue.End, End = _tempValue.Start };

        _hasDisabledDateInRange = false;
        // The day check used for rendering also blocks the emit; the blocked range stays in
        // _tempValue so it shows the error class.
        if (_tempValue.Start.HasValue && _tempValue.End.HasValue)
            _hasDisabledDateInRange = _tempValue.Start.Value.EnumerateDates(_tempValue.End.Value).Any(IsDayDisabledInternal);
        
        if (!_hasDisabledDateInRange)
        {
            _skipUpdateDisplayedDateRef = true;
            // Fire-and-forget; the local render below happens whether or not the value is emitted.
            ValueChanged.InvokeAsync(_tempValue).AndForget();
        }
        
        RequireRender();
    }

    private protected override void AppendDayClass(DateOnly day, StringBuilder classBuilder)
    {
        if (_tempValue != null)
        {
            // A one-day range gets only "selected" and skips the error and end classes.
            if (_tempValue.Start.HasValue && _tempValue.Start.Value == day && _tempValue.End.HasValue && _tempValue.End.Value == day)
            {
                classBuilder.Append(" selected");
                return;
            }
        
            bool dateInRange = _tempValue.HasBothValues && _tempValue.Contains(day);
            // This runs before the end checks so the ends of a blocked range get both error and
            // selected classes.
            if (_hasDisabledDateInRange && dateInRange)
                classBuilder.Append(" error");
        
            if (_tempValue.Start.HasValue && _tempValue.Start.Value == day)
            {
                classBuilder.Append(" selected start-range");
                return;
            }

            if (_tempValue.End.HasValue && _tempValue.End.Value == day)
            {
                classBuilder.Append(" selected end-range");
                return;
            }

            if (dateInRange)
                classBuilder.Append(" in-range");
        }
    }

    private void InvokeSuggestionAction(HexeDateRangePickerSuggestion suggestion)
    {
        // Starts from the bound Value, not _tempValue; the skip flag stays unset, so the resulting
        // Value change moves the month to the new start.
        var newValue = suggestion.GetRange(Value ?? new DateRange());
        bool hasDisabledDateInRange = false;
        
        if (newValue.Start.HasValue && newValue.End.HasValue)
            hasDisabledDateInRange = newValue.Start.Value.EnumerateDates(newValue.End.Value).Any(IsDayDisabledInternal);
        else if (newValue.Start.HasValue)
            hasDisabledDateInRange = IsDayDisabledInternal(newValue.Start.Value);
        else if (newValue.End.HasValue)
            hasDisabledDateInRange = IsDayDisabledInternal(newValue.End.Value);
        
        // A suggestion touching a disabled day is dropped silently, with no error shown.
        if (hasDisabledDateInRange)
            return;

        ValueChanged.InvokeAsync(newValue).AndForget();
    }
}
