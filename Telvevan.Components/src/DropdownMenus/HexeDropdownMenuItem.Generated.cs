/*
 * Copies the menu item's parameters, including the cascading parent menu, into its properties and
 * records the previous value of each one that changed, keyed by property name under index 0.
 * SetParametersAsync runs the copy only while change tracking is on, turns tracking back on, marks
 * the item initialized and requests a render on every pass, whether or not anything changed. The
 * observer hook is empty, so changes reach no method here.
 */
#pragma warning disable CS9113
#pragma warning disable CA1506
#pragma warning disable RS0016
#pragma warning disable RSEXPERIMENTAL002
namespace Telvevan.Components.DropdownMenus
{
    [global::System.CodeDom.Compiler.GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    public partial class HexeDropdownMenuItem
    {
        /// <summary>
        /// SetParametersAndTrackChanges clears this, and SetParametersAsync sets it back to true
        /// after every call, so each call begins with tracking on.
        /// </summary>
        private bool _trackParameterChanges = true;

        protected bool IsInitialized { get; private set; }

        public override global::System.Threading.Tasks.Task SetParametersAsync(global::Microsoft.AspNetCore.Components.ParameterView parameters)
        {
            if (_trackParameterChanges)
            {
                global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<string, object?>>? parameterChanges = null;
                // The changes map is local to this call, so each pass starts from an empty record.
                this.SetParametersAndTrackChanges(parameters, ref parameterChanges);
            }
            _trackParameterChanges = true;

            IsInitialized = true;

            // No comparison gates this call: an identical parameter set still requests a render,
            // leaving the decision to ShouldRender.
            this.StateHasChanged();

            return global::System.Threading.Tasks.Task.CompletedTask;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual void SetParametersAndTrackChanges(global::Microsoft.AspNetCore.Components.ParameterView parameters, ref global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<string, object?>>? changes, int? previousIndex = null)
        {
            // A null previousIndex falls through null + 1 to 0, so SetParametersAsync stores its
            // changes under key 0.
            var currentIndex = previousIndex + 1 ?? default;
            _trackParameterChanges = false;
            global::System.Collections.Generic.Dictionary<string, object?>? changedParameters = null;
            foreach (var parameter in parameters)
            {
                switch (parameter.Name)
                {
                    // The cascading HexeDropdownMenu arrives in the same ParameterView as the
                    // ordinary parameters, so it is tracked the same way.
                    case nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.HexeDropdownMenu):
                    {
                        var newValue = (global::Telvevan.Components.DropdownMenus.HexeDropdownMenu)parameter.Value;
                        // The this. qualifier is needed because the property has the same name as
                        // its type; the current menu is compared with Equals against the new
                        // instance.
                        if (!(this.HexeDropdownMenu == null && newValue is null || (this.HexeDropdownMenu != null && this.HexeDropdownMenu.Equals(parameter.Value))))
                        {
                            var oldValue = this.HexeDropdownMenu;
                            this.HexeDropdownMenu = (global::Telvevan.Components.DropdownMenus.HexeDropdownMenu)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters[nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.HexeDropdownMenu)] = oldValue;
                        }
                        break;
                    }
                    case nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.ChildContent):
                    {
                        var newValue = (global::Microsoft.AspNetCore.Components.RenderFragment)parameter.Value;
                        if (!(ChildContent == null && newValue is null || (ChildContent != null && ChildContent.Equals(parameter.Value))))
                        {
                            var oldValue = ChildContent;
                            ChildContent = (global::Microsoft.AspNetCore.Components.RenderFragment)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters[nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.ChildContent)] = oldValue;
                        }
                        break;
                    }
                    case nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.Class):
                    {
                        var newValue = (string)parameter.Value;
                        // Class "x" to "x" records nothing, and null to "x" stores null as the old
                        // value. The cases use nameof, so renaming a property keeps its label in
                        // step.
                        if (!(Class == null && newValue is null || (Class != null && Class.Equals(parameter.Value))))
                        {
                            var oldValue = Class;
                            Class = (string)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters[nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.Class)] = oldValue;
                        }
                        break;
                    }
                    case nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.Disabled):
                    {
                        var newValue = (bool)parameter.Value;
                        // The bool parameters Disabled and ForceLoad are compared by value, and
                        // their old values are stored boxed in the object-valued map.
                        if (!Disabled.Equals(newValue))
                        {
                            var oldValue = Disabled;
                            Disabled = (bool)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters[nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.Disabled)] = oldValue;
                        }
                        break;
                    }
                    case nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.Link):
                    {
                        var newValue = (string)parameter.Value;
                        if (!(Link == null && newValue is null || (Link != null && Link.Equals(parameter.Value))))
                        {
                            var oldValue = Link;
                            Link = (string)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters[nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.Link)] = oldValue;
                        }
                        break;
                    }
                    case nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.ForceLoad):
                    {
                        var newValue = (bool)parameter.Value;
                        if (!ForceLoad.Equals(newValue))
                        {
                            var oldValue = ForceLoad;
                            ForceLoad = (bool)(object)newValue!;
                            changedParameters ??= new();
                            changedParameters[nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.ForceLoad)] = oldValue;
                        }
                        break;
                    }
                    case nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.OnClick):
                    {
                        var newValue = (global::Microsoft.AspNetCore.Components.EventCallback)parameter.Value;
                        // EventCallback is a struct, so no null check is needed; Equals compares
                        // it with the boxed new value.
                        if (!OnClick.Equals(parameter.Value))
                        {
                            var oldValue = OnClick;
                            OnClick = newValue;
                            changedParameters ??= new();
                            changedParameters[nameof(global::Telvevan.Components.DropdownMenus.HexeDropdownMenuItem.OnClick)] = oldValue;
                        }
                        break;
                    }
                }
            }

            // The outer map is created only when at least one parameter changed in this pass, so a
            // pass without changes leaves it null.
            if (changedParameters != null)
            {
                changes ??= new();
                changes[currentIndex] = changedParameters;
            }

        }


        /// <summary>
        /// Has no body: calling it has no effect, and because it is virtual a derived class can
        /// override it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual void InvokeObserveParameterChangeMethods(global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<string, object?>>? changes, ref global::System.Collections.Generic.List<global::System.Threading.Tasks.Task>? invokeMethodTasks, int? previousIndex = null)
        {
        }
    #pragma warning restore 1998
    }
}
