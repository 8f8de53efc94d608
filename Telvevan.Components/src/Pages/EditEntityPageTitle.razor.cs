/*
 * Renders an edit page's heading: a flex row with optional content before and after the title
 * text, which is shown as an H5 HexeText, plus further content pushed to the far end.
 * SetParametersAsync copies each incoming parameter into its property itself through
 * SetParametersAndTrackChanges, recording the old value of every parameter that changed. It then
 * lets the base run its lifecycle with an empty parameter set, so nothing is assigned twice.
 * Subclasses can override the tracking methods and the three Render properties to change what is
 * compared or what fills each slot.
 */
using System.ComponentModel;
using Telvevan.Components.Annotations;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Pages;

[OptimizeSetParameters]
public class EditEntityPageTitle<TIdentifier> : ComponentBase
{
    [Parameter]
    [EditorRequired]
    public required string Title { get; set; }

    [Parameter]
    public TIdentifier? EntityId { get; set; }

    [Parameter]
    public RenderFragment BeforeTitleContent { get; set; }

    [Parameter]
    public RenderFragment AfterTitleContent { get; set; }

    [Parameter]
    public RenderFragment AdditionalContent { get; set; }

    /// <summary>
    /// Set once the first SetParametersAsync call completes and never cleared.
    /// </summary>
    protected bool IsInitialized { get; private set; }

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object?>>? changes = null;
            SetParametersAndTrackChanges(parameters, ref changes, null);
        }
        // Passing ParameterView.Empty runs the base lifecycle and render without the base
        // assigning the parameters again.
        await base.SetParametersAsync(ParameterView.Empty);
        _trackParameterChanges = true;
        IsInitialized = true;
    }

    /// <summary>
    /// Cleared while parameters are being applied and set back once the base call returns.
    /// </summary>
    private bool _trackParameterChanges = true;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, int? previousIndex = default)
    {
        // Index of this parameter set in the chain: no previous index gives 0 and a previous 0
        // gives 1, so an override can record its own changes under the next key.
        int parameterSetIndex = previousIndex == null ? 0 : previousIndex.GetValueOrDefault() + 1;
        _trackParameterChanges = false;
        // Created only when some parameter actually changes; it maps each parameter name to the
        // value it had before.
        Dictionary<string, object?>? changedParameters = null;
        foreach (var parameterValue in parameters)
        {
            // Names not listed here match no case and are ignored.
            switch (parameterValue.Name)
            {
                case "Title":
                    // Strings compare by content, so resending the same title records no change.
                    if (Title != (string)parameterValue.Value!)
                    {
                        var oldValue = Title;
                        Title = (string)parameterValue.Value!;
                        (changedParameters ??= [])["Title"] = oldValue;
                    }

                    break;
                case "EntityId":
                    // object.Equals compares boxed values, so two equal keys such as 5 and 5 count
                    // as unchanged.
                    if (!Equals(EntityId, parameterValue.Value))
                    {
                        var oldValue = EntityId;
                        EntityId = (TIdentifier)parameterValue.Value!;
                        (changedParameters ??= [])["EntityId"] = oldValue;
                    }

                    break;
                case "BeforeTitleContent":
                    // Fragments compare by delegate equality, so a fragment with a different
                    // target or method counts as changed.
                    if (BeforeTitleContent != (RenderFragment)parameterValue.Value!)
                    {
                        var oldValue = BeforeTitleContent;
                        BeforeTitleContent = (RenderFragment)parameterValue.Value!;
                        (changedParameters ??= [])["BeforeTitleContent"] = oldValue;
                    }

                    break;
                case "AfterTitleContent":
                    if (AfterTitleContent != (RenderFragment)parameterValue.Value!)
                    {
                        var oldValue = AfterTitleContent;
                        AfterTitleContent = (RenderFragment)parameterValue.Value!;
                        (changedParameters ??= [])["AfterTitleContent"] = oldValue;
                    }

                    break;
                case "AdditionalContent":
                    if (AdditionalContent != (RenderFragment)parameterValue.Value!)
                    {
                        var oldValue = AdditionalContent;
                        AdditionalContent = (RenderFragment)parameterValue.Value!;
                        (changedParameters ??= [])["AdditionalContent"] = oldValue;
                    }

                    break;
            }
        }

        // changes gets an entry only when at least one parameter differed, keyed by
        // parameterSetIndex.
        if (changedParameters is not null) (changes ??= [])[parameterSetIndex] = changedParameters;
    }

    /// <summary>
    /// Empty here; it takes the change map and a task list for overrides that react to changed
    /// parameters.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>> changes, ref List<Task>? invokeMethodTasks, int? previousIndex = default)
    {
    }

    /// <summary>
    /// Sequence numbers stay fixed per position so the renderer can match nodes between renders.
    /// The inner div groups the before content, the title and the after content, and
    /// justify-space-between pushes AdditionalContent to the other end.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "d-flex flex-row mb-8 align-center justify-space-between page-title");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "d-flex flex-row align-center");
        __builder.AddContent(4, RenderBeforeTitleContent);
        __builder.AddMarkupContent(5, "\n\n        ");
        __builder.OpenComponent<HexeText>(6);
        __builder.AddComponentParameter(7, "Type", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<HexeTextType>(HexeTextType.H5));
        __builder.AddAttribute(8, "ChildContent",
        (RenderFragment)((__builder2) =>
        {
            __builder2.AddContent(9, Title);
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(10, "\n\n        ");
        __builder.AddContent(11, RenderAfterTitleContent);
        __builder.CloseElement();
        __builder.AddMarkupContent(12, "\n\n    ");
        __builder.AddContent(13, RenderAdditionalContent);
        __builder.CloseElement();
    }

    /// <summary>
    /// The default slot renders the matching parameter; an override can replace what fills the
    /// slot.
    /// </summary>
    protected virtual RenderFragment RenderBeforeTitleContent => __builder =>
    {
        __builder.AddContent(14, BeforeTitleContent);
    };

    protected virtual RenderFragment RenderAfterTitleContent => __builder =>
    {
        __builder.AddContent(15, AfterTitleContent);
    };

    protected virtual RenderFragment RenderAdditionalContent => __builder =>
    {
        __builder.AddContent(16, AdditionalContent);
    };
}
