/*
 * Wraps ChildContent in a div with the scrollable-container class. SetParametersAndTrackChanges
 * writes ChildContent and records its previous value when it changed. The base SetParametersAsync
 * then runs with an empty parameter view, so the normal ComponentBase lifecycle and render still
 * happen without the properties being assigned again.
 */
using System.ComponentModel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Shared;

[Annotations.OptimizeSetParameters]
public class ScrollableContainer : ComponentBase
{
    private bool _trackParameterChanges = true;

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    protected bool IsInitialized { get; private set; } = false;
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object>>? changes = null;
            SetParametersAndTrackChanges(parameters, ref changes);
        }
        // Passing ParameterView.Empty lets the base run the initialization and parameter-set hooks
        // and render, while the values assigned above stay untouched.
        await base.SetParametersAsync(ParameterView.Empty);
        _trackParameterChanges = true; // Assume we can compute changes next time unless proven otherwise.
        IsInitialized = true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void SetParametersAndTrackChanges(ParameterView parameters, scoped ref Dictionary<int, Dictionary<string, object>>? changes, int? previousIndex = null)
    {
        var changesIndex = previousIndex == null ? 0 : previousIndex.Value + 1;
        _trackParameterChanges = false; // By default, if we can't determine a change, give up diffing.
        Dictionary<string, object>? changesDict = null;
        foreach (var parameter in parameters)
        {
            // Only ChildContent is recognised; any other parameter name matches no case and is
            // ignored.
            switch (parameter.Name)
            {
                case "ChildContent":
                    var previousChildContent = ChildContent;
                    ChildContent = (RenderFragment)parameter.Value;
                    // Unchanged when old and new are both null or the delegates are equal;
                    // otherwise the old fragment is stored under "ChildContent" in the change set
                    // keyed by changesIndex.
                    if (!(previousChildContent == null && parameter.Value == null) && !(previousChildContent != null && previousChildContent.Equals(parameter.Value)))
                    {
                        (changesDict ??= [])["ChildContent"] = previousChildContent;
                    }
                    break;
            }
        }

        if (changesDict is not null)
        {
            (changes ??= [])[changesIndex] = changesDict;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>>? changes, scoped ref List<Task>? invokeMethodTasks, int? previousIndex = null)
    {
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "scrollable-container");
        __builder.AddContent(2, ChildContent);
        __builder.CloseElement();
    }
}
