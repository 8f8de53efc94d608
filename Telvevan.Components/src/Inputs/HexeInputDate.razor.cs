/*
 * Date input component that keeps a text box and a nullable DateOnly value in step, with an
 * optional popover calendar. Typed text has its spaces removed and is parsed; the result is either
 * raised through ValueChanged or rejected by redisplaying the current value in its configured
 * format. Picker selections are raised the same way and close the popover. When the value changes,
 * OnValueChanged reformats the text and adds a validation message for a disabled or out-of-range
 * day. BuildRenderTree captures the popover reference, which the keyboard and picker handlers use
 * only while IsPickerAvailable holds.
 */
using System.Globalization;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Popovers;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Formatters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Inputs
{
    [OptimizeSetParameters]
    public partial class HexeInputDate : HexeInputComponentBase<DateOnly?>
    {
        /// <summary>
        /// Text bound to the input's value attribute; it follows Value after each value change and
        /// is briefly set to empty to force the browser to redisplay it.
        /// </summary>
        private string? _inputText;
        /// <summary>
        /// Set only when the popover is rendered, so every use goes through IsPickerAvailable or
        /// through the button that exists only in that case.
        /// </summary>
        private HexePopover? _popoverRef;
        /// <summary>
        /// Read by BuildRenderTree for the onkeydown preventDefault flag, so the browser default is
        /// suppressed only for the close and lookup hotkeys.
        /// </summary>
        private bool _preventDefault;

        /// <summary>
        /// Id of the div around the calendar button, which is also passed as the popover's
        /// ReferenceElementId to anchor the popover.
        /// </summary>
        private readonly string _datePickerRefElementId;
        private readonly IStringLocalizer<Translations> _stringLocalizer;
        private readonly IClientApplicationConfiguration _applicationConfiguration;

        /// <summary>
        /// Formato di presentazione del valore nell’input. Se valorizzato,
        /// sovrascrive il formato predefinito del "ClientApplicationConfiguration".
        /// </summary>
        [Parameter] public string? Format { get; set; }

        /// <summary>
        /// Imposta se i giorni nel widget del DatePicker devono essere disabilitati (non cliccabili) o meno.
        /// </summary>
        [Parameter] public Func<DateOnly, bool>? IsDayDisabled { get; set; }

        /// <summary>
        /// Data minima selezionabile sul widget del DatePicker.
        /// </summary>
        [Parameter] public DateOnly? MinDate { get; set; }

        /// <summary>
        /// Data massima selezionabile sul widget del DatePicker.
        /// </summary>
        [Parameter] public DateOnly? MaxDate { get; set; }

        /// <summary>
        /// Indica se non visualizzare il calendario con cui l'utente può impostare la data interattivamente.
        /// </summary>
        [Parameter] public bool HidePickerButton { get; set; }

        public override string InputElementId { get; } = ComponentHelper.CreateUniqueId("inpdat");

        public HexeInputDate(IStringLocalizer<Translations> stringLocalizer, IClientApplicationConfiguration applicationConfiguration)
        {
            _stringLocalizer = stringLocalizer;
            _applicationConfiguration = applicationConfiguration;

            // The property initializer runs before the constructor body, so InputElementId already
            // holds its unique id here.
            _datePickerRefElementId = InputElementId + "-date-picker";
        }

        protected internal override void OnValueChanged()
        {
            // The text is rebuilt from the value first, so the input shows the newly set value
            // even when a validation message follows.
            _inputText = FormatValueAsString(Value);
            if (Value.HasValue)
            {
                // A disabled or out-of-range date is kept as the value; only an extra validation
                // message is added.
                if (IsDayDisabledInternal(Value.Value))
                {
                    AddAdditionalValidationErrorMessage(_stringLocalizer["Data non valida"]);
                }
            }
        }

        private string? FormatValueAsString(DateOnly? value)
        {
            // An empty Format counts as unset and falls back to the application's date format.
            if (!string.IsNullOrEmpty(Format))
            {
                return DateTimeFormatter.Format(value, Format, CultureInfo.CurrentCulture);
            }

            return _applicationConfiguration.FormatDate(value);
        }

        /// <summary>
        /// Example: with Value holding date D, text that parses to D is reset and redisplayed, and
        /// text that parses to another date E raises ValueChanged with E.
        /// </summary>
        private async ValueTask TrySetValueFromStringAsync(string? value)
        {
            // The value is left unchanged, and the text reset, when the text fails to parse while
            // the value is empty or the text is not empty, when it parses to empty while the value
            // is empty, or when it parses to the same date already held. Empty text with a
            // non-empty value falls through and raises ValueChanged with an empty value.
            if (DateTimeFormatter.TryParseString(value, out DateOnly? parsedValue) == false && (Value == null || !string.IsNullOrEmpty(value)) ||
                (parsedValue == null && Value == null) ||
                (parsedValue != null && Value != null && parsedValue.Value == Value.Value))
            {
                // Make sure the input always shows the right value onblur:
                //  [1] short delay (to make StateHasChanged happen twice)
                //  [2] first reset the input value (producing a UI change)
                //  [3] then redisplay the value as asked by the user
                await Task.Yield();
                // The change handler is wrapped as non-rendering, so each render here is requested
                // explicitly with RequireRender and StateHasChanged.
                _inputText = string.Empty;
                RequireRender();
                StateHasChanged();
                // This redisplays the current value in the configured format.
                _inputText = FormatValueAsString(Value);
                RequireRender();
                StateHasChanged();
                return;
            }

            // Not awaited, so the handler returns without waiting for the parent to process the
            // new date.
            ValueChanged.InvokeAsync(parsedValue).AndForget(); // don't await
        }

        private async Task OnInputTextChangeAsync(ChangeEventArgs args)
        {
            var newValue = (string?)args.Value;
            // Raw text equal to what is already displayed means nothing changed, so no parse or
            // message reset takes place.
            if (_inputText == newValue) // No change happened
            {
                return;
            }

            // Clears the message from an earlier disabled day before the new text is evaluated.
            ClearAdditionalValidationErrorMessage();
            // Only space characters are removed, so a value typed with spaces between its parts
            // can still parse.
            await TrySetValueFromStringAsync(newValue?.Replace(" ", null));
        }

        private void OnInputKeyDown(KeyboardEventArgs args)
        {
            // Reset on every key so that only the two hotkeys below set the flag.
            _preventDefault = false;
            if (IsPickerAvailable())
            {
                // The Close hotkey closes the popover and the LookupActivation hotkey opens it;
                // neither applies when the picker is hidden, disabled or read-only.
                if (args.Key == _applicationConfiguration.DefaultHotKeys.Close.KeyEventValue)
                {
                    _preventDefault = true;
                    _popoverRef!.Toggle(false);
                }
                else if (args.Key == _applicationConfiguration.DefaultHotKeys.LookupActivation.KeyEventValue)
                {
                    _preventDefault = true;
                    _popoverRef!.Toggle(true);
                }
            }

            // A render is requested even when no hotkey matched, so the reset flag also reaches
            // the rendered attribute.
            RequireRender();
            StateHasChanged();
        }

        private void InternalDatePickerValueChanged(DateOnly? value)
        {
            ClearAdditionalValidationErrorMessage();
            ValueChanged.InvokeAsync(value).AndForget(); // don't await
            // Clearing the date in the picker leaves the popover open; choosing a date closes it
            // and moves focus to the input.
            if (value != null && IsPickerAvailable())
            {
                _popoverRef!.Toggle(false);
                Focus(false);
            }
        }

        private bool IsDayDisabledInternal(DateOnly day)
        {
            // The caller's callback is checked first; MinDate and MaxDate are inclusive. Example:
            // with MinDate equal to the day, MinDate > day is false, so the day is allowed.
            if (IsDayDisabled?.Invoke(day) == true)
            {
                return true;
            }
            else
            {
                if (MinDate != null && MinDate > day)
                {
                    return true;
                }
                if (MaxDate != null && MaxDate < day)
                {
                    return true;
                }
                return false;
            }
        }

        private bool IsPickerAvailable()
        {
            return !HidePickerButton && !Disabled && !IsReadOnly;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed constants so the renderer can diff frames; the
            // conditional blocks use their own numbers so they don't collide with others.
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
                contentBuilder.AddAttribute(15, "placeholder", Placeholder);
                contentBuilder.AddAttribute(16, "disabled", Disabled);
                contentBuilder.AddAttribute(17, "readonly", IsReadOnly);
                // Cast to object? so a null TabIndex is passed as a null attribute value, which
                // Blazor leaves out of the element.
                contentBuilder.AddAttribute(18, "tabindex", (object?)TabIndex);
                contentBuilder.AddAttribute(19, "value", _inputText);
                // onchange fires when the edit is committed, such as on blur, not on every
                // keystroke, so parsing runs once per edit.
                contentBuilder.AddAttribute(20, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, EventHelper.AsNonRenderingEventHandler<ChangeEventArgs>(new Func<ChangeEventArgs, Task>(OnInputTextChangeAsync))));
                contentBuilder.AddAttribute(21, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, EventHelper.AsNonRenderingEventHandler<KeyboardEventArgs>(new Action<KeyboardEventArgs>(OnInputKeyDown))));
                // Uses the flag from the latest render, which OnInputKeyDown updates by
                // re-rendering.
                contentBuilder.AddEventPreventDefaultAttribute(22, "onkeydown", _preventDefault);
                contentBuilder.CloseElement();
                if (IsPickerAvailable())
                {
                    contentBuilder.OpenElement(23, "div");
                    contentBuilder.AddAttribute(24, "id", _datePickerRefElementId);
                    contentBuilder.OpenComponent<HexeIconButton>(25);
                    contentBuilder.AddComponentParameter(26, "Class", "hexe-input-additional-icon-button");
                    contentBuilder.AddComponentParameter(27, "Icon", new HexeIconName(HexeWellKnownIconType.CalendarMonth));
                    contentBuilder.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create(this, new Action(() =>
                    {
                        _popoverRef!.Toggle(true);
                    })));
                    // A TabIndex of -1 keeps the button out of the tab order; from the keyboard
                    // the calendar opens through the LookupActivation hotkey.
                    contentBuilder.AddComponentParameter(29, "TabIndex", (int?)-1);
                    contentBuilder.CloseComponent();
                    contentBuilder.CloseElement();
                }
            }));
            builder.AddComponentReferenceCapture(30, value => _inputContainerRef = (HexeInputContainer)value);
            builder.CloseComponent();

            // The popover is rendered after the container, under the same availability check as
            // the button that references it.
            if (IsPickerAvailable())
            {
                builder.OpenComponent<HexePopover>(31);
                builder.AddComponentParameter(32, "ReferenceElementId", _datePickerRefElementId);
                builder.AddComponentParameter(33, "Placement", (HexePopoverPlacementType?)HexePopoverPlacementType.BottomEnd);
                builder.AddComponentParameter(34, "Class", "hexe-elevation-3");
                builder.AddAttribute(35, "Content", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenComponent<HexeDatePicker>(36);
                    // The picker gets the same MinDate, MaxDate and IsDayDisabled used by
                    // IsDayDisabledInternal for typed values, so both paths share the same limits.
                    contentBuilder.AddComponentParameter(37, "Value", Value);
                    contentBuilder.AddComponentParameter(38, "ValueChanged", EventCallback.Factory.Create<DateOnly?>(this, new Action<DateOnly?>(InternalDatePickerValueChanged)));
                    contentBuilder.AddComponentParameter(39, "MinDate", MinDate);
                    contentBuilder.AddComponentParameter(40, "MaxDate", MaxDate);
                    contentBuilder.AddComponentParameter(41, "IsDayDisabled", IsDayDisabled);
                    contentBuilder.CloseComponent();
                }));
                // Captures the popover instance for the Toggle calls made by the hotkey, button
                // and picker handlers.
                builder.AddComponentReferenceCapture(42, value => _popoverRef = (HexePopover)value);
                builder.CloseComponent();
            }
        }
    }
}
