using System.CodeDom.Compiler;
using System.Globalization;
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Dividers;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Popovers;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;
using Telvevan.Components.Typography;
using Telvevan.MVVM.Formatters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Inputs;

/// <summary>Time input range (from hour to hour).</summary>
[OptimizeSetParameters]
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public partial class
    HexeInputTimeRange : HexeInputComponentBase<Common.Models.TimeRange
>
{
    private string _startTimeInputText;
    private string _endTimeInputText;
    private HexePopover _startTimePopoverRef;
    private HexePopover _endTimePopoverRef;
    private bool _preventDefault;
    private readonly IStringLocalizer<Translations> _stringLocalizer;
    private readonly IClientApplicationConfiguration _applicationConfiguration;

    /// <summary />
    public HexeInputTimeRange(IStringLocalizer<Translations> stringLocalizer,
        IClientApplicationConfiguration applicationConfiguration)
    {
        InputElementId = ComponentHelper.CreateUniqueId("inptrng");
        _stringLocalizer = stringLocalizer;
        _applicationConfiguration = applicationConfiguration;
    }

    /// <summary>Placeholder for start time input.</summary>
    [Parameter]
    public string StartPlaceholder { get; set; }

    /// <summary>Placeholder for end time input.</summary>
    [Parameter]
    public string EndPlaceholder { get; set; }

    /// <summary>The format to use for the input when user types a value manually.</summary>
    [Parameter]
    public string Format { get; set; }

    /// <summary>Hide picker button.</summary>
    [Parameter]
    public bool HidePickerButton { get; set; }

    /// <inheritdoc />
    public override string InputElementId { get; }

    /// <inheritdoc />
    protected internal override void OnValueChanged()
    {
        _endTimeInputText = FormatTimeAsString(Value?.End);
        _startTimeInputText = FormatTimeAsString(Value?.Start);
    }

    /// <inheritdoc />
    protected override void OnPlaceholderChanged(string oldValue)
    {
        base.OnPlaceholderChanged(oldValue);

        if (string.IsNullOrEmpty(EndPlaceholder)) EndPlaceholder = Placeholder;
        if (string.IsNullOrEmpty(StartPlaceholder)) StartPlaceholder = Placeholder;
    }

    private void OnInputKeyDown(KeyboardEventArgs args, bool isEndTime)
    {
        _preventDefault = false;
        if (IsPickerAvailable())
        {
            var dateRangePickerRef = isEndTime ? _endTimePopoverRef : _startTimePopoverRef;

            if (args.Key == _applicationConfiguration.DefaultHotKeys.Close.KeyEventValue)
            {
                _preventDefault = true;
                dateRangePickerRef.Toggle(false);
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.LookupActivation.KeyEventValue)
            {
                _preventDefault = true;
                dateRangePickerRef.Toggle(true);
            }
        }

        RequireRender();
        StateHasChanged();
    }

    private async Task OnInputTextChangeAsync(string inputText, bool isEndTime)
    {
        if ((!isEndTime && _startTimeInputText == inputText) || (isEndTime && _endTimeInputText == inputText))
            return;

        ClearAdditionalValidationErrorMessage();

        inputText = inputText?.Replace(" ", null);

        TimeOnly? currentTime = isEndTime ? Value?.End : Value?.Start;

        var isTimeReset = false;
        if (DateTimeFormatter.TryParseString(inputText, out TimeOnly? time))
        {
            if (time == currentTime)
            {
                isTimeReset = true;
            }
        }
        else if (!currentTime.HasValue || !string.IsNullOrEmpty(inputText))
        {
            // Text that is not a time keeps and shows the held time again.
            time = currentTime;
            isTimeReset = true;
        }

        if (isTimeReset)
        {
            await Task.Yield();
            if (!isEndTime)
            {
                _startTimeInputText = string.Empty;
            }
            else
            {
                _endTimeInputText = string.Empty;
            }

            RequireRender();
            StateHasChanged();

            if (!isEndTime)
            {
                _startTimeInputText = FormatTimeAsString(time);
            }
            else
            {
                _endTimeInputText = FormatTimeAsString(time);
            }

            RequireRender();
            StateHasChanged();
        }

        InternalUpdateValue(time, isEndTime);
    }

    /// <summary>Format time as string.</summary>
    private string FormatTimeAsString(TimeOnly? value)
    {
        return !string.IsNullOrEmpty(Format)
            ? DateTimeFormatter.Format(value, Format, CultureInfo.CurrentCulture)
            : _applicationConfiguration.FormatTime(value);
    }

    /// <summary>Update time range.</summary>
    private void InternalTimePickerRangeValueChanged(TimeOnly? value, bool isEndTime)
    {
        ClearAdditionalValidationErrorMessage();
        InternalUpdateValue(value, isEndTime);

        if (value.HasValue && IsPickerAvailable())
        {
            if (!isEndTime)
            {
                _startTimePopoverRef.Toggle(false);
                _endTimePopoverRef.Toggle(true);
            }
            else
            {
                _endTimePopoverRef.Toggle(false);
                Focus(false);
            }
        }
    }

    private void InternalUpdateValue(TimeOnly? time, bool isEndTime)
    {
        Value ??= new TimeRange();

        var timeRange = Value;

        if (timeRange != null)
        {
            if (isEndTime)
            {
                timeRange = timeRange with { End = time };
            }
            else
            {
                timeRange = timeRange with { Start = time };
            }

            // No time left at all? Set to null
            if (!timeRange.Start.HasValue)
            {
                if (!timeRange.End.HasValue)
                    timeRange = null;
            }
        }

        ValueChanged.InvokeAsync(timeRange).AndForget();
    }

    private bool IsPickerAvailable()
    {
        return !HidePickerButton && !Disabled && !IsReadOnly;
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HexeInputContainer>(0);
        builder.AddComponentParameter(1, "ChildInputId", InputElementId);
        builder.AddComponentParameter(2, "Class", Class);
        builder.AddComponentParameter(3, "Style", Style);
        builder.AddComponentParameter(4, "Disabled", Disabled);
        builder.AddComponentParameter(5, "IsReadOnly", IsReadOnly);
        builder.AddComponentParameter(6, "Label", Label);
        builder.AddComponentParameter(7, "HelperText", HelperText);
        builder.AddComponentParameter(8, "FieldIdentifier", FieldIdentifier);
        builder.AddComponentParameter(9, "IsMandatory", IsMandatory);
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenElement(11, "input");
            contentBuilder.AddAttribute(12, "id", InputElementId);
            contentBuilder.AddAttribute(13, "type", "text");
            contentBuilder.AddAttribute(14, "class", "hexe-input-root");
            contentBuilder.AddAttribute(15, "placeholder", StartPlaceholder);
            contentBuilder.AddAttribute(16, "disabled", Disabled);
            contentBuilder.AddAttribute(17, "readonly", IsReadOnly);
            contentBuilder.AddAttribute(18, "tabindex", TabIndex);
            contentBuilder.AddAttribute(19, "value", _startTimeInputText);
            contentBuilder.AddAttribute(20, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
                EventHelper.AsNonRenderingEventHandler<ChangeEventArgs>(
                    new Func<ChangeEventArgs, Task>(args => OnInputTextChangeAsync(args.Value?.ToString(), false)))));
            contentBuilder.AddAttribute(21, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this,
                EventHelper.AsNonRenderingEventHandler<KeyboardEventArgs>(
                    new Action<KeyboardEventArgs>(args => OnInputKeyDown(args, false)))));
            contentBuilder.AddEventPreventDefaultAttribute(22, "onkeydown", _preventDefault);
            contentBuilder.CloseElement();

            if (IsPickerAvailable())
            {
                contentBuilder.OpenElement(23, "div");
                contentBuilder.AddAttribute(24, "id", InputElementId + "-start-time-range-picker");
                contentBuilder.AddAttribute(25, "style", "height: 100%");
                contentBuilder.CloseElement();
            }

            contentBuilder.OpenComponent<HexeIcon>(26);
            contentBuilder.AddComponentParameter(27, "Icon", new HexeIconName(HexeWellKnownIconType.ArrowRight));
            contentBuilder.CloseComponent();
            contentBuilder.AddMarkupContent(28, "\r\n\r\n    ");

            contentBuilder.OpenElement(29, "input");
            contentBuilder.AddAttribute(30, "type", "text");
            contentBuilder.AddAttribute(31, "class", "hexe-input-root");
            contentBuilder.AddAttribute(32, "placeholder", EndPlaceholder);
            contentBuilder.AddAttribute(33, "disabled", Disabled);
            contentBuilder.AddAttribute(34, "readonly", IsReadOnly);
            contentBuilder.AddAttribute(35, "tabindex", TabIndex);
            contentBuilder.AddAttribute(36, "value", _endTimeInputText);
            contentBuilder.AddAttribute(37, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
                EventHelper.AsNonRenderingEventHandler<ChangeEventArgs>(
                    new Func<ChangeEventArgs, Task>(args => OnInputTextChangeAsync(args.Value?.ToString(), true)))));
            contentBuilder.AddAttribute(38, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this,
                EventHelper.AsNonRenderingEventHandler<KeyboardEventArgs>(
                    new Action<KeyboardEventArgs>(args => OnInputKeyDown(args, true)))));
            contentBuilder.AddEventPreventDefaultAttribute(39, "onkeydown", _preventDefault);
            contentBuilder.CloseElement();

            if (IsPickerAvailable())
            {
                contentBuilder.OpenElement(40, "div");
                contentBuilder.AddAttribute(41, "id", InputElementId + "-end-time-range-picker");
                contentBuilder.OpenComponent<HexeIconButton>(42);
                contentBuilder.AddComponentParameter(43, "Class", "hexe-input-additional-icon-button");
                contentBuilder.AddComponentParameter(44, "Icon", new HexeIconName(HexeWellKnownIconType.Schedule));
                contentBuilder.AddComponentParameter(45, "OnClick",
                    EventCallback.Factory.Create(this, () => { _startTimePopoverRef.Toggle(true); }));
                contentBuilder.AddComponentParameter(46, "Disabled", Disabled || IsReadOnly);
                contentBuilder.AddComponentParameter(47, "TabIndex", (int?)-1);
                contentBuilder.CloseComponent();
                contentBuilder.CloseElement();
            }
        }));
        builder.AddComponentReferenceCapture(48, value => _inputContainerRef = (HexeInputContainer)value);
        builder.CloseComponent();

        if (IsPickerAvailable())
        {
            builder.OpenComponent<HexePopover>(49);
            builder.AddComponentParameter(50, "ReferenceElementId", InputElementId + "-start-time-range-picker");
            builder.AddComponentParameter(51, "Class", "hexe-elevation-3");
            builder.AddAttribute(52, "Content", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenElement(53, "div");
                contentBuilder.AddAttribute(54, "class", "d-flex justify-center p-8");
                contentBuilder.OpenComponent<HexeText>(55);
                contentBuilder.AddComponentParameter(56, "Type", HexeTextType.H5);
                contentBuilder.AddAttribute(57, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(58, (string)_stringLocalizer["StartTime"]);
                }));
                contentBuilder.CloseComponent();
                contentBuilder.CloseElement();
                contentBuilder.AddMarkupContent(59, "\r\n            ");
                contentBuilder.OpenComponent<HexeDivider>(60);
                contentBuilder.CloseComponent();
                contentBuilder.AddMarkupContent(61, "\r\n            ");
                contentBuilder.OpenComponent<HexeTimePicker>(62);
                contentBuilder.AddComponentParameter(63, "Value", Value?.Start);
                contentBuilder.AddComponentParameter(64, "ValueChanged", EventCallback.Factory.Create<TimeOnly?>(this,
                    new Action<TimeOnly?>(value => InternalTimePickerRangeValueChanged(value, false))));
                contentBuilder.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(65, value => _startTimePopoverRef = (HexePopover)value);
            builder.CloseComponent();

            builder.OpenComponent<HexePopover>(66);
            builder.AddComponentParameter(67, "ReferenceElementId", InputElementId + "-end-time-range-picker");
            builder.AddComponentParameter(68, "Class", "hexe-elevation-3");
            builder.AddAttribute(69, "Content", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenElement(70, "div");
                contentBuilder.AddAttribute(71, "class", "d-flex justify-center p-8");
                contentBuilder.OpenComponent<HexeText>(72);
                contentBuilder.AddComponentParameter(73, "Type", HexeTextType.H5);
                contentBuilder.AddAttribute(74, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(75, (string)_stringLocalizer["EndTime"]);
                }));
                contentBuilder.CloseComponent();
                contentBuilder.CloseElement();
                contentBuilder.AddMarkupContent(76, "\r\n            ");
                contentBuilder.OpenComponent<HexeDivider>(77);
                contentBuilder.CloseComponent();
                contentBuilder.AddMarkupContent(78, "\r\n            ");
                contentBuilder.OpenComponent<HexeTimePicker>(79);
                contentBuilder.AddComponentParameter(80, "Value", Value?.End);
                contentBuilder.AddComponentParameter(81, "ValueChanged", EventCallback.Factory.Create<TimeOnly?>(this,
                    new Action<TimeOnly?>(value => InternalTimePickerRangeValueChanged(value, true))));
                contentBuilder.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(82, value => _endTimePopoverRef = (HexePopover)value);
            builder.CloseComponent();
        }
    }
}
