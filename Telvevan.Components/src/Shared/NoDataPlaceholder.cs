/*
 * Renders an empty-state block: a rounded icon, an optional title and subtitle, and optional
 * custom content inside a div whose classes extend the caller's Class. Parameters are assigned by
 * hand rather than by ComponentBase. SetParametersAsync hands the incoming values to
 * SetParametersAndTrackChanges, which writes each matching property and records the previous value
 * of each one that differs, then requests a render directly. Because the base SetParametersAsync
 * is not called, the ComponentBase initialization and parameter-set lifecycle methods do not run
 * on this path.
 */
using System.ComponentModel;
using Telvevan.Components.Icons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Shared;

[Annotations.OptimizeSetParameters(SkipCallBaseImpl = true)]
public class NoDataPlaceholder : ComponentBase
{
    /// <summary>
    /// Set to false at the start of each SetParametersAndTrackChanges call and back to true after
    /// it, so the tracking branch runs on every parameter update.
    /// </summary>
    private bool _trackParameterChanges = true;

    [Parameter]
    public string Class { get; set; }

    [Parameter]
    public string Style { get; set; }

    [Parameter]
    public HexeIconName Icon { get; set; } = new(HexeWellKnownIconType.SearchClose);

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string Subtitle { get; set; }

    [Parameter]
    public RenderFragment? Content { get; set; }


    protected bool IsInitialized { get; private set; } = false;
    /// <summary>
    /// Completes synchronously; StateHasChanged queues the render only after all properties are
    /// assigned.
    /// </summary>
    public override Task SetParametersAsync(ParameterView parameters)
    {
        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object>>? changes = null;
            SetParametersAndTrackChanges(parameters, ref changes);
        }
        _trackParameterChanges = true; // Assume we can compute changes next time unless proven otherwise.
        IsInitialized = true;
        StateHasChanged();
        return Task.CompletedTask;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void SetParametersAndTrackChanges(ParameterView parameters, scoped ref Dictionary<int, Dictionary<string, object>>? changes, int? previousIndex = null)
    {
        // Key for this class's change set: 0 when no previous index is given, otherwise one past
        // it, e.g. previousIndex 2 stores at key 3.
        var changesIndex = previousIndex == null ? 0 : previousIndex.Value + 1;
        _trackParameterChanges = false; // By default, if we can't determine a change, give up diffing.
        Dictionary<string, object>? changesDict = null;
        foreach (var parameter in parameters)
        {
            switch (parameter.Name)
            {
                case "Class":
                    var previousClass = Class;
                    Class = (string)parameter.Value;
                    // A string counts as changed unless old and new are both null or the old value
                    // Equals the new one. On a change, the old value is kept under the parameter
                    // name, e.g. Title going from "A" to "B" stores "A" under "Title".
                    if (!(previousClass == null && parameter.Value == null) && !(previousClass != null && previousClass.Equals(parameter.Value)))
                    {
                        (changesDict ??= [])["Class"] = previousClass;
                    }
                    continue;
                case "Style":
                    var previousStyle = Style;
                    Style = (string)parameter.Value;
                    if (!(previousStyle == null && parameter.Value == null) && !(previousStyle != null && previousStyle.Equals(parameter.Value)))
                    {
                        (changesDict ??= [])["Style"] = previousStyle;
                    }
                    continue;
                case "Icon":
                    var previousIcon = Icon;
                    // The cast throws if the supplied value is not a HexeIconName.
                    Icon = (HexeIconName)parameter.Value;
                    if (!(previousIcon.Equals(parameter.Value)))
                    {
                        (changesDict ??= [])["Icon"] = previousIcon;
                    }
                    continue;
                case "Title":
                    var previousTitle = Title;
                    Title = (string)parameter.Value;
                    if (!(previousTitle == null && parameter.Value == null) && !(previousTitle != null && previousTitle.Equals(parameter.Value)))
                    {
                        (changesDict ??= [])["Title"] = previousTitle;
                    }
                    continue;
                case "Subtitle":
                    var previousSubtitle = Subtitle;
                    Subtitle = (string)parameter.Value;
                    if (!(previousSubtitle == null && parameter.Value == null) && !(previousSubtitle != null && previousSubtitle.Equals(parameter.Value)))
                    {
                        (changesDict ??= [])["Subtitle"] = previousSubtitle;
                    }
                    continue;
                case "Content":
                    var previousContent = Content;
                    Content = (RenderFragment)parameter.Value;
                    // Delegates compare equal only when they share method and target, so a
                    // fragment re-created over a new closure counts as a change.
                    if (!(previousContent == null && parameter.Value == null) && !(previousContent != null && previousContent.Equals(parameter.Value)))
                    {
                        (changesDict ??= [])["Content"] = previousContent;
                    }
                    continue;
                // Continue to next parameter value.
                default:
                    // Names this component does not declare are skipped without error.
                    continue;
            }
        }

        // The outer dictionary is created only when at least one parameter changed, so an update
        // with no changes leaves changes null.
        if (changesDict is not null)
        {
            (changes ??= [])[changesIndex] = changesDict;
        }
    }

    /// <summary>
    /// No-op here; it is virtual so a derived class can act on the recorded change sets.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>>? changes, scoped ref List<Task>? invokeMethodTasks, int? previousIndex = null)
    {
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // Class is placed before the fixed container class; a null Class concatenates as empty,
        // giving " no-content-data-container" with a leading space.
        __builder.AddAttribute(1, "class", (Class) + (" no-content-data-container"));
        __builder.AddAttribute(2, "style", Style);
        __builder.OpenComponent<HexeIcon>(3);
        // The icon is always rendered, showing SearchClose unless an Icon parameter replaces the
        // initial value.
        __builder.AddComponentParameter(4, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<HexeIconName>((Icon)));
        __builder.AddComponentParameter(5, "Class", "renbetia-icon-rounded-background no-content-data-icon");
        __builder.CloseComponent();
        // The Title and Subtitle spans appear only for non-empty text; fixed sequence numbers let
        // the renderer diff these branches whether or not they are present.
        if (!string.IsNullOrEmpty(Title))
        {
            __builder.OpenElement(6, "span");
            __builder.AddAttribute(7, "class", "no-content-data-title");
            __builder.AddContent(8, Title);
            __builder.CloseElement();
        }
        if (!string.IsNullOrEmpty(Subtitle))
        {
            __builder.OpenElement(9, "span");
            __builder.AddAttribute(10, "class", "no-content-data-subtitle");
            __builder.AddContent(11, Subtitle);
            __builder.CloseElement();
        }
        // Custom content gets its own div with a top-margin class and is skipped when Content is
        // null.
        if (Content != null)
        {
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "mt-12");
            __builder.AddContent(14, Content);
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
