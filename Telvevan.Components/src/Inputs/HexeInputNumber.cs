using System.CodeDom.Compiler;
using Telvevan.Common.Helpers;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Formatters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Telvevan.Components.Inputs;

[OptimizeSetParameters]
[GeneratedCode(@"Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public class HexeInputNumber<T> : HexeInputComponentBase<T>
{
    // Internal variables
    private string _inputText;
    private bool _preventDefault;
    private readonly NumberHelper<T> _numberHelper = NumberHelper<T>.Instance;
    private readonly Comparer<T> _comparer = Comparer<T>.Default;
    private readonly IClientApplicationConfiguration _applicationConfiguration;

    // Parameters
    [Parameter]
    public bool IsCurrency { get; set; }

    [Parameter]
    public string Format { get; set; }

    public override string InputElementId { get; } = ComponentHelper.CreateUniqueId("inpnum");

    [Parameter]
    public T Min { [return: NotNull] get; set; }  // Set in constructor to NumberHelper.MinValue

    [Parameter]
    public T Max { [return: NotNull] get; set; }  // Set in constructor to NumberHelper.MaxValue

    [Parameter]
    public T Step { [return: NotNull] get; set; }  // Set in constructor to NumberHelper.UnitValue

    [Parameter]
    public bool HideSpinButtons { get; set; }

    // Track parameter changes
    // Only update on first or outer SetParametersAndTrackChanges
    private bool _trackParameterChanges = true;

    public HexeInputNumber(IClientApplicationConfiguration applicationConfiguration)
    {
        _applicationConfiguration = applicationConfiguration;

        Step = _numberHelper.UnitValue;
        Min = _numberHelper.MinValue;
        Max = _numberHelper.MaxValue;
    }

    [ObserveParameterChange(nameof(Format))]
    private void OnFormatParameterChanged(string format)
    {
        OnValueChanged();
    }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        if (!IsInitialized)
        {
            _inputText = FormatValueAsString(Value);
        }
    }

    /// <inheritdoc/>
    protected internal override void OnValueChanged()
    {
        _inputText = FormatValueAsString(Value);
    }

    private async Task OnInputTextChangeAsync(ChangeEventArgs args)
    {
        var newText = (string)args.Value;

        if (_inputText == newText)
        {
            return;
        }

        // Clear any previously set validation error messages
        ClearAdditionalValidationErrorMessage();

        await TrySetValueFromStringAsync(newText?.Replace(" ", null));
    }

    private string FormatValueAsString(T value)
    {
        // Handle known input types via the NumberFormatter if Format parameter has been explicitly set
        if (!string.IsNullOrEmpty(Format))
        {
            return NumberFormatter.Format(value, Format);
        }

        // Since no explicit format is given, we try to handle some known input types as best as we can.
        // This could still break, however most formatting will work fine even without culture.
        if (value is not null)
        {
            var type = value.GetType();

            // This should be a currency
            if (IsCurrency)
            {
                return _applicationConfiguration.FormatCurrency(Convert.ToDecimal(value), null, false);
            }
            // Seems like regular int is always default culture. Unsure why.
            else if (type == typeof(int) || type == typeof(int?))
            {
                return NumberFormatter.Format(value);
            }
            // Regular number format
            else
            {
                return _applicationConfiguration.FormatNumber(value);
            }
        }

        // Value is null
        return null;
    }

    private async ValueTask TrySetValueFromStringAsync(string value)
    {
        T result;
        // First try the default parse using framework autodetection.
        if (string.IsNullOrEmpty(Format))
        {
            if (!_applicationConfiguration.TryParseStringNumber(value, out result))
            {
                // If the string value is null and Value is null, that's no error.
                if (Value is null)
                {
                    return;
                }

                // Keep the current value when non-empty text cannot be parsed.
                if (!string.IsNullOrEmpty(value))
                {
                    return;
                }
            }
        }
        // Parse the string with the given format and culture info.
        else
        {
            if (!NumberFormatter.TryParseString(value, out result))
            {
                // If the string value is null and Value is null, that's no error.
                if (Value is null)
                {
                    return;
                }

                // Keep the current value when non-empty text cannot be parsed.
                if (!string.IsNullOrEmpty(value))
                {
                    return;
                }
            }
        }

        // Do not pass a non-null value that is outside of min/max boundaries
        if (result != null)
        {
            result = ConstrainBoundaries(result);
        }

        // We do not need to notify on value change if both values are equal
        if (EqualityComparer<T>.Default.Equals(Value, result))
        {
            return;
        }

        // This should come before ValueChanged.InvokeAsync
        await Task.Yield();
        // This will force a rerender
        _inputText = string.Empty;
        RequireRender();
        StateHasChanged();
        // Set value 
        _inputText = FormatValueAsString(result);
        // Need to force re-render again after value is set, otherwise it will not show until another render is forced
        RequireRender();
        StateHasChanged();

        ValueChanged.InvokeAsync(result).AndForget();
    }

    private void OnInputKeyDown(KeyboardEventArgs eventArgs)
    {
        _preventDefault = false;

        if (!Disabled && !IsReadOnly)
        {
            if (eventArgs.Key == _applicationConfiguration.DefaultHotKeys.MoveUp.KeyEventValue
                || eventArgs.Key == _applicationConfiguration.DefaultHotKeys.MoveDown.KeyEventValue)
            {
                _preventDefault = true;

                // Implement up/down keyboard support
                if (eventArgs.Key == _applicationConfiguration.DefaultHotKeys.MoveUp.KeyEventValue)
                {
                    Increment();
                }
                else
                {
                    Decrement();
                }
            }
        }

        RequireRender();
        StateHasChanged();
    }

    private void Increment()
    {
        // Currently not possible to combine into the below as + operator can throw over the limit of the type
        if (Value is null)
        {
            return;
        }

        T result;
        try
        {
            result = _numberHelper.Add(Value, Step);
        }
        catch (OverflowException)
        {
            result = Max;
        }
        ValueChanged.InvokeAsync(ConstrainBoundaries(result)).AndForget();
    }

    private void Decrement()
    {
        // Currently not possible to combine into the below as - operator can throw over the limit of the type
        if (Value is null)
        {
            return;
        }

        T result;
        try
        {
            result = _numberHelper.Subtract(Value, Step);
        }
        catch (OverflowException)
        {
            result = Min;
        }
        ValueChanged.InvokeAsync(ConstrainBoundaries(result)).AndForget();
    }

    /// <summary>
    /// Constrains the value to the minimum and maximum parameters if they are different to the numeric type
    /// maximum and minimums.
    /// </summary>
    /// <returns>Number which is constrictd accoording to the constraints of <see cref="NumberHelper{T}"/></returns>
    private T ConstrainBoundaries(T value)
    {
        if (!EqualityComparer<T>.Default.Equals(Min, _numberHelper.MinValue)
            && _comparer.Compare(value, Min) < 0) return Min;

        if (!EqualityComparer<T>.Default.Equals(Max, _numberHelper.MaxValue)
            && _comparer.Compare(value, Max) > 0) return Max;

        return value;
    }

    /// <inheritdoc />
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task> invokeObserveParameterChangeMethodsTasks = null;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object>> changes = null;
            var renderRelevantChangeCount = 0;
            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);

            if (!IsInitialized || renderRelevantChangeCount > 0)
            {
                RequireRender();
            }

            InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
        }

        await base.SetParametersAsync(parameters);

        _trackParameterChanges = true;

        if (invokeObserveParameterChangeMethodsTasks != null)
        {
            var task = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);
            if (task.Status is not TaskStatus.RanToCompletion and not TaskStatus.Canceled)
            {
                await task;

                StateHasChanged();
            }
        }
    }

    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>> changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        var index = previousIndex + 1 ?? 0;

        // When set to false, SetParametersAndTrackChanges() will not be executed by the nested base.SetParametersAsync.
        _trackParameterChanges = false;

        base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, index);

        Dictionary<string, object> indexedChanges = null;

        foreach (var parameter in parameters)
        {
            switch (parameter.Name)
            {
                case "IsCurrency":
                    var newIsCurrency = (bool)parameter.Value;
                    if (!IsCurrency.Equals(parameter.Value))
                    {
                        var oldIsCurrency = IsCurrency;
                        IsCurrency = newIsCurrency;
                        (indexedChanges ??= new())[nameof(IsCurrency)] = oldIsCurrency;

                        renderRelevantChangeCount++;
                    }
                    break;
                case "Format":
                    var newFormat = (string)parameter.Value;
                    if ((Format is null && parameter.Value is not null) || (Format is not null && !Format.Equals(parameter.Value)))
                    {
                        var oldFormat = Format;
                        Format = newFormat;
                        (indexedChanges ??= new())[nameof(Format)] = oldFormat;

                        renderRelevantChangeCount++;
                    }
                    break;
                case "Min":
                    var newMin = (T)parameter.Value;
                    if ((Min is not null || parameter.Value is not null) && (Min is null || !Min.Equals(parameter.Value)))
                    {
                        var oldMin = Min;
                        Min = newMin;
                        (indexedChanges ??= new())[nameof(Min)] = oldMin;

                        renderRelevantChangeCount++;
                    }
                    break;
                case "Max":
                    var newMax = (T)parameter.Value;
                    if ((Max is not null || parameter.Value is not null) && (Max is null || !Max.Equals(parameter.Value)))
                    {
                        var oldMax = Max;
                        Max = newMax;
                        (indexedChanges ??= new())[nameof(Max)] = oldMax;

                        renderRelevantChangeCount++;
                    }
                    break;
                case "Step":
                    var newStep = (T)parameter.Value;
                    if ((Step is not null || parameter.Value is not null) && (Step is null || !Step.Equals(parameter.Value)))
                    {
                        var oldStep = Step;
                        Step = newStep;
                        (indexedChanges ??= new())[nameof(Step)] = oldStep;

                        renderRelevantChangeCount++;
                    }
                    break;
                case "HideSpinButtons":
                    var newHideSpinButtons = (bool)parameter.Value;
                    if (!HideSpinButtons.Equals(parameter.Value))
                    {
                        var oldHideSpinButtons = HideSpinButtons;
                        HideSpinButtons = newHideSpinButtons;
                        (indexedChanges ??= new())[nameof(HideSpinButtons)] = oldHideSpinButtons;

                        renderRelevantChangeCount++;
                    }
                    break;
            }
        }

        // Track changes
        if (indexedChanges != null)
        {
            (changes ??= new())[index] = indexedChanges;
        }
    }

    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>> changes, ref List<Task> invokeMethodTasks, int? previousIndex = null)
    {
        var index = previousIndex + 1 ?? 0;

        base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, index);

        Dictionary<string, object> parametersChanged = null;
        changes?.TryGetValue(index, out parametersChanged);

        if (parametersChanged is not null && parametersChanged.TryGetValue(nameof(Format), out var previousFormat))
        {
            OnFormatParameterChanged((string)previousFormat);
        }

        // Always invoke the OnParametersChanged
        OnParametersChanged(new(parametersChanged));
    }

#pragma warning disable 1998
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HexeInputContainer>(0);
        __builder.AddComponentParameter(1, "ChildInputId", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(InputElementId));
        __builder.AddComponentParameter(2, "Class", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Class));
        __builder.AddComponentParameter(3, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Style));
        __builder.AddComponentParameter(4, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Disabled));
        __builder.AddComponentParameter(5, "IsReadOnly", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsReadOnly));
        __builder.AddComponentParameter(6, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Label));
        __builder.AddComponentParameter(7, "HelperText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(HelperText));
        __builder.AddComponentParameter(8, "FieldIdentifier", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.Forms.FieldIdentifier>(FieldIdentifier));
        __builder.AddComponentParameter(9, "IsMandatory", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsMandatory));
        __builder.AddAttribute(10, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.OpenElement(11, "input");
            __builder2.AddAttribute(12, "id", InputElementId);
            __builder2.AddAttribute(13, "type", "text");
            __builder2.AddAttribute(14, "class", "hexe-input-root");
            __builder2.AddAttribute(15, "placeholder", Placeholder);
            __builder2.AddAttribute(16, "disabled", Disabled);
            __builder2.AddAttribute(17, "readonly", IsReadOnly);
            __builder2.AddAttribute(18, "tabindex", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>(TabIndex));
            __builder2.AddAttribute(19, "value", _inputText);
            __builder2.AddAttribute(20, "onchange", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(this, Telvevan.Components.Helpers.EventHelper.AsNonRenderingEventHandler<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(OnInputTextChangeAsync)));
            __builder2.AddAttribute(21, "onkeydown", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(this, Telvevan.Components.Helpers.EventHelper.AsNonRenderingEventHandler<global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(OnInputKeyDown)));
            global::Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder2, 22, "onkeydown", _preventDefault);
            __builder2.CloseElement();
            if (!HideSpinButtons && !Disabled && !IsReadOnly)
            {
                __builder2.OpenElement(23, "div");
                __builder2.AddAttribute(24, "class", "hexe-input-numeric-spin");
                __builder2.OpenElement(25, "button");
                __builder2.AddAttribute(26, "type", "button");
                __builder2.AddAttribute(27, "class", "hexe-button-root hexe-icon-button neutral flat hexe-ripple up");
                __builder2.AddAttribute(28, "tabindex", "-1");
                __builder2.AddAttribute(29, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Increment));
                __builder2.OpenComponent<global::Telvevan.Components.Icons.HexeIcon>(30);
                __builder2.AddComponentParameter(31, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Telvevan.Components.Icons.HexeIconName>(HexeIconName.WELL_KNOWN_EXPAND_LESS));
                __builder2.AddComponentParameter(32, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Telvevan.Components.Icons.HexeIconVariantType>(HexeIconVariantType.Filled));
                __builder2.AddComponentParameter(33, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Telvevan.Components.Icons.HexeIconSizeType?>(HexeIconSizeType.Small));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(34, "\r\n\r\n            ");
                __builder2.OpenElement(35, "button");
                __builder2.AddAttribute(36, "type", "button");
                __builder2.AddAttribute(37, "class", "hexe-button-root hexe-icon-button neutral flat hexe-ripple down");
                __builder2.AddAttribute(38, "tabindex", "-1");
                __builder2.AddAttribute(39, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Decrement));
                __builder2.OpenComponent<global::Telvevan.Components.Icons.HexeIcon>(40);
                __builder2.AddComponentParameter(41, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Telvevan.Components.Icons.HexeIconName>(HexeIconName.WELL_KNOWN_EXPAND_MORE));
                __builder2.AddComponentParameter(42, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Telvevan.Components.Icons.HexeIconVariantType>(HexeIconVariantType.Filled));
                __builder2.AddComponentParameter(43, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Telvevan.Components.Icons.HexeIconSizeType?>(HexeIconSizeType.Small));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
        }
        ));
        __builder.AddComponentReferenceCapture(44, (__value) =>
        {
            _inputContainerRef = (global::Telvevan.Components.Inputs.HexeInputContainer)__value;
        }
        );
        __builder.CloseComponent();
    }
#pragma warning restore 1998
}
