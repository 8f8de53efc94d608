/*
 * Renders a calendar picker with a day grid, a month list and a year list, and leaves what a day
 * click means to derived classes through OnDayClick and AppendDayClass. SetParametersAsync assigns
 * parameters by hand: SetParametersAndTrackChanges copies each known parameter, records the
 * previous value of those that changed, and hands them to OnParametersChanged, which rebuilds the
 * cached lists. ShouldRender returns true once per RequireRender call, so each change to visible
 * state calls RequireRender before StateHasChanged. _displayedDateRef, the first day of the shown
 * month, is the shared state that navigation and clicks move and that the day grid is built from.
 */
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Telvevan.Common.Extensions;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Common.Helpers;
using static Telvevan.Components.Interops.HexeJsInterops;
using Telvevan.Components.Inputs.Picker;
using Telvevan.Components.Icons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.Inputs;

/// <summary>
/// Base class helping to create picker components that are based on dates
/// </summary>
public abstract class HexeDatePickerComponentBase : ComponentBase
{
    /// <summary>
    /// Selects which list BuildRenderTree draws in the content area; in Years the month navigation
    /// buttons in the header are also left out.
    /// </summary>
    private enum DatePickerMode
    {
        Days,
        Months,
        Years
    }
    
    /// <summary>
    /// Drives the animation class on the content area through GetTransitionClass; None, the initial
    /// value, adds no class.
    /// </summary>
    private enum DatePickerContentTransition
    {
        None,
        Out,
        In
    }
    
    /// <summary>
    /// Number of week rows in the day grid; it sizes _displayedDays and is the week count passed to
    /// GetMonthDates, so the grid has this many rows for every month.
    /// </summary>
    private const int DISPLAYED_WEEK_COUNT = 6;
    
    /// <summary>
    /// Sets both the order of the weekday header and the layout of the grid; a change rebuilds both
    /// in OnParametersChanged.
    /// </summary>
    [Parameter]
    public DayOfWeek FirstDayOfWeek { get; set; } = DayOfWeek.Monday;
    
    /// <summary>
    /// Checked together with MinDate and MaxDate in IsDayDisabledInternal; a day it returns true
    /// for gets the disabled class and ignores clicks.
    /// </summary>
    [Parameter]
    public Func<DateOnly, bool>? IsDayDisabled { get; set; }
    
    /// <summary>
    /// Called for each day cell on every render, and its result becomes that cell's inline style.
    /// </summary>
    [Parameter]
    public Func<DateOnly, string>? DayStyle { get; set; }
    
    /// <summary>
    /// Called for each day in GetDayClass; a non-empty result is appended after every built-in and
    /// derived class.
    /// </summary>
    [Parameter]
    public Func<DateOnly, string>? DayClass { get; set; }
    
    /// <summary>
    /// Only Default and Large are mapped to a root class in OnParametersChanged; any other value
    /// throws NotSupportedException there.
    /// </summary>
    [Parameter]
    public HexeDatePickerVariant Variant { get; set; }
    
    /// <summary>
    /// Inclusive lower bound: only days strictly before it are disabled.
    /// </summary>
    [Parameter]
    public DateOnly? MinDate { get; set; }
    
    /// <summary>
    /// Inclusive upper bound: only days strictly after it are disabled.
    /// </summary>
    [Parameter]
    public DateOnly? MaxDate { get; set; }

    /// <summary>
    /// Appended to the root element's class list after the variant class.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }

    /// <summary>
    /// Runs on every SetParametersAsync call, with the changed parameters and their previous
    /// values. IsInitialized is still false on the first call, which is how the cached lists get
    /// built before the first render.
    /// </summary>
    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        // Month names and the year range depend only on the culture and the clock, so they are
        // built once.
        if (IsInitialized == false)
        {
            UpdateDisplayedMonths();
            UpdateDisplayedYears();
        }

        // The day grid reads _displayedDays row by row, so it must be filled before the first
        // render even when FirstDayOfWeek was never supplied.
        if (IsInitialized == false || parametersChanged.Contains(nameof(FirstDayOfWeek)))
        {
            UpdateDisplayedDaysOfWeek();
            UpdateDisplayedDays();
        }

        // Only reached when Variant was supplied and differs from the current value; otherwise
        // _variantClass keeps its null, so the root gets no variant class.
        if (parametersChanged.Contains(nameof(Variant)))
        {
            _variantClass = Variant switch
            {
                HexeDatePickerVariant.Default => null,
                HexeDatePickerVariant.Large => "large-date-picker",
                _ => throw new NotSupportedException($"Unsupported variant {Variant}")
            };
        }
        
        if (parametersChanged.Contains(nameof(MinDate)) || parametersChanged.Contains(nameof(MaxDate)))
        {
            RequireRender();
        }
    }
    
    /// <summary>
    /// Always the first of a month, so AddMonths in NavigateToMonth never clamps a day; for example
    /// the 1st of January plus one month is the 1st of February.
    /// </summary>
    protected DateOnly _displayedDateRef = new(DateTime.Now.Year, DateTime.Now.Month, 1);
    
    /// <summary>
    /// Reused builders avoid a new StringBuilder per cell; each must be empty before the next class
    /// is built.
    /// </summary>
    private readonly StringBuilder _dayClassBuilder = new StringBuilder();
    private readonly StringBuilder _monthClassBuilder = new StringBuilder();
    private readonly StringBuilder _yearClassBuilder = new StringBuilder();
    
    private readonly List<string> _displayedDaysOfWeek = new List<string>(7);
    /// <summary>
    /// One row per displayed week, filled by UpdateDisplayedDays; a row holds whatever one week
    /// from GetMonthDates contains.
    /// </summary>
    private readonly DateOnly[][] _displayedDays = new DateOnly[DISPLAYED_WEEK_COUNT][];
    /// <summary>
    /// Filled by UpdateDisplayedYears with 201 consecutive years centred on the current one.
    /// </summary>
    private readonly List<int> _displayedYears = new List<int>(200);
    /// <summary>
    /// Pairs the month number used for clicks and keys with its abbreviated name in the current
    /// culture.
    /// </summary>
    private readonly List<(int Index, string Value)> _displayedMonths = new List<(int, string)>(12);

    /// <summary>
    /// Set to Out and then In by ChangeModeAsync and read back by GetTransitionClass.
    /// </summary>
    private DatePickerContentTransition _currentContentTransition;
    private DatePickerMode _currentMode;

    private string? _variantClass;
    
    /// <summary>
    /// A day is disabled when any of the three tests holds. For example, with MinDate on the 10th
    /// of a month, the 9th is disabled and the 10th is not.
    /// </summary>
    protected virtual bool IsDayDisabledInternal(DateOnly day) => 
        (IsDayDisabled is not null && IsDayDisabled(day)) ||
        (MinDate.HasValue && MinDate.Value>day) ||
        (MaxDate.HasValue && MaxDate.Value<day);
    
    /// <summary>
    /// Recomputes every week row for the month of _displayedDateRef; each caller that moves that
    /// date calls it right after. The ! unwraps each date, so every entry from GetMonthDates must
    /// have a value.
    /// </summary>
    protected internal void UpdateDisplayedDays()
    {
        foreach (var item in DateTimeHelper.GetMonthDates(_displayedDateRef.Year, _displayedDateRef.Month, FirstDayOfWeek, DISPLAYED_WEEK_COUNT, true).Index())
        {
            _displayedDays[item.Index] = item.Item.Select(weekDate => weekDate!.Value).ToArray();
        }
    }
    
    /// <summary>
    /// Hook for derived classes to add their own classes, such as a selection, after the disabled
    /// class and before DayClass.
    /// </summary>
    private protected virtual void AppendDayClass(DateOnly day, StringBuilder classBuilder) { }
    
    private void UpdateDisplayedDaysOfWeek()
    {
        _displayedDaysOfWeek.Clear();
        
        // Walks the seven weekdays from FirstDayOfWeek and wraps after Saturday (6) to Sunday (0);
        // starting on Saturday gives Sat, Sun, Mon, through Fri.
        var day = (int)FirstDayOfWeek;
        for (var i = 0; i < 7; i++)
        {
            _displayedDaysOfWeek.Add(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName((DayOfWeek)day));
            
            day++;
            if (day>6) day = 0;
        }
    }
    
    private void UpdateDisplayedMonths()
    {
        _displayedMonths.Clear();
        
        // Month numbers run from 1 to 12, the form GetAbbreviatedMonthName and the DateOnly
        // constructor expect.
        for (var month = 1; month <= 12; month++)
        {
            _displayedMonths.Add((month, DateTimeFormatInfo.CurrentInfo.GetAbbreviatedMonthName(month)));
        }
    }
    
    private void UpdateDisplayedYears()
    {
        _displayedYears.Clear();
        // With the current year Y the list covers Y-100 through Y+100 inclusive, 201 entries; the
        // range is fixed at the time this runs.
        var startingYear = DateTime.Now.Year - 100;
        var endYear = DateTime.Now.Year + 100;
        for (var year = startingYear; year <= endYear; year++)
        {
            _displayedYears.Add(year);
        }
    }

    private void OnDayClickInternal(DateOnly day)
    {
        // Disabled cells are still rendered with a click handler, so the check here keeps
        // OnDayClick from ever seeing a disabled day.
        if (IsDayDisabledInternal(day))
        {
            return;
        }
        
        OnDayClick(day);
    }

    private protected abstract void OnDayClick(DateOnly day);

    private string GetDayClass(DateOnly day)
    {
        // Clears first because the builder is shared across all cells of one render.
        _dayClassBuilder.Clear().Append("hexe-date-picker-day");
        
        // The classes come out in a fixed order; for a disabled day outside the displayed month
        // the result begins "hexe-date-picker-day other-month disabled".
        if (day == DateTime.Now.ToDateOnly())
            _dayClassBuilder.Append(" current");
        
        // The grid shows the surrounding weeks, so days from the previous or next month get this
        // class.
        if (day.Month != _displayedDateRef.Month)
            _dayClassBuilder.Append(" other-month");

        if (IsDayDisabledInternal(day))
            _dayClassBuilder.Append(" disabled");
        
        AppendDayClass(day, _dayClassBuilder);
        
        var customDayClass = DayClass?.Invoke(day);
        if (string.IsNullOrEmpty(customDayClass) == false)
        {
            _dayClassBuilder.Append($" {customDayClass}");
        }
        
        return _dayClassBuilder.ToString();
    }

    /// <summary>
    /// Keeps the displayed year, moves to the first of the picked month, rebuilds the grid and
    /// animates back to the day view.
    /// </summary>
    private Task OnMonthClickAsync(int month)
    {
        _displayedDateRef = new DateOnly(_displayedDateRef.Year, month, 1);
        UpdateDisplayedDays();
        return ChangeModeAsync(DatePickerMode.Days);
    }

    private string GetMonthClass(int month)
    {
        // Relies on the builder being empty, which holds because it is cleared after every
        // ToString below.
        _monthClassBuilder.Append("hexe-date-picker-month");

        // Marks the real current month only while the displayed year is the current year, so the
        // same month in another year is not marked.
        if (month == DateTime.Now.Month)
        {
            if (_displayedDateRef.Year == DateTime.Now.Year)
            {
                _monthClassBuilder.Append(" current");
            }
        }
        
        // Marks the month of _displayedDateRef, the month that the day view shows.
        if (month == _displayedDateRef.Month)
        {
            _monthClassBuilder.Append(" selected");
        }
        
        var returnValue = _monthClassBuilder.ToString();
        
        _monthClassBuilder.Clear();
        
        return returnValue;
    }

    /// <summary>
    /// Keeps the displayed month, moves to the first of it in the picked year and moves on to the
    /// month view instead of the day view.
    /// </summary>
    private Task OnYearClickAsync(int year)
    {
        _displayedDateRef = new DateOnly(year, _displayedDateRef.Month, 1);
        UpdateDisplayedDays();
        return ChangeModeAsync(DatePickerMode.Months);
    }

    private string GetYearClass(int year)
    {
        _yearClassBuilder.Append("hexe-date-picker-year");
        
        if (year == DateTime.Now.Year)
        {
            _yearClassBuilder.Append(" current");
        }
        
        // Marks the displayed year, which is the one ChangeModeAsync scrolls into view.
        if (year == _displayedDateRef.Year)
        {
            _yearClassBuilder.Append(" selected");
        }
        
        var returnValue = _yearClassBuilder.ToString();
        
        _yearClassBuilder.Clear();
        
        return returnValue;
    }

    /// <summary>
    /// Called with -1 or 1 by the header buttons; RequireRender is needed because ShouldRender
    /// would otherwise block the render that follows the click.
    /// </summary>
    private void NavigateToMonth(int increaseOf)
    {
        _displayedDateRef = _displayedDateRef.AddMonths(increaseOf);
        UpdateDisplayedDays();
        RequireRender();
    }
    
    private async Task ChangeModeAsync(DatePickerMode mode)
    {
        // Returning early keeps a click on the active view from replaying the animation.
        if (_currentMode == mode) { return; }
        
        await Task.Yield();
        // Two renders are forced: one with the Out class on the old content, then after the delay
        // one with the new mode and the In class. Each needs RequireRender, since ShouldRender
        // returns false otherwise.
        _currentContentTransition = DatePickerContentTransition.Out;
        RequireRender();
        StateHasChanged();
        await Task.Delay(150);
        _currentMode = mode;
        _currentContentTransition = DatePickerContentTransition.In;
        RequireRender();
        StateHasChanged();

        if (mode == DatePickerMode.Years)
        {
            // The element id matches the id each year span gets in BuildRenderTree.
            HexeJsInterops.Dom.ScrollToElement($"hexe-date-picker-year-{_displayedDateRef.Year}", null, true, "auto", -(34 * 3) - 3);
        }
    }

    private string? GetTransitionClass()
    {
        // The class names go on the content element next to animate__animated in BuildRenderTree.
        return _currentContentTransition switch
        {
            DatePickerContentTransition.Out => "animate__zoomOut",
            DatePickerContentTransition.In => "animate__zoomIn",
            _ => null
        };
    }
    
    /// <summary>
    /// Any content to display below the calendar inside the date picker
    /// </summary>
    protected internal virtual RenderFragment? AdditionalContent { get; } = null;
    
                    
    /// <summary>
    /// Gets a value indicating if the component has been already rendered the first time
    /// </summary>
    protected bool IsInitialized { get; private set; }

    /// <summary>
    /// Gets a value indicating if the component requires a render.
    /// </summary>
    /// <remarks>
    /// When overriding <see cref="ShouldRender"/> you might want to check this value before resetting it through <see cref="ResetRender"/>, as the default implementation will reset it automatically.
    /// </remarks>
    protected bool IsRenderRequired { get; private set; }
    
    /// <summary>
    /// Forces the <see cref="ShouldRender"/> method to return <see langword="true"/>. Use this method when you know that something has changed in the component and should be rendered.
    /// </summary>
    protected void RequireRender()
    {
        // Read and cleared by ShouldRender, so each call permits exactly one render.
        IsRenderRequired = true;
    }

    /// <summary>
    /// Sets the flag that forces the <see cref="ShouldRender"/> method to return <see langword="true"/> back to <see langword="false"/>.
    /// </summary>
    protected void ResetRender()
    {
        IsRenderRequired = false;
    }

    /// <inheritdoc />
    protected override bool ShouldRender()
    {
        // Returning the flag and resetting it means a render happens only after something set the
        // flag since the last check.
        var shouldRender = IsRenderRequired;
        IsRenderRequired = false;
        return shouldRender;
    }

    private bool _trackParameterChanges = true;

    /// <summary>
    /// Sets parameters supplied by the component's parent in the render tree.
    /// </summary>
    /// <param name="parameters">The parameters.</param>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // base.SetParametersAsync is not called, so parameters are assigned only by
        // SetParametersAndTrackChanges; names it has no case for are ignored.
        List<Task>? invokeMethodTasks = null;
        
        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object?>>? changes = null;
            
            int renderRelevantChangeCount = 0;
            
            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);
            
            // The first call always counts as render-relevant, whatever changed.
            if (!IsInitialized || renderRelevantChangeCount > 0)
            {
                IsRenderRequired = true;
            }
            
            // Called even when nothing changed; OnParametersChanged then gets a null change set,
            // and on the first call it still builds the cached lists.
            InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks);
        }

        // SetParametersAndTrackChanges clears the flag; setting it back here, before any await,
        // re-enables tracking for the next call.
        _trackParameterChanges = true;

        var wasInitialized = false;
        
        // Captured before IsInitialized turns true, since the branches below need the state from
        // before this call.
        wasInitialized = IsInitialized;
        IsInitialized = true;
        
        if (invokeMethodTasks is not null)
        {
            await Task.WhenAll(invokeMethodTasks);
        }

        // On the first call the flag is cleared so it doesn't linger into a later ShouldRender,
        // and StateHasChanged is called without checking it.
        if (!wasInitialized)
        {
            IsRenderRequired = false;    
            
            StateHasChanged();
        }
        else
        {
            // After the first call StateHasChanged runs only when something requested a render.
            if (IsRenderRequired)
            {
                // StateHasChanged will cause the component to render, but only if IsRenderRequired is not explicitly forced to false.
                // This is for performance reasons.
                
                StateHasChanged();
            }
        }
    }
    
    /// <summary>
    /// Hidden from IntelliSense. For each changed parameter it stores the previous value under the
    /// parameter name and adds one to renderRelevantChangeCount. The current level stores its
    /// changes under key index in changes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, ref int renderRelevantChangeCount, int? previousIndex = default)
    {
        // Without previousIndex this level uses key 0; with one it uses the next key.
        // InvokeObserveParameterChangeMethods computes the key the same way, so both must get the
        // same previousIndex.
        int index = previousIndex.HasValue ? previousIndex.GetValueOrDefault() + 1 : default;
        
        _trackParameterChanges = false;
        
        Dictionary<string, object?>? current = null;
        
        foreach (var item in parameters)
        {
            switch (item.Name)
            {
                case nameof(FirstDayOfWeek):
                    var newFirstDayOfWeek = (DayOfWeek)item.Value;
                    
                    // Value types are compared against the boxed incoming value; an equal value
                    // leaves the property untouched and records nothing.
                    if (FirstDayOfWeek.Equals(item.Value))
                        break;
                    
                    var previousFirstDayOfWeek = FirstDayOfWeek;
                    FirstDayOfWeek = newFirstDayOfWeek;
                    (current ?? (current = new Dictionary<string, object?>()))[nameof(FirstDayOfWeek)] = previousFirstDayOfWeek;
                    renderRelevantChangeCount += 1;
                    break;
                        
                case nameof(IsDayDisabled):
                    var newIsDayDisabled = (Func<DateOnly, bool>?)item.Value;
                    
                    // A change is skipped when both sides are null or the current value equals the
                    // new one; null to non-null or non-null to null both count as changes.
                    if (IsDayDisabled == null && (object?)item.Value == null || IsDayDisabled != null && IsDayDisabled.Equals(item.Value))
                        break;
                    
                    var previousIsDayDisabled = IsDayDisabled;
                    IsDayDisabled = newIsDayDisabled;
                    (current ?? (current = new Dictionary<string, object?>()))[nameof(IsDayDisabled)] = previousIsDayDisabled;
                    renderRelevantChangeCount += 1;
                    break;
                        
                case nameof(DayStyle):
                    var newDayStyle = (Func<DateOnly, string>?)item.Value;
                    
                    if (DayStyle == null && (object?)item.Value == null || DayStyle != null && DayStyle.Equals(item.Value))
                        break;
                    
                    var previousDayStyle = DayStyle;
                    DayStyle = newDayStyle;
                    (current ?? (current = new Dictionary<string, object?>()))[nameof(DayStyle)] = previousDayStyle;
                    renderRelevantChangeCount += 1;
                    break;
                        
                case nameof(DayClass):
                    var newDayClass = (Func<DateOnly, string>?)item.Value;
                    
                    if (DayClass == null && (object?)item.Value == null || DayClass != null && DayClass.Equals(item.Value))
                        break;
                    
                    var previousDayClass = DayClass;
                    DayClass = newDayClass;
                    (current ?? (current = new Dictionary<string, object?>()))[nameof(DayClass)] = previousDayClass;
                    renderRelevantChangeCount += 1;
                    break;
                        
                case nameof(Variant):
                    var newVariant = (HexeDatePickerVariant)item.Value;
                    
                    if (Variant.Equals(item.Value))
                        break;
                    
                    var previousVariant = Variant;
                    Variant = newVariant;
                    (current ?? (current = new Dictionary<string, object?>()))[nameof(Variant)] = previousVariant;
                    renderRelevantChangeCount += 1;
                    break;
                        
                case nameof(MinDate):
                    var newMinDate = (DateOnly?)item.Value;
                    
                    // For nullable dates a missing value and an incoming null are treated as
                    // equal; for example, a MinDate set twice to the same day records no change.
                    if (MinDate.HasValue == false && (object?)item.Value == null || (MinDate.HasValue && MinDate.Equals(item.Value)))
                        break;
                    
                    var previousMinDate = MinDate;
                    MinDate = newMinDate;
                    (current ?? (current = new Dictionary<string, object?>()))[nameof(MinDate)] = previousMinDate;
                    renderRelevantChangeCount += 1;
                    break;
                        
                case nameof(MaxDate):
                    var newMaxDate = (DateOnly?)item.Value;
                    
                    if (MaxDate.HasValue == false && (object?)item.Value == null || (MaxDate.HasValue && MaxDate.Equals(item.Value)))
                        break;
                    
                    var previousMaxDate = MaxDate;
                    MaxDate = newMaxDate;
                    (current ?? (current = new Dictionary<string, object?>()))[nameof(MaxDate)] = previousMaxDate;
                    renderRelevantChangeCount += 1;
                    break;
                        
                case nameof(Class):
                    var newClass = (string?)item.Value;
                    
                    if (Class == null && (object?)item.Value == null || Class != null && Class.Equals(item.Value))
                        break;
                    
                    var previousClass = Class;
                    Class = newClass;
                    (current ?? (current = new Dictionary<string, object?>()))[nameof(Class)] = previousClass;
                    renderRelevantChangeCount += 1;
                    break;
                        
                case nameof(Style):
                    var newStyle = (string?)item.Value;
                    
                    if (Style == null && (object?)item.Value == null || Style != null && Style.Equals(item.Value))
                        break;
                    
                    var previousStyle = Style;
                    Style = newStyle;
                    (current ?? (current = new Dictionary<string, object?>()))[nameof(Style)] = previousStyle;
                    renderRelevantChangeCount += 1;
                    break;
                        
            }
        }
        
        // The dictionary is created only when at least one parameter changed, so changes stays
        // null for a call with no changes.
        if (current is not null)
        {
            (changes ?? (changes = new Dictionary<int, Dictionary<string, object?>>()))[index] = current;
        }
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = default)
    {
        // Must give the same key that SetParametersAndTrackChanges used for this level.
        int index = previousIndex.HasValue ? previousIndex.GetValueOrDefault() + 1 : default;
        
        Dictionary<string, object?>? changedParameters = null;
        
        // A null changes dictionary or a missing key leaves changedParameters null, and that null
        // is what OnParametersChanged gets.
        changes?.TryGetValue(index, out changedParameters);
        
        OnParametersChanged(new RenbetiaParameterChanges(changedParameters));
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // A null variant class or Class leaves only extra spaces in the class list.
        builder.AddAttribute(1, "class", $"hexe-date-picker d-flex flex-row {_variantClass} {Class}");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex flex-column");

        // Header: current month / year and month navigation
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "hexe-date-picker-header d-flex flex-row justify-space-between");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "hexe-date-picker-header-current");

        builder.OpenElement(8, "span");
        // Clicking the month name opens the month view, and clicking the year opens the year view.
        builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeModeAsync(DatePickerMode.Months)));
        builder.OpenElement(10, "b");
        // The "MMMM" format gives the full month name in the current culture.
        builder.AddContent(11, _displayedDateRef.ToString("MMMM"));
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(12, "\r\n\r\n                ");

        builder.OpenElement(13, "span");
        builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeModeAsync(DatePickerMode.Years)));
        builder.AddContent(15, _displayedDateRef.Year);
        builder.CloseElement();

        builder.CloseElement();

        // Month navigation is hidden in the year view.
        if (_currentMode != DatePickerMode.Years)
        {
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "hexe-date-picker-header-navigation d-flex flex-row");

            builder.OpenComponent<HexeIconButton>(18);
            builder.AddComponentParameter(19, "Icon", new HexeIconName(HexeWellKnownIconType.ChevronLeft));
            builder.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create(this, () => NavigateToMonth(-1)));
            builder.CloseComponent();

            builder.AddMarkupContent(21, "\r\n\r\n                    ");

            builder.OpenComponent<HexeIconButton>(22);
            builder.AddComponentParameter(23, "Class", "ml-8");
            builder.AddComponentParameter(24, "Icon", new HexeIconName(HexeWellKnownIconType.ChevronRight));
            builder.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create(this, () => NavigateToMonth(1)));
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.CloseElement();

        builder.AddMarkupContent(26, "\r\n\r\n        ");

        // Content: days, months or years depending on the current mode
        builder.OpenElement(27, "div");
        // The class from GetTransitionClass changes between the two renders forced in
        // ChangeModeAsync.
        builder.AddAttribute(28, "class", $"hexe-date-picker-content animate__animated {GetTransitionClass()}");
        builder.AddAttribute(29, "style", "--animate-duration:250ms;");

        if (_currentMode == DatePickerMode.Days)
        {
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "hexe-date-picker-content-days-of-week d-flex flex-row");
            foreach (var dayOfWeek in _displayedDaysOfWeek)
            {
                builder.OpenElement(32, "span");
                builder.AddAttribute(33, "class", "hexe-date-picker-day-of-week");
                builder.AddContent(34, dayOfWeek);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "d-flex flex-column");
            // Iterates every row, so each of the DISPLAYED_WEEK_COUNT rows must already hold an
            // array.
            foreach (var week in _displayedDays)
            {
                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "class", "d-flex flex-row");
                foreach (var weekDate in week)
                {
                    builder.OpenElement(39, "div");
                    builder.AddAttribute(40, "class", GetDayClass(weekDate));
                    builder.AddAttribute(41, "style", DayStyle?.Invoke(weekDate));
                    // The lambda captures the loop variable, which is a fresh variable on each
                    // foreach iteration, so each cell passes its own date.
                    builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnDayClickInternal(weekDate)));
                    builder.OpenElement(43, "span");
                    // Day numbers are padded to two digits, so the 5th shows as "05".
                    builder.AddContent(44, weekDate.Day.ToString("00"));
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        else if (_currentMode == DatePickerMode.Months)
        {
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "d-flex flex-row flex-wrap gap-y-2");
            foreach (var month in _displayedMonths)
            {
                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", GetMonthClass(month.Index) + " flex-33");
                builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnMonthClickAsync(month.Index)));
                // Keying by month number matches cells to months across renders.
                builder.SetKey(month.Index);
                builder.AddContent(50, month.Value);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        else if (_currentMode == DatePickerMode.Years)
        {
            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "d-flex flex-column overflow-auto full-width");
            foreach (var year in _displayedYears)
            {
                builder.OpenElement(53, "span");
                // This id is the one ChangeModeAsync scrolls to after the year view opens.
                builder.AddAttribute(54, "id", $"hexe-date-picker-year-{year}");
                builder.AddAttribute(55, "class", GetYearClass(year));
                builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnYearClickAsync(year)));
                builder.SetKey(year);
                builder.AddContent(57, year);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(58, "\r\n\r\n    ");
        // Placed after the picker column, inside the root element; a null fragment adds nothing.
        builder.AddContent(59, AdditionalContent);

        builder.CloseElement();
    }

}
