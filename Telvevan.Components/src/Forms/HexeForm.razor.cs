using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Telvevan.Components.Annotations;

namespace Telvevan.Components.Forms
{
    [Telvevan.Components.Annotations.OptimizeSetParameters(SkipCallBaseImpl = true)]
    [System.CodeDom.Compiler.GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    public partial class HexeForm<T> : ComponentBase
    {
        private bool _trackParameterChanges = true;
        private EditContext _editContext = null!;
        
        [Parameter, EditorRequired]
        public required T Model { get; set; }

        [Parameter]
        public bool? IsLoading { get; set; }

        [Parameter]
        public string? Class { get; set; }

        [Parameter]
        public string? Style { get; set; }

        [Parameter, EditorRequired]
        public required RenderFragment ChildContent { get; set; }
        
        [ObserveParameterChange(nameof(Model))]
        private void OnModelChanged(T value)
        {
            _editContext = new EditContext(Model);
        }

        public bool Validate()
        {
            return _editContext.Validate();
        }

        protected bool IsInitialized { get; private set; }

        public override async Task SetParametersAsync(ParameterView parameters)
        {
            List<Task>? invokeMethodTasks = null;
            if (_trackParameterChanges)
            {
                Dictionary<int, Dictionary<string, object?>>? changes = null;
                SetParametersAndTrackChanges(parameters, ref changes);
                InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks);
            }

            _trackParameterChanges = true;
            IsInitialized = true;
            if (invokeMethodTasks is not null) await Task.WhenAll(invokeMethodTasks);
            base.StateHasChanged();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, int? previousIndex = null)
        {
            var index = (previousIndex + 1) ?? 0;
            _trackParameterChanges = false;
            Dictionary<string, object?>? previousValues = null;
            foreach (var parameter in parameters)
            {
                switch (parameter.Name)
                {
                    case "Model":
                        {
                            var value = (T)parameter.Value;
                            if (Model is null && parameter.Value is null || Model is not null && Model.Equals(parameter.Value)) continue;
                            var oldValue = Model;
                            Model = value;
                            (previousValues ??= [])[nameof(Model)] = oldValue;
                            break;
                        }
                    case "IsLoading":
                        {
                            var value = (bool?)parameter.Value;
                            if (IsLoading is null && parameter.Value is null || IsLoading is not null && IsLoading.Equals(parameter.Value)) continue;
                            var oldValue = IsLoading;
                            IsLoading = value;
                            (previousValues ??= [])[nameof(IsLoading)] = oldValue;
                            break;
                        }
                    case "Class":
                        {
                            var value = (string)parameter.Value;
                            if (!(Class is null && parameter.Value is null) && !(Class is not null && Class.Equals(parameter.Value)))
                            {
                                var oldValue = Class;
                                Class = value;
                                (previousValues ??= [])[nameof(Class)] = oldValue;
                            }
                            break;
                        }
                    case "Style":
                        {
                            var value = (string)parameter.Value;
                            if (!(Style is null && parameter.Value is null) && !(Style is not null && Style.Equals(parameter.Value)))
                            {
                                var oldValue = Style;
                                Style = value;
                                (previousValues ??= [])[nameof(Style)] = oldValue;
                            }
                            break;
                        }
                    case "ChildContent":
                        {
                            var value = (RenderFragment)parameter.Value;
                            if (!(ChildContent is null && parameter.Value is null) && !(ChildContent is not null && ChildContent.Equals(parameter.Value)))
                            {
                                var oldValue = ChildContent;
                                ChildContent = value;
                                (previousValues ??= [])[nameof(ChildContent)] = oldValue;
                            }
                            break;
                        }
                }
            }

            if (previousValues is not null) (changes ??= [])[index] = previousValues;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
        {
            var index = (previousIndex + 1) ?? 0;
            Dictionary<string, object?>? previousValues = null;
            changes?.TryGetValue(index, out previousValues);
            if (previousValues != null)
            {
                if (previousValues.TryGetValue("Model", out var oldModelValue))
                {
                    OnModelChanged((T)oldModelValue!);
                }
            }
        }
    }
}
