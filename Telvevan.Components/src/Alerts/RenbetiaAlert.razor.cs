using Telvevan.Components.Annotations;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Telvevan.Components.Buttons;
using Telvevan.Components.Icons;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.Alerts;

[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public partial class RenbetiaAlert
{
    private bool _trackParameterChanges = true;

    protected bool IsInitialized { get; private set; }

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task> invokeMethodTasks = null;
        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object>> changes = null;
            SetParametersAndTrackChanges(parameters, ref changes);
            InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks);
        }
        _trackParameterChanges = true;
        IsInitialized = true;

        if (invokeMethodTasks != null)
            await Task.WhenAll(invokeMethodTasks);

        StateHasChanged();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>> changes, int? previousIndex = null)
    {
        int paramIndex = (previousIndex + 1) ?? 0;
        _trackParameterChanges = false;
        Dictionary<string, object> __changes = null;
        foreach (var parameter in parameters)
        {
            switch (parameter.Name)
            {
                case nameof(ChildContent):
                    var __ChildContent = (RenderFragment)parameter.Value;
                    if ((ChildContent == null && parameter.Value == null) || (ChildContent != null && ChildContent.Equals(parameter.Value)))
                        break;
                    var __oldChildContent = ChildContent;
                    ChildContent = __ChildContent;
                    (__changes ??= new())[nameof(ChildContent)] = __oldChildContent;
                    break;
                case nameof(Class):
                    string __Class = (string)parameter.Value;
                    if ((Class == null && parameter.Value == null) || (Class != null && Class.Equals(parameter.Value)))
                        break;
                    var __oldClass = Class;
                    Class = __Class;
                    (__changes ??= new())[nameof(Class)] = __oldClass;
                    break;
                case nameof(Severity):
                    var __Severity = (HexeSeverity)parameter.Value;
                    if (Severity.Equals(parameter.Value))
                        break;
                    var __oldSeverity = Severity;
                    Severity = __Severity;
                    (__changes ??= new())[nameof(Severity)] = __oldSeverity;
                    break;
                case nameof(NoIcon):
                    var __NoIcon = (bool)parameter.Value;
                    if (NoIcon.Equals(parameter.Value))
                        break;
                    var __oldNoIcon = NoIcon;
                    NoIcon = __NoIcon;
                    (__changes ??= new())[nameof(NoIcon)] = __oldNoIcon;
                    break;
                case nameof(ActionText):
                    string __ActionText = (string)parameter.Value;
                    if ((ActionText == null && parameter.Value == null) || (ActionText != null && ActionText.Equals(parameter.Value)))
                        break;
                    var __oldActionText = ActionText;
                    ActionText = __ActionText;
                    (__changes ??= new())[nameof(ActionText)] = __oldActionText;
                    break;
                case nameof(OnActionClick):
                    var __OnActionClick = (EventCallback)parameter.Value;
                    if (OnActionClick.Equals(parameter.Value))
                        break;
                    var __oldOnActionClick = OnActionClick;
                    OnActionClick = __OnActionClick;
                    (__changes ??= new())[nameof(OnActionClick)] = __oldOnActionClick;
                    break;
                case nameof(ActionContent):
                    var __ActionContent = (RenderFragment)parameter.Value;
                    if (ActionContent != null || parameter.Value != null)
                    {
                        if (ActionContent == null || !ActionContent.Equals(parameter.Value))
                        {
                            var __oldActionContent = ActionContent;
                            ActionContent = __ActionContent;
                            (__changes ??= new())[nameof(ActionContent)] = __oldActionContent;
                        }
                    }
                    break;
            }
        }

        if (__changes != null)
            (changes ??= new())[paramIndex] = __changes;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>> changes, ref List<Task> invokeMethodTasks, int? previousIndex = null)
    {
        int paramIndex = (previousIndex + 1) ?? 0;
        Dictionary<string, object> parametersChanges = null;
        changes?.TryGetValue(paramIndex, out parametersChanges);
        OnParametersChanged(new RenbetiaParameterChanges(parametersChanges));
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", _internalClass);
        __builder.AddAttribute(2, "role", "note");
        if (!NoIcon)
        {
            __builder.OpenComponent<HexeIcon>(3);
            __builder.AddComponentParameter(4, "Icon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(_icon));
            __builder.AddComponentParameter(5, "Variant", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(HexeIconVariantType.Outlined));
            __builder.CloseComponent();
        }
        __builder.OpenElement(6, "div");
        __builder.AddAttribute(7, "class", "renbetia-alert-content");
        __builder.AddContent(8, ChildContent);
        __builder.CloseElement();
        if (ActionContent != null)
        {
            __builder.AddContent(9, ActionContent);
        }
        else if (OnActionClick.HasDelegate && !string.IsNullOrEmpty(ActionText))
        {
            __builder.OpenComponent<HexeButton>(10);
            __builder.AddComponentParameter(11, "OnClick", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(EventCallback.Factory.Create(this, OnActionClick)));
            __builder.AddComponentParameter(12, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ButtonSize.Small));
            __builder.AddComponentParameter(13, "Variant", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ButtonVariant.Filled));
            __builder.AddComponentParameter(14, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(_buttonColor));
            __builder.AddAttribute(15, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(16, ActionText);
            }));
            __builder.CloseComponent();
        }
        __builder.CloseElement();
    }
}
