/*
 * Declares one entry of a split button. It registers itself with the cascaded parent when that
 * parameter arrives and unregisters on disposal, and it renders only once after each parameter
 * set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Buttons;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeSplitButtonItem : ComponentBase, IDisposable
{
    [CascadingParameter]
    internal HexeSplitButton ParentSplitButton { get; set; }

    [Parameter, EditorRequired]
    public int Id { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }

    [Parameter, EditorRequired]
    public RenderFragment ChildContent { get; set; }

    [ObserveParameterChange(nameof(ParentSplitButton))]
    private void OnParentSplitButtonChanged(HexeSplitButton previousParentSplitButton)
    {
        // Runs when the cascaded parent arrives. Because the parent cascades with IsFixed,
        // registration happens on the first parameter set.
        ParentSplitButton.AddItemDefinition(this);
    }

    private bool _shouldRender = true;
    private bool _trackParameterChanges = true;

    protected override bool ShouldRender()
    {
        // Returns true once after each SetParametersAsync and then closes the gate, so renders
        // triggered elsewhere are skipped.
        var shouldRender = _shouldRender;

        _shouldRender = false;

        return shouldRender;
    }

    public void Dispose()
    {
        ParentSplitButton.RemoveItemDefinition(this);

        GC.SuppressFinalize(this);
    }

    protected bool IsInitialized { get; private set; }

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task> invokeObserveParameterChangeMethodsTasks = null;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object>> changes = null;
            var renderRelevantChangeCount = 0;

            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);
            InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
        }

        _trackParameterChanges = true; // Restaure the original value
        IsInitialized = true;

        // The base implementation is not called, so IsInitialized and the render are handled here.
        // Setting _shouldRender reopens the gate for the StateHasChanged that follows.
        if (invokeObserveParameterChangeMethodsTasks is not null)
        {
            await Task.WhenAll(invokeObserveParameterChangeMethodsTasks);
        }

        _shouldRender = true;
        StateHasChanged();
    }
}
