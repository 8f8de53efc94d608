/*
 * Edits a date range through two text boxes, one for the start and one for the end, plus an
 * optional popover range picker. Typed text is parsed in OnInputTextChangeAsync, merged into a new
 * range made with a with expression, and sent out through ValueChanged; picker selections go out
 * the same way. When Value changes, OnValueChanged rewrites both box texts from it and reruns
 * validation. Validation flags the range if any day in it, or either end, falls outside MinDate
 * and MaxDate or is rejected by IsDayDisabled. The picker button, the popover and the open and
 * close hotkeys are active only while IsPickerAvailable holds, and _popoverRef is set only once
 * the popover has rendered.
 */
using Telvevan.Common.Helpers;
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Extensions;
using Telvevan.Components.Icons;
using Telvevan.Components.Popovers;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Formatters;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Inputs;

[OptimizeSetParameters]
public partial class HexeInputDateRange : HexeInputComponentBase<DateRange>
{
	#region Parameters

	[Parameter]
	public string? StartPlaceholder { get; set; }

	[Parameter]
	public string? EndPlaceholder { get; set; }

	[Parameter]
	public bool StartDisabled { get; set; }

	[Parameter]
	public bool EndDisabled { get; set; }

	[Parameter]
	public string? Format { get; set; }

	[Parameter]
	public bool HidePickerButton { get; set; }

	[Parameter]
	public Func<DateOnly, bool>? IsDayDisabled { get; set; }

	[Parameter]
	public DateOnly? MinDate { get; set; }

	[Parameter]
	public DateOnly? MaxDate { get; set; }

	[Parameter]
	public List<HexeDateRangePickerSuggestion>? Suggestions { get; set; }

	/// <summary>
	/// The bounds decide validity even when Value stays the same, so a change to MinDate or MaxDate
	/// reruns validation on the current range.
	/// </summary>
	[ObserveParameterChange(nameof(MinDate), nameof(MaxDate))]
	private void OnParametersChanged()
	{
		ValidateInputValue();
	}

	#endregion Parameters

	#region Not Parameters

	/// <summary>
	/// The property initializer runs before the constructor body, so the id already exists when the
	/// picker reference id is built from it. Only the start box gets this id.
	/// </summary>
	public override string? InputElementId { get; } = Helpers.ComponentHelper.CreateUniqueId("inpdtrng");

	#endregion Not Parameters

	#region Injections

	public HexeInputDateRange(IStringLocalizer<Translations> stringLocalizer, IClientApplicationConfiguration applicationConfiguration)
	{
		_stringLocalizer = stringLocalizer;
		_applicationConfiguration = applicationConfiguration;
		_dateRangePickerRefElementId = $"{InputElementId}-date-range-picker";
	}

	#endregion Injections

	#region Methods

	protected internal override void OnValueChanged()
	{
		_endDateInputText = FormatDateAsString(Value?.End);
		_startDateInputText = FormatDateAsString(Value?.Start);
		ValidateInputValue();
	}

	/// <summary>
	/// An empty or null StartPlaceholder or EndPlaceholder falls back to the shared Placeholder,
	/// while one set explicitly is kept.
	/// </summary>
	protected override void OnPlaceholderChanged(string? oldValue)
	{
		base.OnPlaceholderChanged(oldValue);

		if (string.IsNullOrEmpty(EndPlaceholder))
		{
			EndPlaceholder = Placeholder;
		}

		if (string.IsNullOrEmpty(StartPlaceholder))
		{
			StartPlaceholder = Placeholder;
		}
	}

	/// <summary>
	/// The Close key closes the popover and the LookupActivation key opens it. _preventDefault is
	/// shared by both boxes and is rendered as the keydown prevent-default flag.
	/// </summary>
	private void OnInputKeyDown(KeyboardEventArgs args)
	{
		_preventDefault = false;

		if (IsPickerAvailable())
		{
			if (args.Key == _applicationConfiguration.DefaultHotKeys.Close.KeyEventValue)
			{
				_preventDefault = true;

				_popoverRef.Toggle(false);
			}

			else if (args.Key == _applicationConfiguration.DefaultHotKeys.LookupActivation.KeyEventValue)
			{
				_preventDefault = true;

				_popoverRef.Toggle(true);
			}
		}

		// The handler is wrapped as non-rendering, so the render is asked for here.
		RequireRender();
		StateHasChanged();
	}

	/// <summary>
	/// The text is compared with the stored box text before any work is done, so a change event
	/// that carries the same text as that box does nothing.
	/// </summary>
	private async ValueTask OnInputTextChangeAsync(string? inputText, bool isEndDate)
	{
		if ((isEndDate || _startDateInputText != inputText) && (!isEndDate || _endDateInputText != inputText))
		{
			ClearAdditionalValidationErrorMessage();
			// Spaces anywhere in the text are dropped before parsing.
			inputText = inputText?.Replace(" ", null);
			var currentValue = isEndDate ? Value?.End : Value?.Start;

			DateOnly? newValue = null;

			// The box is reset when the parsed date equals the current value, or when the text
			// does not parse and there was no value or the text is not empty. In both cases
			// newValue is the current value and ValueChanged carries no change, so nothing else
			// would rewrite the box text.
			var mustBeCleared = false;
			if (DateTimeFormatter.TryParseString(inputText, out newValue))
			{
				if (newValue == currentValue)
				{
					mustBeCleared = true;
				}
			}
			else if (currentValue.HasValue == false || !string.IsNullOrEmpty(inputText))
			{
				newValue = currentValue;
				mustBeCleared = true;
			}

			// The text is set to empty and rendered before the formatted value is set and rendered
			// again. If only the formatted value were set and it equalled the stored text, the
			// render diff would see no change and the browser would keep the typed text.
			if (mustBeCleared)
			{
				// Yielding lets the change event finish before the two renders below.
				await Task.Yield();

				if (!isEndDate)
				{
					_startDateInputText = string.Empty;
				}
				else
				{
					_endDateInputText = string.Empty;
				}

				RequireRender();
				StateHasChanged();

				if (!isEndDate)
				{
					// For unparsable text newValue is the current value here, so the box shows it
					// again rather than the rejected input.
					_startDateInputText = FormatDateAsString(newValue);
				}
				else
				{
					_endDateInputText = FormatDateAsString(newValue);
				}

				RequireRender();
				StateHasChanged();
			}

			// A missing range is created here so that the with expressions below have a record to
			// copy.
			Value ??= new();
			var updatedValue = Value;

			if (updatedValue is not null)
			{
				if (isEndDate)
				{
					updatedValue = updatedValue with { End = newValue };
				}
				else
				{
					updatedValue = updatedValue with { Start = newValue };
				}

				// Clearing the only filled end yields no range rather than a range with both ends
				// empty.
				if (updatedValue.Start is null && updatedValue.End is null)
				{
					updatedValue = null;
				}
			}

			// The callback is started without being awaited.
			ValueChanged.InvokeAsync(updatedValue).AndForget();
		}
	}

	/// <summary>
	/// A non-empty Format is applied with the current culture. Otherwise the application
	/// configuration formats the date. A null date is passed on as it is in both cases.
	/// </summary>
	private string? FormatDateAsString(DateOnly? value)
	{
		if (!string.IsNullOrEmpty(Format))
		{
			return DateTimeFormatter.Format(value, Format, System.Globalization.CultureInfo.CurrentCulture);
		}
		else
		{
			return _applicationConfiguration.FormatDate(value);
		}
	}

	/// <summary>
	/// A pick is sent out at once. The popover closes and focus returns only when both ends are
	/// set, the range's IsValid returns true and the picker is available, so picking only the first
	/// end leaves the popover open.
	/// </summary>
	private void InternalDatePickerRangeValueChanged(DateRange value)
	{
		ClearAdditionalValidationErrorMessage();
		ValueChanged.InvokeAsync(value).AndForget();

		if (value?.IsValid() == true && value.HasBothValues && IsPickerAvailable())
		{
			_popoverRef.Toggle(false);
			Focus(false);
		}
	}

	/// <summary>
	/// Any earlier extra error is cleared first, so a range that is now valid loses its message.
	/// </summary>
	private void ValidateInputValue()
	{
		ClearAdditionalValidationErrorMessage();
		bool isValid = true;

		if (Value is not null)
		{
			if (Value.Start.HasValue && Value.End.HasValue)
			{
				// With both ends set, every date from Start to End is checked. For example, if
				// MaxDate falls two days before End, those later days fail and the whole range is
				// flagged.
				if (!Value.IsValid() || Value.Start.Value.EnumerateDates(Value.End.Value, true, true).Any(IsDayDisabledInternal))
				{
					isValid = false;
				}
			}
		}
		// Each end that is set is also checked on its own, which covers a range with only one end
		// filled.
		if (Value?.Start is not null || Value?.End is not null)
		{
			if (Value?.Start is not null)
			{
				if (IsDayDisabledInternal(Value.Start.Value))
				{
					isValid = false;
				}
			}

			if (Value?.End is not null)
			{
				if (IsDayDisabledInternal(Value.End.Value))
				{
					isValid = false;
				}
			}
		}

		if (!isValid)
		{
			AddAdditionalValidationErrorMessage(_stringLocalizer["InvalidRangeDate"].Value);
		}
	}

	/// <summary>
	/// A day is disabled if the callback rejects it or if it lies strictly outside the bounds. A
	/// day equal to MinDate or MaxDate is allowed.
	/// </summary>
	private bool IsDayDisabledInternal(DateOnly day)
	{
		if (IsDayDisabled?.Invoke(day) == true)
		{
			return true;
		}

		if (MinDate.HasValue && MinDate > day)
		{
			return true;
		}

		if (MaxDate.HasValue && MaxDate < day)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// This is the only guard before _popoverRef is used, since the popover and its reference are
	/// created only while it holds.
	/// </summary>
	private bool IsPickerAvailable()
	{
		return HidePickerButton == false && Disabled == false && IsReadOnly == false;
	}

	/// <summary>
	/// The sequence numbers are fixed per source position and must stay unique and constant. If a
	/// number is reused or shifted, the render diff pairs the wrong nodes.
	/// </summary>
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
			// Only the start box carries InputElementId, so the container's ChildInputId points at
			// it.
			contentBuilder.AddAttribute(15, "placeholder", StartPlaceholder);
			contentBuilder.AddAttribute(16, "disabled", Disabled || StartDisabled);
			contentBuilder.AddAttribute(17, "readonly", IsReadOnly);
			contentBuilder.AddAttribute(18, "tabindex", TabIndex);
			contentBuilder.AddAttribute(19, "value", _startDateInputText);
			contentBuilder.AddAttribute(20, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
				Helpers.EventHelper.AsNonRenderingEventHandler<ChangeEventArgs>(async args => await OnInputTextChangeAsync(args.Value?.ToString(), false))));
			contentBuilder.AddAttribute(21, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this,
				Helpers.EventHelper.AsNonRenderingEventHandler<KeyboardEventArgs>(OnInputKeyDown)));
			contentBuilder.AddEventPreventDefaultAttribute(22, "onkeydown", _preventDefault);
			contentBuilder.CloseElement();
			contentBuilder.AddMarkupContent(23, "\r\n\r\n    ");
			contentBuilder.OpenComponent<HexeIcon>(24);
			contentBuilder.AddComponentParameter(25, "Icon", new HexeIconName(HexeWellKnownIconType.ArrowRight));
			contentBuilder.CloseComponent();
			contentBuilder.AddMarkupContent(26, "\r\n\r\n    ");
			contentBuilder.OpenElement(27, "input");
			contentBuilder.AddAttribute(28, "type", "text");
			contentBuilder.AddAttribute(29, "class", "hexe-input-root");
			contentBuilder.AddAttribute(30, "placeholder", EndPlaceholder);
			contentBuilder.AddAttribute(31, "disabled", Disabled || EndDisabled);
			contentBuilder.AddAttribute(32, "readonly", IsReadOnly);
			contentBuilder.AddAttribute(33, "tabindex", TabIndex);
			contentBuilder.AddAttribute(34, "value", _endDateInputText);
			contentBuilder.AddAttribute(35, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
				Helpers.EventHelper.AsNonRenderingEventHandler<ChangeEventArgs>(async args => await OnInputTextChangeAsync(args.Value?.ToString(), true))));
			contentBuilder.AddAttribute(36, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this,
				Helpers.EventHelper.AsNonRenderingEventHandler<KeyboardEventArgs>(OnInputKeyDown)));
			contentBuilder.AddEventPreventDefaultAttribute(37, "onkeydown", _preventDefault);
			contentBuilder.CloseElement();

			// The wrapping div carries the id that the popover uses as its anchor element.
			if (IsPickerAvailable())
			{
				contentBuilder.OpenElement(38, "div");
				contentBuilder.AddAttribute(39, "id", _dateRangePickerRefElementId);
				contentBuilder.OpenComponent<HexeIconButton>(40);
				contentBuilder.AddComponentParameter(41, "Class", "hexe-input-additional-icon-button");
				contentBuilder.AddComponentParameter(42, "Icon", new HexeIconName(HexeWellKnownIconType.CalendarMonth));
				contentBuilder.AddComponentParameter(43, "OnClick", EventCallback.Factory.Create(this, () => _popoverRef.Toggle(true)));
				contentBuilder.AddComponentParameter(44, "Disabled", Disabled || IsReadOnly);
				// A tab index of -1 keeps the calendar button out of the tab order, so tabbing
				// moves between the two boxes.
				contentBuilder.AddComponentParameter(45, "TabIndex", (int?)-1);
				contentBuilder.CloseComponent();
				contentBuilder.CloseElement();
			}
		}));
		builder.AddComponentReferenceCapture(46, value => _inputContainerRef = (HexeInputContainer)value);
		builder.CloseComponent();

		if (IsPickerAvailable())
		{
			builder.OpenComponent<HexePopover>(47);
			builder.AddComponentParameter(48, "ReferenceElementId", _dateRangePickerRefElementId);
			builder.AddComponentParameter(49, "Placement", (HexePopoverPlacementType?)HexePopoverPlacementType.BottomEnd);
			builder.AddComponentParameter(50, "Class", "hexe-elevation-3");
			builder.AddAttribute(51, "Content", (RenderFragment)(popoverBuilder =>
			{
				popoverBuilder.OpenComponent<HexeDateRangePicker>(52);
				// The picker edits the same Value, and its changes return through
				// InternalDatePickerRangeValueChanged.
				popoverBuilder.AddComponentParameter(53, "Value", Value);
				popoverBuilder.AddComponentParameter(54, "ValueChanged", EventCallback.Factory.Create<DateRange>(this, InternalDatePickerRangeValueChanged));
				popoverBuilder.AddComponentParameter(55, "MinDate", MinDate);
				popoverBuilder.AddComponentParameter(56, "MaxDate", MaxDate);
				popoverBuilder.AddComponentParameter(57, "StartDisabled", StartDisabled);
				popoverBuilder.AddComponentParameter(58, "EndDisabled", EndDisabled);
				popoverBuilder.AddComponentParameter(59, "Suggestions", Suggestions);
				popoverBuilder.AddComponentParameter(60, "IsDayDisabled", IsDayDisabled);
				popoverBuilder.CloseComponent();
			}));
			builder.AddComponentReferenceCapture(61, value => _popoverRef = (HexePopover)value);
			builder.CloseComponent();
		}
	}

	#endregion Methods

	#region Fields

	/// <summary>
	/// This holds the start box's shown text, which can differ from Value.Start while the user is
	/// typing. It is rewritten from Value in OnValueChanged.
	/// </summary>
	private string? _startDateInputText;
	private string? _endDateInputText;
	/// <summary>
	/// This stays null until the popover has rendered, and it is not updated after the popover is
	/// removed.
	/// </summary>
	private HexePopover _popoverRef;
	private bool _preventDefault;
	private readonly string _dateRangePickerRefElementId;

	private readonly IStringLocalizer<Translations> _stringLocalizer;
	private readonly IClientApplicationConfiguration _applicationConfiguration;
	private int? _oldSuggestionsCount;

	#endregion Fields
}
