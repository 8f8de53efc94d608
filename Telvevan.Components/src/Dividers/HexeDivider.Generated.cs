/*
 * Tracks which of the divider's five parameters actually changed on each parameter pass and turns
 * that into a render decision. SetParametersAsync copies incoming values through
 * SetParametersAndTrackChanges, which records the previous value of every changed parameter and
 * counts the changes. It then marks a render as required on the first pass or when anything
 * changed, and hands the recorded changes to OnParametersChanged through
 * InvokeObserveParameterChangeMethods. ShouldRender reads and clears the shared IsRenderRequired
 * flag, and RequireRender and ResetRender let the component set or drop that flag itself.
 */
#pragma warning disable CS9113
#pragma warning disable CA1506
#pragma warning disable RS0016
#pragma warning disable RSEXPERIMENTAL002
namespace Telvevan.Components.Dividers
{
    [global::System.CodeDom.Compiler.GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    public partial class HexeDivider
    {
        /// <summary>
        /// SetParametersAndTrackChanges clears this and the end of every SetParametersAsync call
        /// sets it back to true, so each new call starts with tracking on.
        /// </summary>
        private bool _trackParameterChanges = true;

        protected bool IsInitialized { get; private set; }

        protected bool IsRenderRequired { get; private set; }

        protected void RequireRender()
        {
            IsRenderRequired = true;
        }

        protected void ResetRender()
        {
            IsRenderRequired = false;
        }

        /// <summary>
        /// Consumes the flag: it returns true once after a render was required, then false until
        /// something sets IsRenderRequired again.
        /// </summary>
        protected override bool ShouldRender()
        {
            var shouldRender = this.IsRenderRequired;
            this.IsRenderRequired = false;
            return shouldRender;
        }

        public override async global::System.Threading.Tasks.Task SetParametersAsync(global::Microsoft.AspNetCore.Components.ParameterView parameters)
        {
            global::System.Collections.Generic.List<global::System.Threading.Tasks.Task>? invokeParameterChangeMethods = null;
            if (_trackParameterChanges)
            {
                // Maps an index, 0 for this class, to a map from parameter name to the value it
                // held before this pass; it stays null when nothing changed.
                global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<string, object?>>? parameterChanges = null;
                var renderRelevantChangeCount = 0;
                this.SetParametersAndTrackChanges(parameters, ref parameterChanges, ref renderRelevantChangeCount);
                // The first pass always requires a render so the component can build its classes;
                // later passes require one only if at least one parameter value differed.
                if (!IsInitialized || renderRelevantChangeCount > 0)
                {
                    IsRenderRequired = true;
                }
                // Runs OnParametersChanged synchronously, and that method acts only when
                // IsRenderRequired is already set, which is why the flag is raised before this
                // call.
                this.InvokeObserveParameterChangeMethods(parameterChanges, ref invokeParameterChangeMethods);
            }
            _trackParameterChanges = true;

            // Captured before IsInitialized is set, because the branch below must still know
            // whether this was the first pass.
            var wasInitialized = false;
            wasInitialized = IsInitialized;
            IsInitialized = true;

            if (invokeParameterChangeMethods != null)
            {
                await global::System.Threading.Tasks.Task.WhenAll(invokeParameterChangeMethods!);
            }

            // On the first pass the flag is cleared before StateHasChanged, so a later
            // ShouldRender check does not find a requirement left over from initialization.
            if (!wasInitialized)
            {
                IsRenderRequired = false;
                this.StateHasChanged();
            }
            else
            {
                // Checked again because OnParametersChanged may already have called
                // StateHasChanged, and ShouldRender clears the flag when it reads it.
                if (IsRenderRequired)
                {
                    this.StateHasChanged();
                }
            }
        }
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual void SetParametersAndTrackChanges(global::Microsoft.AspNetCore.Components.ParameterView parameters, ref global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<string, object?>>? changes, ref int renderRelevantChangeCount, int? previousIndex = null)
        {
            // A null previousIndex gives null + 1, which is null, so the index falls back to 0; a
            // caller passing 0 gets key 1.
            var currentIndex = previousIndex + 1 ?? default;
            _trackParameterChanges = false;
            global::System.Collections.Generic.Dictionary<string, object?>? changedParameters = null;
            foreach (var parameter in parameters)
            {
                switch (parameter.Name)
                {
                    case nameof(global::Telvevan.Components.Dividers.HexeDivider.Class):
                    {
                        var newValue = (string)parameter.Value;
                        // Counts as unchanged when both values are null or the current string
                        // equals the new one. Class "a" to "a" records nothing, while null to "b"
                        // stores null as the old value and adds one to the count.
                        if (!(Class == null && newValue is null || (Class != null && Class.Equals(parameter.Value))))
                        {
                            var oldValue = Class;
                            Class = (string)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters[nameof(global::Telvevan.Components.Dividers.HexeDivider.Class)] = oldValue;
                            renderRelevantChangeCount = renderRelevantChangeCount + 1;
                        }
                        break;
                    }
                    case nameof(global::Telvevan.Components.Dividers.HexeDivider.Style):
                    {
                        var newValue = (string)parameter.Value;
                        if (!(Style == null && newValue is null || (Style != null && Style.Equals(parameter.Value))))
                        {
                            var oldValue = Style;
                            Style = (string)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters[nameof(global::Telvevan.Components.Dividers.HexeDivider.Style)] = oldValue;
                            renderRelevantChangeCount = renderRelevantChangeCount + 1;
                        }
                        break;
                    }
                    case nameof(global::Telvevan.Components.Dividers.HexeDivider.IsWithinFlexContainer):
                    {
                        var newValue = (bool)parameter.Value;
                        // Value-type parameters cannot be null, so they are compared directly with
                        // Equals.
                        if (!IsWithinFlexContainer.Equals(newValue))
                        {
                            var oldValue = IsWithinFlexContainer;
                            IsWithinFlexContainer = (bool)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters[nameof(global::Telvevan.Components.Dividers.HexeDivider.IsWithinFlexContainer)] = oldValue;
                            renderRelevantChangeCount = renderRelevantChangeCount + 1;
                        }
                        break;
                    }
                    case nameof(global::Telvevan.Components.Dividers.HexeDivider.IsVertical):
                    {
                        var newValue = (bool)parameter.Value;
                        if (!IsVertical.Equals(newValue))
                        {
                            var oldValue = IsVertical;
                            IsVertical = (bool)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters[nameof(global::Telvevan.Components.Dividers.HexeDivider.IsVertical)] = oldValue;
                            renderRelevantChangeCount = renderRelevantChangeCount + 1;
                        }
                        break;
                    }
                    case nameof(global::Telvevan.Components.Dividers.HexeDivider.DividerType):
                    {
                        var newValue = (global::Telvevan.Components.Dividers.DividerType)parameter.Value;
                        if (!DividerType.Equals(newValue))
                        {
                            var oldValue = DividerType;
                            DividerType = (global::Telvevan.Components.Dividers.DividerType)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters[nameof(global::Telvevan.Components.Dividers.HexeDivider.DividerType)] = oldValue;
                            renderRelevantChangeCount = renderRelevantChangeCount + 1;
                        }
                        break;
                    }
                }
            }

            // The outer map is created only when this pass changed something, so null means no
            // changes at all.
            if (changedParameters != null)
            {
                changes ??= new();
                changes[currentIndex] = changedParameters;
            }

        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual void InvokeObserveParameterChangeMethods(global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<string, object?>>? changes, ref global::System.Collections.Generic.List<global::System.Threading.Tasks.Task>? invokeMethodTasks, int? previousIndex = null)
        {
            var currentIndex = previousIndex + 1 ?? default;

            global::System.Collections.Generic.Dictionary<string, object?>? thisChanges = null;
            // Leaves thisChanges null when there is no map or no entry for this index.
            // OnParametersChanged is still called in that case, with a RenbetiaParameterChanges
            // built from null.
            changes?.TryGetValue(currentIndex, out thisChanges);

            OnParametersChanged(new Annotations.RenbetiaParameterChanges(thisChanges));
        }
    #pragma warning restore 1998
    }
}
