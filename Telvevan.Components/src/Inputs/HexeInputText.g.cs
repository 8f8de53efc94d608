#pragma warning disable 1591

namespace Telvevan.Components.Inputs
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Net.Http;
    using System.Net.Http.Json;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Web.Virtualization;
    using Microsoft.AspNetCore.Components.WebAssembly.Http;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.JSInterop;
using System.CodeDom.Compiler;
using Telvevan.Components.ViewModels;
using Telvevan.Components.Annotations;
using Telvevan.Components.Shared;
using Telvevan.Components.Helpers;
using Telvevan.Common.Helpers;
using Telvevan.Components.Resources;
using System.Runtime.CompilerServices;
using Telvevan.Common;
using Telvevan.Common.StringMask;
using Telvevan.Components.Icons;
using Microsoft.Extensions.Configuration;
using Telvevan.Components.Tooltips;
using Telvevan.Components.Buttons;
#nullable restore
[OptimizeSetParameters]
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public class HexeInputText : Telvevan.Components.Inputs.HexeInputComponentBase<string>
{
private string _inputText;

    /// <summary>
    /// <para>Value of the mask.</para>
    /// <para>Examples:</para>
    /// <para>Brazilian date: "##/##/####"</para>
    /// <para>American date: "##/##/####"</para>
    /// <para>Brazilian CPF: "###.###.###-##"</para>
    /// <para>Brazilian CNPJ: "##.###.###/####-##"</para>
    /// </summary>
    [Parameter]
    public string Mask { get; set; }
    /// <summary>
    /// Prefix
    /// </summary>
    [Parameter]
    public string Prefix { get; set; }
    /// <summary>
    /// Suffix
    /// </summary>
    [Parameter]
    public string Suffix { get; set; }
    /// <summary>
    /// HexeIcon
    /// </summary>
    [Parameter]
    public HexeIconName LeftIcon { get; set; }
    /// <summary>
    /// HexeIcon
    /// </summary>
    [Parameter]
    public HexeIconName RightIcon { get; set; }
    /// <summary>
    /// Right icon tooltip
    /// </summary>
    [Parameter]
    public string RightIconTooltip { get; set; }
    /// <summary>
    /// Right icon on click event
    /// </summary>
    [Parameter]
    public EventCallback OnRightIconClick { get; set; }
    /// <summary>
    /// Bind event type.
    /// </summary>
    [Parameter]
    public HexeInputBindEventType BindEvent { get; set; }
    [Parameter]
    public HexeInputType Type { get; set; }
    public override string InputElementId { get; } = ComponentHelper.CreateUniqueId("inptxt");

    [ObserveParameterChange(nameof(Mask))]
    private void OnMaskChanged(string previousValue)
    {
        if (!string.IsNullOrEmpty(Mask))
        {
            Placeholder = Mask;
        }
    }
    protected internal override void OnValueChanged() => _inputText = FormatValue(Value);
    private string FormatValue(string value)
    {
        if ( string.IsNullOrEmpty(value) || string.IsNullOrEmpty(Mask))
        {
            return value;
        }
        if (!string.IsNullOrEmpty(Mask) && !string.IsNullOrEmpty(value))
        {
            value = StringHelper.RemoveNonAlphanumericChars(value);
            if (value.Length > Mask.Length)
            {
                value = value[..Mask.Length];
            }
            value = StringMask.Mask(value, Mask);
        }
        return value;
    }
    private Task OnInputTextChangeAsync()
    {
        var newValue = _inputText as string;
        if (!string.IsNullOrEmpty(newValue) && !string.IsNullOrEmpty(Mask))
        {
            newValue = StringHelper.RemoveNonAlphanumericChars(newValue);
            newValue = StringMask.Unmask(newValue, Mask);
        }
        return ValueChanged.InvokeAsync(newValue);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private string GetInputElementType() => Type switch
    {
        HexeInputType.Phone => "tel",
        HexeInputType.Email => "email",
        _ => "text",
    };

    private bool _trackParameterChanges = true;
    /// <summary>
    /// Sets parameters supplied by the component's parent in the render tree.
    /// </summary>
    /// <param name="parameters">
    /// The parameters to set.
    /// </param>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task> invokeObserveParameterChangeMethodsTasks = null;
        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object>> changes = null;
            var renderRelevantChangeCount = 0;
            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, null);
            var requireRender = !IsInitialized || renderRelevantChangeCount > 0;
            if (requireRender)
            {
                RequireRender();
            }
            InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
        }
        await base.SetParametersAsync(parameters);
        _trackParameterChanges = true;
        if (invokeObserveParameterChangeMethodsTasks is not null)
        {
            var task = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);
            if (task.Status is not TaskStatus.RanToCompletion and not TaskStatus.Canceled)
            {
                await task;
                StateHasChanged();
            }
        }
    }
    /// <summary>Sets the parameters, tracking those that have changed.</summary>
    /// <remarks>This is intended to be called by generated code and is not a supported API for use from user code.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>> changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        var index = previousIndex.HasValue ? previousIndex.GetValueOrDefault() + 1 : 0;
        _trackParameterChanges = false;
        base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, index);
        Dictionary<string, object> currentChanges = null;
        foreach (var parameterValue in parameters)
        {
            switch (parameterValue.Name)
            {
                case nameof(Mask):
                    if ( !(Mask is null && parameterValue.Value is null || Mask is not null && Mask.Equals(parameterValue.Value)) )
                    {
                        var prevValue = Mask;
                        Mask = (string)parameterValue.Value;
                        (currentChanges ??= new())[nameof(Mask)] = prevValue;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(Prefix):
                    if ( !(Prefix is null && parameterValue.Value is null || Prefix is not null && Prefix.Equals(parameterValue.Value)) )
                    {
                        var prevValue = Prefix;
                        Prefix = (string)parameterValue.Value;
                        (currentChanges ??= new())[nameof(Prefix)] = prevValue;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(Suffix):
                    if ( !(Suffix is null && parameterValue.Value is null || Suffix is not null && Suffix.Equals(parameterValue.Value)) )
                    {
                        var prevValue = Suffix;
                        Suffix = (string)parameterValue.Value;
                        (currentChanges ??= new())[nameof(Suffix)] = prevValue;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(LeftIcon):
                    if (!LeftIcon.Equals(parameterValue.Value))
                    {
                        var prevValue = LeftIcon;
                        LeftIcon = (HexeIconName)parameterValue.Value;
                        (currentChanges ??= new())[nameof(LeftIcon)] = prevValue;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(RightIcon):
                    if (!RightIcon.Equals(parameterValue.Value))
                    {
                        var prevValue = RightIcon;
                        RightIcon = (HexeIconName)parameterValue.Value;
                        (currentChanges ??= new())[nameof(RightIcon)] = prevValue;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(RightIconTooltip):
                    if ( !(RightIconTooltip is null && parameterValue.Value is null || RightIconTooltip is not null && RightIconTooltip.Equals(parameterValue.Value)) )
                    {
                        var prevValue = RightIconTooltip;
                        RightIconTooltip = (string)parameterValue.Value;
                        (currentChanges ??= new())[nameof(RightIconTooltip)] = prevValue;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(OnRightIconClick):
                    if (!OnRightIconClick.Equals(parameterValue.Value))
                    {
                        var prevValue = OnRightIconClick;
                        OnRightIconClick = (EventCallback)parameterValue.Value;
                        (currentChanges ??= new())[nameof(OnRightIconClick)] = prevValue;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(BindEvent):
                    if (!BindEvent.Equals(parameterValue.Value))
                    {
                        var prevValue = BindEvent;
                        BindEvent = (HexeInputBindEventType)parameterValue.Value;
                        (currentChanges ??= new())[nameof(BindEvent)] = prevValue;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(Type):
                    if (!Type.Equals(parameterValue.Value))
                    {
                        var prevValue = Type;
                        Type = (HexeInputType)parameterValue.Value;
                        (currentChanges ??= new())[nameof(Type)] = prevValue;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                default:
                    break;
            }
        }
        if (currentChanges is not null)
        {
            (changes ?? (changes = new()))[index] = currentChanges;
        }
    }
    /// <summary>Invokes observe parameter change methods.</summary>
    /// <remarks>This is intended to be called by generated code and is not a supported API for use from user code.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>> changes, ref List<Task> invokeMethodTasks, int? previousIndex = null)
    {
        var index = previousIndex.HasValue ? previousIndex.GetValueOrDefault() + 1: 0;
        base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, index);
        Dictionary<string, object> currentChanges = null;
        changes?.TryGetValue(index, out currentChanges);
        if (currentChanges is not null && currentChanges.TryGetValue(nameof(Mask), out var currentValue))
        {
            OnMaskChanged((string)currentValue);
        }
    }
    #pragma warning restore 1998
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HexeInputContainer>(0);
        __builder.AddComponentParameter(1, "ChildInputId", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(InputElementId));
        __builder.AddComponentParameter(2, "Class", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Class));
        __builder.AddComponentParameter(3, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Style));
        __builder.AddComponentParameter(4, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Disabled));
        __builder.AddComponentParameter(5, "IsReadOnly", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsReadOnly));
        __builder.AddComponentParameter(6, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Label));
        __builder.AddComponentParameter(7, "HelperText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(HelperText));
        __builder.AddComponentParameter(8, "FieldIdentifier", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.Forms.FieldIdentifier>(FieldIdentifier));
        __builder.AddComponentParameter(9, "IsMandatory", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsMandatory));
        __builder.AddAttribute(10, "ChildContent", (RenderFragment)((__builder2) => {
            if (!LeftIcon.IsEmpty)
            {
                __builder2.OpenComponent<HexeIcon>(11);
                __builder2.AddComponentParameter(12, "Class", "hexe-input-additional-icon left");
                __builder2.AddComponentParameter(13, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Icons.HexeIconName>(LeftIcon));
                __builder2.CloseComponent();
            }
            if (!string.IsNullOrEmpty(Prefix))
            {
                __builder2.OpenElement(14, "div");
                __builder2.AddAttribute(15, "class", "hexe-input-prefix");
                __builder2.AddContent(16, Prefix);
                __builder2.CloseElement();
            }
            __builder2.AddContent(17, _renderInput);
            if (!string.IsNullOrEmpty(Suffix))
            {
                __builder2.OpenElement(18, "div");
                __builder2.AddAttribute(19, "class", "hexe-input-suffix");
                __builder2.AddContent(20, Suffix);
                __builder2.CloseElement();
            }
            if (!RightIcon.IsEmpty)
            {
                if (!string.IsNullOrEmpty(RightIconTooltip) && OnRightIconClick.HasDelegate && !IsReadOnly && !Disabled)
                {
                    __builder2.OpenComponent<HexeTooltip>(21);
                    __builder2.AddComponentParameter(22, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(RightIconTooltip));
                    __builder2.AddAttribute(23, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<HexeIconButton>(24);
                        __builder3.AddComponentParameter(25, "Class", "hexe-input-additional-icon-button");
                        __builder3.AddComponentParameter(26, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Icons.HexeIconName>(RightIcon));
                        __builder3.AddComponentParameter(27, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, OnRightIconClick)));
                        __builder3.AddComponentParameter(28, "TabIndex", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>(-1));
                        __builder3.CloseComponent();
                    }
                    ));
                    __builder2.CloseComponent();
                }
                else
                {
                    if (OnRightIconClick.HasDelegate && !IsReadOnly && !Disabled)
                    {
                        __builder2.OpenComponent<HexeIconButton>(29);
                        __builder2.AddComponentParameter(30, "Class", "hexe-input-additional-icon-button");
                        __builder2.AddComponentParameter(31, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Icons.HexeIconName>(RightIcon));
                        __builder2.AddComponentParameter(32, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, OnRightIconClick)));
                        __builder2.AddComponentParameter(33, "TabIndex", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>(-1));
                        __builder2.CloseComponent();
                    }
                    else
                    {
                        if (!OnRightIconClick.HasDelegate)
                        {
                            __builder2.OpenComponent<HexeIcon>(34);
                            __builder2.AddComponentParameter(35, "Class", "hexe-input-additional-icon right");
                            __builder2.AddComponentParameter(36, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Icons.HexeIconName>(RightIcon));
                            __builder2.CloseComponent();
                        }
                    }
                }
            }
        }
        ));
        __builder.AddComponentReferenceCapture(37, (__value) => {
            _inputContainerRef = (Telvevan.Components.Inputs.HexeInputContainer)__value;
        }
        );
        __builder.CloseComponent();
    }
#pragma warning restore 1998
    private readonly Microsoft.AspNetCore.Components.RenderFragment _renderInput;

    public HexeInputText()
    {
        _renderInput = RenderInput;
    }
    private RenderFragment RenderInput => __builder =>
    {
        __builder.OpenElement(38, "input"); // Open input element
        __builder.AddAttribute(39, "id", InputElementId);
        __builder.AddAttribute(40, "type", GetInputElementType());
        __builder.AddAttribute(41, "class", "hexe-input-root");
        __builder.AddAttribute(42, "placeholder", Placeholder);
        __builder.AddAttribute(43, "disabled", Disabled);
        __builder.AddAttribute(44, "readonly", IsReadOnly);
        __builder.AddAttribute(45, "tabindex", TabIndex);
        __builder.AddAttribute(46, "value", BindConverter.FormatValue(_inputText)); // Set value
        __builder.AddAttribute(47, BindEvent == HexeInputBindEventType.OnInput ? "oninput" : "onchange", EventCallback.Factory.CreateBinder(this, __value => { _inputText = __value; return OnInputTextChangeAsync(); }, _inputText)); // Define event handler;
        __builder.SetUpdatesAttributeName("value");
        __builder.CloseElement(); // Close input element
    };
}
}
#pragma warning restore 1591
