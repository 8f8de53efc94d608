using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Shared;
using Telvevan.Components.Popovers;
using System.CodeDom.Compiler;

namespace Telvevan.Components.Inputs;

[OptimizeSetParameters]
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public partial class HexeInputColor : HexeInputComponentBase<string>
{
    private bool _trackParameterChanges;

    private int? _oldSwatchesCount;

    /// <inheritdoc />
    public override async Task SetParametersAsync(global::Microsoft.AspNetCore.Components.ParameterView parameters)
    {
            List<Task>? invokeObserveParameterChangeMethodsTasks = null;
            if (_trackParameterChanges)
            {
                Dictionary<int, Dictionary<string, object?>>? changes = null;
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
    protected override void SetParametersAndTrackChanges(global::Microsoft.AspNetCore.Components.ParameterView parameters, ref global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<string, global::System.Object?>>? changes, ref global::System.Int32 renderRelevantChangeCount, int? previousIndex = default)
    {
            int index = previousIndex is null ? 0 : previousIndex.GetValueOrDefault() + 1;
           _trackParameterChanges = false;
            base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, index);
            Dictionary<string, object?>? valueCaptures = null;
            foreach (var p in parameters)
            {
                switch (p)
                {
                    case { Name: "AllowAlpha" }:
                    {
                        var value = (bool)p.Value!;
                        if (!AllowAlpha.Equals(p.Value))
                        {
                            Boolean oldParameterValue = AllowAlpha;
                            AllowAlpha = value;
                            (valueCaptures ??= new())["AllowAlpha"] = oldParameterValue;
                            renderRelevantChangeCount++;
                        }
                    }
                    break;
                    case { Name: "Swatches" }:
                    {
                        var value = (global::System.Collections.Generic.IReadOnlyList<string>)p.Value!;
                        if (Swatches is null && p.Value is null)
                        {
                            //unchanged
                            break;
                        }
                        if (Swatches is not null && Swatches.Equals(p.Value))
                        {
                            var oldCount = _oldSwatchesCount;
                            int? currentCount = value == null ? null : value.Count;
                            if (oldCount == currentCount)
                            {
                                //unchanged
                                break;
                            }
                        }
                        IReadOnlyList<string> oldParameterValue = Swatches;
                        Swatches = value;
                        _oldSwatchesCount = value == null ? null : value.Count; 
                        (valueCaptures ??= new())["Swatches"] = oldParameterValue;
                        renderRelevantChangeCount++;
                    }
                    break;
                    case { Name: "ShowFormatToggle" }:
                    {
                        var value = (bool)p.Value!;
                        if (!ShowFormatToggle.Equals(p.Value))
                        {
                            Boolean oldParameterValue = ShowFormatToggle;
                            ShowFormatToggle = value;
                            (valueCaptures ??= new())["ShowFormatToggle"] = oldParameterValue;
                            renderRelevantChangeCount++;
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
    protected override void InvokeObserveParameterChangeMethods(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, object?>>? changes, ref System.Collections.Generic.List<global::System.Threading.Tasks.Task>? invokeMethodTasks, int? previousIndex = default)
    {
            int index = previousIndex is null ? 0 : previousIndex.GetValueOrDefault() + 1;
            base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, index);
    }

}
