using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.JavaScript;
using System.Text;
using System.Threading.Tasks;
using Telvevan.Components;
using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.AspNetCore.Components.WebAssembly.Http;

namespace Telvevan.Components.Progress
{
    [GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    [OptimizeSetParameters(SkipCallBaseImpl = true)]
    public class HexeProgressLinear : ComponentBase
    {
        [Parameter]
        public int Size { get; set; } = MEDIUM_SIZE;

        [Parameter]
        public bool IsIndeterminate { get; set; } = false;

        [Parameter]
        public ProgressColor Color { get; set; } = ProgressColor.Primary;

        [Parameter]
        public double Value { get; set; } = 0;

        [Parameter]
        public bool HasBuffer { get; set; } = false;

        [Parameter]
        public double BufferValue { get; set; }

        [Parameter]
        public bool IsRounded { get; set; } = false;

        [Parameter]
        public bool IsStriped { get; set; } = false;

        [Parameter]
        public bool IsVertical { get; set; } = false;

        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        [Parameter]
        public string? Style { get; set; }

        [Parameter]
        public string? Class { get; set; }

        [ObserveParameterChange(nameof(Value), nameof(BufferValue))]
        private void OnBarTransformInvalidate()
        {
            UpdateBarTransforms();
        }

        [ObserveParameterChange]
        private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
        {
            _shouldRender |= parametersChanged.Count > 0;

            if (!IsInitialized)
            {
                UpdateStyle();
                UpdateClass();
                UpdateBarTransforms();
            }
            else if (_shouldRender)
            {
                UpdateStyle();
                UpdateClass();
            }
        }

        protected override bool ShouldRender()
        {
            var result = _shouldRender;
            _shouldRender = false;
            return result;
        }

        private void UpdateClass()
        {
            _cssClassBuilder.Clear()
                            .Append("hexe-progress-linear")
                            .Append(' ')
                            .Append(ProgressColorHelper.ToStringColor(Color));
            if (IsVertical)
            {
                _cssClassBuilder.Append(" vertical");
            }
            else
            {
                _cssClassBuilder.Append(" horizontal");
            }

            if (IsRounded)
            {
                _cssClassBuilder.Append(" rounded");
            }

            if (IsStriped)
            {
                _cssClassBuilder.Append(" striped");
            }

            if (IsIndeterminate)
            {
                _cssClassBuilder.Append(" indeterminate-progress");
            }
            else if (HasBuffer)
            {
                _cssClassBuilder.Append(" with-buffer");
            }

            _cssClassBuilder.Append(' ')
                            .Append(Class);

            _cssClass = _cssClassBuilder.ToString();
        }

        private void UpdateStyle()
        {
            if (IsVertical)
            {
                _styleBuilder.Append(" width:")
                             .Append(Size)
                             .Append("px;");
            }
            else
            {
                _styleBuilder.Append(" height:")
                             .Append(Size)
                             .Append("px;");
            }

            _styleBuilder.Append(' ')
                         .Append(Style);
            _style = _styleBuilder.ToString();
            _styleBuilder.Clear();
        }

        private void UpdateBarTransforms()
        {
            _styledBar1Transform = GetStyleBarTransform(Value);
            _styledBar2Transform = GetStyleBarTransform(BufferValue);
        }

        private string GetStyleBarTransform(double value)
        {
            string axis = "X(-";
            if (IsVertical)
            {
                axis = "Y(";
            }

            value = Math.Max(0, Math.Min(100, value));
            return $"transform:translate{axis}{(int)Math.Round(100 - value)}%);";
        }

        protected bool IsInitialized { get; private set; } = false;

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

            if (invokeMethodTasks is not null)
            {
                await Task.WhenAll(invokeMethodTasks);
            }
            StateHasChanged();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, int? previousIndex = default)
        {
            var index = previousIndex is null
                ? default 
                : previousIndex.GetValueOrDefault() + 1;
            _trackParameterChanges = false;
            Dictionary<string, object?>? componentChanges = null;
            foreach (var parameter in parameters)
            {
                switch (parameter.Name)
                {
                    case "Color":
                        if (!Color.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(Color)] = Color;
                            Color = (ProgressColor)parameter.Value;
                        }
                        break;
                    case "Value":
                        if (!Value.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(Value)] = Value;
                            Value = (double)parameter.Value;
                        }
                        break;
                    case "Style":
                        if (!(Style == null && parameter.Value == null || Style != null && Style.Equals(parameter.Value)))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(Style)] = Style;
                            Style = (string?)parameter.Value;
                        }
                        break;
                    case "HasBuffer":
                        if (!HasBuffer.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(HasBuffer)] = HasBuffer;
                            HasBuffer = (bool)parameter.Value;
                        }
                        break;
                    case "IsRounded":
                        if (!IsRounded.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(IsRounded)] = IsRounded;
                            IsRounded = (bool)parameter.Value;
                        }
                        break;
                    case "IsStriped":
                        if (!IsStriped.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(IsStriped)] = IsStriped;
                            IsStriped = (bool)parameter.Value;
                        }
                        break;
                    case "Size":
                        if (!Size.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(Size)] = Size;
                            Size = (int)parameter.Value;
                        }
                        break;
                    case "IsIndeterminate":
                        if (!IsIndeterminate.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(IsIndeterminate)] = IsIndeterminate;
                            IsIndeterminate = (bool)parameter.Value;
                        }
                        break;
                    case "BufferValue":
                        if (!BufferValue.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(BufferValue)] = BufferValue;
                            BufferValue = (double)parameter.Value;
                        }
                        break;
                    case "IsVertical":
                        if (!IsVertical.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(IsVertical)] = IsVertical;
                            IsVertical = (bool)parameter.Value;
                        }
                        break;
                    case "ChildContent":
                        if (!((ChildContent == null && parameter.Value == null) || (ChildContent != null && ChildContent.Equals(parameter.Value))))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(ChildContent)] = ChildContent;
                            ChildContent = (RenderFragment?)parameter.Value;
                        }
                        break;
                    case "Class":
                        if (!((Class == null && parameter.Value == null) || (Class != null && Class.Equals(parameter.Value))))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(Class)] = Class;
                            Class = (string?)parameter.Value;
                        }
                        break;
                }
            }
            if (componentChanges is not null)
            {
                (changes ?? (changes = new()))[index] = componentChanges;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = default)
        {
            var index = previousIndex is null
                ? default 
                : previousIndex.GetValueOrDefault() + 1;
            Dictionary<string, object?>? componentChanges = null;
            _ = changes?.TryGetValue(index, out componentChanges);
            if (componentChanges is not null)
            {
                if (componentChanges.ContainsKey(nameof(Value)) || componentChanges.ContainsKey(nameof(BufferValue)))
                {
                    OnBarTransformInvalidate();
                }
            }
            OnParametersChanged(new(componentChanges));
        }
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", _cssClass);
            __builder.AddAttribute(2, "style", _style);
            __builder.AddAttribute(3, "role", "progressbar");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "hexe-progress-linear-bars");
            if (IsIndeterminate)
            {
                __builder.AddMarkupContent(6, "<div class=\"hexe-progress-linear-bar\"></div>\n            <div class=\"hexe-progress-linear-bar\"></div>");
            }
            else if (HasBuffer)
            {
                __builder.AddMarkupContent(7, "<div class=\"hexe-progress-linear-bar\"></div>\n            ");
                __builder.OpenElement(8, "div");
                __builder.AddAttribute(9, "class", "hexe-progress-linear-bar");
                __builder.AddAttribute(10, "style", _styledBar1Transform);
                __builder.CloseElement();
                __builder.AddMarkupContent(11, "\n            ");
                __builder.OpenElement(12, "div");
                __builder.AddAttribute(13, "class", "hexe-progress-linear-bar last");
                __builder.AddAttribute(14, "style", _styledBar2Transform);
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(15, "div");
                __builder.AddAttribute(16, "class", "hexe-progress-linear-bar");
                __builder.AddAttribute(17, "style", _styledBar1Transform);
                __builder.CloseElement();
            }
            __builder.CloseElement();
            if (ChildContent is not null)
            {
                __builder.OpenElement(18, "div");
                __builder.AddAttribute(19, "class", "hexe-progress-linear-content");
                __builder.AddContent(20, ChildContent);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
        private bool _shouldRender = true;
        private string? _styledBar1Transform;
        private string? _styledBar2Transform;
        private string? _style;
        private readonly StringBuilder _cssClassBuilder = new StringBuilder();
        private readonly StringBuilder _styleBuilder = new StringBuilder();
        private string? _cssClass;

        public const int SMALL_SIZE = 4;

        public const int MEDIUM_SIZE = 8;

        public const int LARGE_SIZE = 12;
        private bool _trackParameterChanges = true;
    }
}
