/*
 * Copies incoming parameter values into the dropdown menu's properties one by one and notes which
 * of them changed, storing each changed parameter's previous value under its name.
 * SetParametersAsync completes synchronously and requests a render after every parameter pass,
 * whatever changed. It does not call the observer hook.
 */
#pragma warning disable CS9113
#pragma warning disable CA1506
#pragma warning disable RS0016
#pragma warning disable RSEXPERIMENTAL002
namespace Telvevan.Components.DropdownMenus
{
    [global::System.CodeDom.Compiler.GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    public partial class HexeDropdownMenu
    {
        private bool _trackParameterChanges = true;

        protected bool IsInitialized { get; private set; }

        public override global::System.Threading.Tasks.Task SetParametersAsync(global::Microsoft.AspNetCore.Components.ParameterView parameters)
        {
            // Always true on entry, because the flag is reset below after each call;
            // SetParametersAndTrackChanges clears it while values are copied.
            if (_trackParameterChanges)
            {
                global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<string, object?>>? parameterChanges = null;
                this.SetParametersAndTrackChanges(parameters, ref parameterChanges);
            }
            _trackParameterChanges = true;

            IsInitialized = true;

            // Requested unconditionally, so even a pass with unchanged parameters asks for a
            // render, subject to ComponentBase's ShouldRender.
            this.StateHasChanged();

            return global::System.Threading.Tasks.Task.CompletedTask;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual void SetParametersAndTrackChanges(global::Microsoft.AspNetCore.Components.ParameterView parameters, ref global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<string, object?>>? changes, int? previousIndex = null)
        {
            // A null previousIndex turns null + 1 into null, so the key falls back to 0.
            var currentIndex = previousIndex + 1 ?? default;
            _trackParameterChanges = false;
            global::System.Collections.Generic.Dictionary<string, object?>? changedParameters = null;
            foreach (var parameter in parameters)
            {
                switch (parameter.Name)
                {
                    // The case labels are literal strings and must match the property names
                    // exactly, or the value matches no case and the property keeps its old value.
                    case "Reference":
                    {
                        var newValue = (global::Microsoft.AspNetCore.Components.RenderFragment<global::Telvevan.Components.DropdownMenus.HexeDropdownMenu>)parameter.Value;
                        // Null to null or an Equals match counts as unchanged; otherwise the old
                        // fragment is stored under "Reference".
                        if (!(Reference == null && newValue is null || (Reference != null && Reference.Equals(parameter.Value))))
                        {
                            var oldValue = Reference;
                            Reference = (global::Microsoft.AspNetCore.Components.RenderFragment<global::Telvevan.Components.DropdownMenus.HexeDropdownMenu>)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters["Reference"] = oldValue;
                        }
                        break;
                    }
                    case "Content":
                    {
                        var newValue = (global::Microsoft.AspNetCore.Components.RenderFragment)parameter.Value;
                        if (!(Content == null && newValue is null || (Content != null && Content.Equals(parameter.Value))))
                        {
                            var oldValue = Content;
                            Content = (global::Microsoft.AspNetCore.Components.RenderFragment)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters["Content"] = oldValue;
                        }
                        break;
                    }
                    case "Class":
                    {
                        var newValue = (string)parameter.Value;
                        if (!(Class == null && newValue is null || (Class != null && Class.Equals(parameter.Value))))
                        {
                            var oldValue = Class;
                            Class = (string)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters["Class"] = oldValue;
                        }
                        break;
                    }
                    case "ClassContent":
                    {
                        var newValue = (string)parameter.Value;
                        if (!(ClassContent == null && newValue is null || (ClassContent != null && ClassContent.Equals(parameter.Value))))
                        {
                            var oldValue = ClassContent;
                            ClassContent = (string)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters["ClassContent"] = oldValue;
                        }
                        break;
                    }
                    case "OnVisibilityChange":
                    {
                        var newValue = (global::Microsoft.AspNetCore.Components.EventCallback)parameter.Value;
                        // EventCallback is a struct, so it is never null and is compared with the
                        // boxed new value through Equals.
                        if (!OnVisibilityChange.Equals(parameter.Value))
                        {
                            var oldValue = OnVisibilityChange;
                            OnVisibilityChange = newValue;
                            changedParameters ??= new();
                            changedParameters["OnVisibilityChange"] = oldValue;
                        }
                        break;
                    }
                }
            }

            if (changedParameters != null)
            {
                changes ??= new();
                changes[currentIndex] = changedParameters;
            }

        }


        /// <summary>
        /// Empty, so calling it has no effect; being virtual, it can be overridden in a derived
        /// class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual void InvokeObserveParameterChangeMethods(global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<string, object?>>? changes, ref global::System.Collections.Generic.List<global::System.Threading.Tasks.Task>? invokeMethodTasks, int? previousIndex = null)
        {
        }
    #pragma warning restore 1998
    }
}
