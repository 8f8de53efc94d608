/*
 * Checks the Options parameter against its current value before the base Blazor pipeline runs, so
 * that only real changes count toward a re-render. SetParametersAsync calls
 * SetParametersAndTrackChanges, which first lets the base classes handle their own parameters and
 * then handles Options. Old values are stored in a map keyed by hierarchy level, and
 * InvokeObserveParameterChangeMethods walks the same levels to run the observers.
 * _trackParameterChanges is cleared during tracking and set back to true after
 * base.SetParametersAsync returns.
 */
using System.ComponentModel;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Inputs;

public abstract partial class HexeLookupComponentBase<TLookupItem, TValue, TFilters, TIdentifier, TLookupOptions>
{
    private bool _trackParameterChanges = true;

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task>? invokeObserveParameterChangeMethodsTasks = null;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object?>>? changes = null;

            int renderRelevantChangeCount = 0;

            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);

            // A render is required on the first parameter set, or when any level, this one or a
            // base, counted a relevant change.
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
            var whenAllTask = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);

            // Only pending observer tasks are awaited and followed by StateHasChanged. A faulted
            // task also passes this check, so awaiting it rethrows its exception.
            if (whenAllTask.Status is not TaskStatus.RanToCompletion and not TaskStatus.Canceled)
            {
                await whenAllTask;

                StateHasChanged();
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>> changes, ref int renderRelevantChangeCount, int? previousIndex = default(int?))
    {
        // The outermost call passes null and gets 0, then passes 0 to its base, which gets 1, and
        // so on down the hierarchy.
        int index = (previousIndex ?? -1) + 1;

        this._trackParameterChanges = false;

        base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, index);

        Dictionary<string, object?>? changedParameters = null;

        foreach (var parameter in parameters)
        {
            switch (parameter.Name)
            {
                case "Options":
                    TLookupOptions newOptions_Value = (TLookupOptions)parameter.Value!;

                    // If both the old and new values are null, nothing is recorded.
                    if (Options is not null || parameter.Value is not null)
                    {
                        // An equal value skips recording, and continue moves to the next
                        // parameter.
                        if (Options is not null && Options.Equals(parameter.Value))
                        {
                            continue;
                        }

                        TLookupOptions? oldOptions_Value = this.Options;

                        this.Options = newOptions_Value;

                        (changedParameters ??= [])[nameof(Options)] = oldOptions_Value;

                        renderRelevantChangeCount++;
                    }
                    break;
            }
        }

        // The changes map is created only when something changed, so it can stay null.
        if (changedParameters is not null)
        {
            (changes ??= [])[index] = changedParameters;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>> changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
    {
        // This level has no observers of its own, but it still takes an index so the levels line
        // up with SetParametersAndTrackChanges.
        int index = (previousIndex ?? -1) + 1;

        base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, index);
    }
}
