/*
 * Renders a time entry for a nullable TimeOnly: a text box that shows the value in Format, which
 * is HH:mm unless the parent sets one, and, when the field is editable, an icon button that opens
 * a popover holding a HexeTimePicker. Typed text is parsed in TrySetValueFromStringAsync and
 * raised through ValueChanged, and text that leaves the value unchanged is replaced by the
 * formatted held value. Picking a time in the popover raises ValueChanged, closes the popover for
 * a non-null time and refocuses the field. The Close and LookupActivation hot keys from the client
 * configuration close or open the popover, and Format is the only parameter tracked at this level.
 */
using Telvevan.Components.Buttons;
using Telvevan.Components.Extensions;
using Telvevan.Components.Popovers;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Formatters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.ComponentModel;
using System.Globalization;
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;

namespace Telvevan.Components.Inputs;

[OptimizeSetParameters]
public class HexeInputTime : HexeInputComponentBase<TimeOnly?>
{
    /// <summary>
    /// Text currently shown in the input; OnValueChanged sets it to Value formatted with Format and
    /// the current culture.
    /// </summary>
    private string? _inputText;
    /// <summary>
    /// Filled by the reference capture in BuildRenderTree, so it is null until the first render has
    /// run.
    /// </summary>
    private HexePopover? _popoverRef;
    /// <summary>
    /// Rendered as the input's onkeydown preventDefault flag; OnInputKeyDown sets it true only for
    /// the two popover hot keys.
    /// </summary>
    private bool _preventDefault;

    /// <summary>
    /// Supplies the hot key values that OnInputKeyDown compares with KeyboardEventArgs.Key.
    /// </summary>
    private readonly IClientApplicationConfiguration _applicationConfiguration;
#pragma warning disable BL0007
    /// <summary>
    /// Set true in the constructor so the first parameter set is tracked; after that it follows the
    /// same cycle as in SetParametersAsync.
    /// </summary>
    private bool _trackParameterChanges;
#pragma warning restore BL0007

    public HexeInputTime(IClientApplicationConfiguration applicationConfiguration)
    {
        // Applied before any parameter set, so a parent that does not pass Format keeps HH:mm.
        Format = "HH:mm";
        InputElementId = ComponentHelper.CreateUniqueId("inptim");
        _applicationConfiguration = applicationConfiguration;

        _trackParameterChanges = true;
    }

    [Parameter] public string Format { get; set; }

    public override string InputElementId { get; }

    protected internal override void OnValueChanged()
    {
        _inputText = FormatValueAsString(Value);
    }

    private string FormatValueAsString(TimeOnly? value)
    {
        return DateTimeFormatter.Format(value, Format, CultureInfo.CurrentCulture);
    }

    private async ValueTask TrySetValueFromStringAsync(string? value)
    {
        // Handles typed text that leaves Value unchanged: it parses to the current value, or fails
        // to parse while Value is null or the text is not empty. The field is then rewritten so
        // the display matches the normalised form of the held value.
        if (DateTimeFormatter.TryParseString(value, out TimeOnly? parsedValue)
            ? Value == parsedValue
            : !Value.HasValue || !string.IsNullOrEmpty(value))
        {
            // When the parse fails, the held value replaces whatever the parse produced. For
            // example, with Value 09:30 and text "abc", the box is rewritten to 09:30 and 09:30 is
            // raised again.
            parsedValue = Value;

            // Yielding lets OnInputTextChangeAsync return to its caller before the two renders
            // below run.
            await Task.Yield();

            // The empty pass is needed because _inputText may already equal the formatted value.
            // With Value 09:30 and typed "9:30", rendering "09:30" alone would match the last
            // render and send no update, which would leave "9:30" in the box.
            _inputText = string.Empty;
            RequireRender();
            StateHasChanged();

            _inputText = FormatValueAsString(parsedValue);
            RequireRender();
            StateHasChanged();
        }

        // ValueChanged is raised without awaiting, also after the reset above, in which case the
        // held value is passed on; empty text with a held value passes on null.
        ValueChanged.InvokeAsync(parsedValue).AndForget();
    }

    private async Task OnInputTextChangeAsync(ChangeEventArgs args)
    {
        var inputText = (string?)args.Value;

        // Unchanged text returns early and leaves any extra validation message in place.
        if (_inputText == inputText)
        {
            return;
        }

        // The extra validation message is cleared before parsing, so a message about earlier text
        // is removed once new text arrives.
        ClearAdditionalValidationErrorMessage();
        
        await TrySetValueFromStringAsync(inputText);
    }

    private void OnInputKeyDown(KeyboardEventArgs args)
    {
        // Reset on every key press, so a key that is not a hot key renders with preventDefault off
        // again.
        _preventDefault = false;

        // Hot keys act only while the field is editable; otherwise the flag stays false.
        if (Disabled == false && IsReadOnly == false)
        {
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

        // The render requested here carries the new _preventDefault value to the element.
        RequireRender();
        StateHasChanged();
    }

    private void InternalTimePickerValueChanged(TimeOnly? value)
    {
        ClearAdditionalValidationErrorMessage();
        // Raised without awaiting, the same way as on the typed-text path.
        ValueChanged.InvokeAsync(value).AndForget();

        // A null pick leaves the popover open; any time value closes it.
        if (value.HasValue)
        {
            _popoverRef!.Toggle(false);
        }

        Focus(false);
    }

    // Optimized & source-generated override of ComponentBase.SetParametersAsync.
    // Note, this method is called frequently, so it needs to be as efficient as possible.
    // Changing input values are tracked in an efficient way that is still as simple as possible for component users.
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task>? invokeObserveParameterChangeMethodsTasks = null;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object?>>? changes = null;
            var renderRelevantChangeCount = 0;
            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);

            // The first set always requests a render; later sets request one only when a tracked
            // value changed at some level.
            if (!IsInitialized || renderRelevantChangeCount > 0)
            {
                RequireRender();
            }

            InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
        }

        await base.SetParametersAsync(parameters);

        _trackParameterChanges = true;

        if (invokeObserveParameterChangeMethodsTasks is not null)
        {
            var parameterChangesTask = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);

            // Only a pending or faulted task is awaited; a faulted one rethrows before
            // StateHasChanged.
            if (parameterChangesTask.Status != TaskStatus.RanToCompletion && parameterChangesTask.Status != TaskStatus.Canceled)
            {
                await parameterChangesTask;
                StateHasChanged();
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        // Determine the index of the current hierarchical level.
        var index = previousIndex.HasValue ? previousIndex.Value + 1 : default;

        // Disable tracking for this call and any call of the base object, as we handle it explicitly.
        _trackParameterChanges = false;

        // Descend the inheritance chain to establish the base object state.
        base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, index);

        // This call records under index 0 when it is outermost; the base levels use higher
        // numbers.
        Dictionary<string, object?>? changedProperties = null;
        foreach (var parameter in parameters)
        {
            switch (parameter.Name)
            {
                case nameof(Format):
                    var formatValue = (string?) parameter.Value;

                    // When both values are null, nothing changes. Otherwise a null current Format,
                    // or one that is not ordinally Equal to the new value, is replaced. For
                    // example, "HH:mm" to "hh:mm" records the old "HH:mm" under Format.
                    if (Format is not null || parameter.Value is not null)
                    {
                        if (Format is null || !Format.Equals(parameter.Value))
                        {
                            var oldFormat = Format;
                            Format = formatValue!;
                            (changedProperties ??= new Dictionary<string, object?>())[nameof(Format)] = oldFormat;
                            renderRelevantChangeCount++;
                        }
                    }
                    break;
            }
        }

        // A level is added to changes only when its Format actually changed.
        if (changedProperties is not null)
        {
            (changes ??= new Dictionary<int, Dictionary<string, object?>>())[index] = changedProperties;
        }
    }

    /// <summary>
    /// No method at this level observes parameter changes, so this override only passes the call
    /// down to the base.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
    {
        // Determine the index of the current hierarchical level.
        var index = previousIndex.HasValue ? previousIndex.Value + 1 : default;

        // Descend the inheritance chain to invoke change tracking for the base object.
        base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, index);
    }

    // Primary content, builds the rendering tree for the component.
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HexeInputContainer>(0);
        __builder.AddComponentParameter(1, "ChildInputId", InputElementId);
        __builder.AddComponentParameter(2, "Class", Class);
        __builder.AddComponentParameter(3, "Style", Style);
        __builder.AddComponentParameter(4, "Disabled", Disabled);
        __builder.AddComponentParameter(5, "IsReadOnly", IsReadOnly);
        __builder.AddComponentParameter(6, "Label", Label);
        __builder.AddComponentParameter(7, "HelperText", HelperText);
        __builder.AddComponentParameter(8, nameof(FieldIdentifier), FieldIdentifier);
        __builder.AddComponentParameter(9, "IsMandatory", IsMandatory);
        __builder.AddAttribute(10, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(11, "input");
            __builder2.AddAttribute(12, "id", InputElementId);
            __builder2.AddAttribute(13, "type", "text");
            __builder2.AddAttribute(14, "class", "hexe-input-root");
            __builder2.AddAttribute(15, "placeholder", Placeholder);
            __builder2.AddAttribute(16, "disabled", Disabled);
            __builder2.AddAttribute(17, "tabindex", TabIndex);
            __builder2.AddAttribute(18, "readonly", IsReadOnly);
            // The box shows _inputText, so after a render it holds the formatted time rather than
            // the raw typed text.
            __builder2.AddAttribute(19, "value", _inputText);
            __builder2.AddAttribute(20, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, EventHelper.AsNonRenderingEventHandler<ChangeEventArgs>(OnInputTextChangeAsync)));
            __builder2.AddAttribute(21, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, EventHelper.AsNonRenderingEventHandler<KeyboardEventArgs>(OnInputKeyDown)));
            // The flag is taken from _preventDefault at render time, so it reflects the last value
            // OnInputKeyDown set.
            __builder2.AddEventPreventDefaultAttribute(22, "onkeydown", _preventDefault);
            __builder2.CloseElement();
            // The picker button and its wrapper are rendered only when the field is neither
            // disabled nor read-only.
            if (Disabled == false && IsReadOnly == false)
            {
                __builder2.OpenElement(23, "div");
                // This id is the popover's ReferenceElementId below, so the popover is placed
                // against this wrapper.
                __builder2.AddAttribute(24, "id", InputElementId + "-time-picker");
                __builder2.OpenComponent<HexeIconButton>(25);
                __builder2.AddComponentParameter(26, "Class", "hexe-input-additional-icon-button");
                __builder2.AddComponentParameter(27, "Icon", new Icons.HexeIconName(Icons.HexeWellKnownIconType.Schedule));
#pragma warning disable BL0006 // Do not use RenderTree types
                // A click opens the popover through the captured reference.
                __builder2.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create(this, (Action) (() => { _popoverRef!.Toggle(true); })));
#pragma warning restore BL0006
                __builder2.AddComponentParameter(29, "TabIndex", -1);
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
        }
        ));
        __builder.AddComponentReferenceCapture(30, __value => { _inputContainerRef = (HexeInputContainer)__value; });
        __builder.CloseComponent();

        __builder.AddMarkupContent(31, "\r\n\r\n");
        __builder.OpenComponent<HexePopover>(32);
        __builder.AddComponentParameter(33, "ReferenceElementId", InputElementId + "-time-picker");
        __builder.AddComponentParameter(34, "Placement", HexePopoverPlacementType.BottomEnd);
        __builder.AddComponentParameter(35, "Class", "hexe-elevation-3");
        __builder.AddAttribute(36, "Content", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<HexeTimePicker>(37);
            // The picker gets the current Value on each render, and its changes go through
            // InternalTimePickerValueChanged rather than straight to ValueChanged.
            __builder2.AddComponentParameter(38, "Value", Value);
#pragma warning disable BL0006 // Do not use RenderTree types
            __builder2.AddComponentParameter(39, "ValueChanged", EventCallback.Factory.Create<TimeOnly?>(this, InternalTimePickerValueChanged));
#pragma warning restore BL0006
            __builder2.CloseComponent();
        }
        ));
        // Fills _popoverRef, which is used by the hot keys, the icon button and the picker
        // handler.
        __builder.AddComponentReferenceCapture(40, __value => { _popoverRef = (HexePopover)__value; });
        __builder.CloseComponent();
    }
}
