using Microsoft.AspNetCore.Components;
using Telvevan.Components.Services.HotKeys;

namespace Telvevan.Components.HotKeys
{
    [Telvevan.Components.Annotations.OptimizeSetParameters(SkipCallBaseImpl = true)]
    [System.CodeDom.Compiler.GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    public partial class HexeHotKeysDisplay: ComponentBase
    {
        private bool _trackParameterChanges = true;
        private int? _oldHotKeysCount;

        [Parameter, EditorRequired]
        public IReadOnlyList<HotKey> HotKeys { get; set; } = null!;

        [Parameter]
        public bool Inline { get; set; }

        protected bool IsInitialized { get; private set; }

        public override Task SetParametersAsync(ParameterView parameters)

        {
            if (_trackParameterChanges)
            {
                Dictionary<int, Dictionary<string, object?>>? changes = null;
                SetParametersAndTrackChanges(parameters, ref changes);
            }

            _trackParameterChanges = true;
            IsInitialized = true;
            base.StateHasChanged();
            return Task.CompletedTask;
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
                    case "HotKeys":
                        {
                            var value = (IReadOnlyList<HotKey>)parameter.Value;
                            if (HotKeys is null && parameter.Value is null || HotKeys is not null && HotKeys.Equals(parameter.Value) && _oldHotKeysCount == value?.Count) continue;
                            var oldValue = HotKeys;
                            HotKeys = value;
                            _oldHotKeysCount = value?.Count;
                            (previousValues ??= [])[nameof(HotKeys)] = oldValue;
                            break;
                        }
                    case "Inline":
                        {
                            var value = (bool)parameter.Value;
                            if (!Inline.Equals(parameter.Value))
                            {
                                var oldValue = Inline;
                                Inline = value;
                                (previousValues ??= [])[nameof(Inline)] = oldValue;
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
        }
    }
}
