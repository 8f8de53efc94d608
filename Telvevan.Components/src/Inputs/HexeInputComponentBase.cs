using Telvevan.Components.Annotations;
using Telvevan.Components.Interops;
using Telvevan.Validation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace Telvevan.Components.Inputs;

/// <summary>
/// HexeInput static part
/// </summary>
[OptimizeSetParameters]
[OptimizeRender]
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public abstract partial class HexeInputComponentBase : ComponentBase
{
    private bool _trackParameterChanges = true;

    /// <summary>
    /// Gets if components is initialized with parameters values
    /// </summary>
    protected bool IsInitialized { get; private set; }

    /// <summary>
    /// Gets if component should render DOM
    /// </summary>
    protected bool IsRenderRequired { get; private set; }


    /// <summary>
    /// signs that component should render the DOM with the next DiffDoms
    /// </summary>
    protected void RequireRender()
    {
        IsRenderRequired = true;
    }


    /// <summary>
    /// Resets the IsRenderRequired property
    /// </summary>
    protected void ResetRender()
    {
        IsRenderRequired = false;
    }

    /// <inheritdoc />
    protected override bool ShouldRender()
    {
        var result = IsRenderRequired;
        IsRenderRequired = false;
        return result;
    }

    /// <inheritdoc />
    public override async Task SetParametersAsync(global::Microsoft.AspNetCore.Components.ParameterView parameters)
    {
            List<Task?>? invokeObserveParameterChangeMethodsTasks = null;
            if (_trackParameterChanges)
            {
                Dictionary<int, Dictionary<string, object?>>? changes = null;
                var renderRelevantChangeCount = 0;
                SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);
                if (!IsInitialized || renderRelevantChangeCount > 0)
                {
                    IsRenderRequired = true;
                }
                InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
            }
            await base.SetParametersAsync(ParameterView.Empty);
            _trackParameterChanges = true;
            if (!IsInitialized)
            {
                IsRenderRequired = false;
            }
                IsInitialized = true;
            if (invokeObserveParameterChangeMethodsTasks is not null)
            {
                Task observeParameterChangesTask = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);
                if (observeParameterChangesTask.Status != TaskStatus.RanToCompletion && observeParameterChangesTask.Status != TaskStatus.Canceled)
                {
                    await observeParameterChangesTask;
                    StateHasChanged();
                }
            }
    }

    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void SetParametersAndTrackChanges(global::Microsoft.AspNetCore.Components.ParameterView parameters, ref global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<string, global::System.Object?>>? changes, ref global::System.Int32 renderRelevantChangeCount, int? previousIndex = default)
    {
            int index = previousIndex is null ? 0 : previousIndex.GetValueOrDefault() + 1;
           _trackParameterChanges = false;
            Dictionary<string, object?>? valueCaptures = null;
            foreach (var p in parameters)
            {
                switch (p)
                {
                    case { Name: "EditContext" }:
                    {
                        var value = (global::Microsoft.AspNetCore.Components.Forms.EditContext?)p.Value;
                        if (EditContext is not null || p.Value is not null)
                        {
                            if (EditContext is null || !EditContext.Equals(p.Value))
                            {
                                Microsoft.AspNetCore.Components.Forms.EditContext? oldParameterValue = EditContext;
                                EditContext = value;
                                (valueCaptures ??= new())["EditContext"] = oldParameterValue;
                                renderRelevantChangeCount++;
                            }
                        }
                    }
                    break;
                }
            }

            if (valueCaptures is not null)
            {
                changes ??= new Dictionary<int, Dictionary<string, object?>>();
                changes[index] = valueCaptures;
            }
    }

    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void InvokeObserveParameterChangeMethods(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, object?>>? changes, ref System.Collections.Generic.List<global::System.Threading.Tasks.Task?>? invokeMethodTasks, int? previousIndex = default)
    {
            int index = previousIndex is null ? 0 : previousIndex.GetValueOrDefault() + 1;
            Dictionary<string, object?>? parameterChanges = null;
            changes?.TryGetValue(index, out parameterChanges);
            if (((IReadOnlyDictionary<string, object?>?)parameterChanges)?.TryGetValue(nameof(EditContext), out var oldEditContext) == true)
            {
                OnEditContextChanged((global::Microsoft.AspNetCore.Components.Forms.EditContext?)oldEditContext);
            }
    }

}
