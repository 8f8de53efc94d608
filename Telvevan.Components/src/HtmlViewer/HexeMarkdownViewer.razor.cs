using Microsoft.AspNetCore.Components;
using Telvevan.Common.Helpers;

namespace Telvevan.Components.HtmlViewer
{
    [Telvevan.Components.Annotations.OptimizeSetParameters(SkipCallBaseImpl = true)]
    [System.CodeDom.Compiler.GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    public partial class HexeMarkdownViewer: ComponentBase
    {
        private const string CONTENT_CLASS = "hexe-markdown-content";

        private bool _trackParameterChanges = true;
        private string? _htmlContent;

        [Parameter]
        public string? Markdown { get; set; }

        [Parameter]
        public string? Class { get; set; }

        [Parameter]
        public string? Height { get; set; }

        private string RootClass => !string.IsNullOrEmpty(Class)
            ? $"{CONTENT_CLASS} {Class}"
            : CONTENT_CLASS;

        private string? RootStyle => !string.IsNullOrEmpty(Height)
            ? $"height:{Height};overflow-y:auto;"
            : null;

        [Telvevan.Components.Annotations.ObserveParameterChange(new string[] { "Markdown" })]
        private void OnMarkdownChanged(string? previousMarkdown)
        {
            _htmlContent = MarkdownHelper.ToHtml(Markdown);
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
                    case "Markdown":
                        {
                            var value = (string)parameter.Value;
                            if (!(Markdown is null && parameter.Value is null) && !(Markdown is not null && Markdown.Equals(parameter.Value)))
                            {
                                var oldValue = Markdown;
                                Markdown = value;
                                (previousValues ??= [])[nameof(Markdown)] = oldValue;
                            }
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
                    case "Height":
                        {
                            var value = (string)parameter.Value;
                            if (!(Height is null && parameter.Value is null) && !(Height is not null && Height.Equals(parameter.Value)))
                            {
                                var oldValue = Height;
                                Height = value;
                                (previousValues ??= [])[nameof(Height)] = oldValue;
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
                if (previousValues.TryGetValue("Markdown", out var oldMarkdownValue))
                {
                    OnMarkdownChanged((string?)oldMarkdownValue);
                }
            }
        }
    }
}
