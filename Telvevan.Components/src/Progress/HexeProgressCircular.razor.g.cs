using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.JavaScript;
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
    [OptimizeRender]
    [OptimizeSetParameters(SkipCallBaseImpl = true)]
    public class HexeProgressCircular : ComponentBase
    {
        [Parameter]
        public int Size { get; set; } = MEDIUM_SIZE;

        [Parameter]
        public bool IsIndeterminate { get; set; } = false;

        [Parameter]
        public ProgressColor Color { get; set; } = ProgressColor.Primary;

        [Parameter]
        public int StrokeWidth { get; set; } = 3;

        [Parameter]
        public double Value { get; set; } = 0;

        [Parameter]
        public string? Style { get; set; }

        [Parameter]
        public string? Class { get; set; }

        [ObserveParameterChange(nameof(Value))]
        private void OnValueChanged(double previousValue)
        {
            _svgValue = ConvertToSvgValue(Value);
            UpdateSvg();
        }

        [ObserveParameterChange(nameof(IsIndeterminate), nameof(Color))]
        private void OnClassOrSvgInvalidate()
        {
            UpdateClass();
            UpdateSvg();
        }

        [ObserveParameterChange]
        private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
        {
            if (!IsInitialized)
            {
                UpdateClass();
                UpdateSvg();
            }
        }

        private void UpdateClass()
        {
            _progressClasses = "hexe-progress-circular " +
                               (IsIndeterminate ? "indeterminate-progress" : "static-progress") + " " +
                               ProgressColorHelper.ToStringColor(Color);
        }

        private void UpdateSvg()
        {
            _svgStyle = null;
            _svgClasses = "hexe-progress-circular-circle " +
                          (IsIndeterminate ? "indeterminate-progress" : "static-progress");

            if (!IsIndeterminate)
            {
                _svgValue = ConvertToSvgValue(Value);
                _svgStyle = $"stroke-dasharray:{STROKE_DASH_ARRAY_VALUE}; stroke-dashoffset:{_svgValue};";
            }
        }

        private static int ConvertToSvgValue(double valueToConvert)
        {
            var val = Math.Min(Math.Max(0, valueToConvert), 100);
            var result = STROKE_DASH_ARRAY_VALUE - STROKE_DASH_ARRAY_VALUE * (val / 100);
            return (int)Math.Round(result);
        }

        protected bool IsInitialized { get; private set; } = false;

        protected bool IsRenderRequired { get; private set; }

        protected void RequireRender()
        {
            IsRenderRequired = true;
        }

        protected void ResetRender()
        {
            IsRenderRequired = false;
        }

        protected override bool ShouldRender()
        {
            var result = IsRenderRequired;
            IsRenderRequired = false;
            return result;
        }

        public override async Task SetParametersAsync(ParameterView parameters)
        {
            List<Task>? invokeMethodTasks = null;
            if (_trackParameterChanges)
            {
                Dictionary<int, Dictionary<string, object?>>? changes = null;
                int renderRelevantChangeCount = 0;
                SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);
                if (!IsInitialized || renderRelevantChangeCount > 0)
                {
                    IsRenderRequired = true;
                }

                InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks);
            }
            _trackParameterChanges = true;
            var wasInitialized = IsInitialized;
            IsInitialized = true;

            if (invokeMethodTasks is not null)
            {
                await Task.WhenAll(invokeMethodTasks);
            }
            if (!wasInitialized)
            {
                IsRenderRequired = false;
                StateHasChanged();
            }
            else if (IsRenderRequired)
            {
                StateHasChanged();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, ref int renderRelevantChangeCount, int? previousIndex = default)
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
                    case "Value":
                        if (!Value.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(Value)] = Value;
                            Value = (double)parameter.Value;
                            renderRelevantChangeCount += 1;
                        }
                        break;
                    case "Color":
                        if (!Color.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(Color)] = Color;
                            Color = (ProgressColor)parameter.Value;
                            renderRelevantChangeCount += 1;
                        }
                        break;
                    case "Style":
                        if (!(Style == null && parameter.Value == null || Style != null && Style.Equals(parameter.Value)))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(Style)] = Style;
                            Style = (string?)parameter.Value;
                            renderRelevantChangeCount += 1;
                        }
                        break;
                    case "Size":
                        if (!Size.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(Size)] = Size;
                            Size = (int)parameter.Value;
                            renderRelevantChangeCount += 1;
                        }
                        break;
                    case "IsIndeterminate":
                        if (!IsIndeterminate.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(IsIndeterminate)] = IsIndeterminate;
                            IsIndeterminate = (bool)parameter.Value;
                            renderRelevantChangeCount += 1;
                        }
                        break;
                    case "StrokeWidth":
                        if (!StrokeWidth.Equals(parameter.Value))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(StrokeWidth)] = StrokeWidth;
                            StrokeWidth = (int)parameter.Value;
                            renderRelevantChangeCount += 1;
                        }
                        break;
                    case "Class":
                        if (!((Class == null && parameter.Value == null) || (Class != null && Class.Equals(parameter.Value))))
                        {
                            (componentChanges ?? (componentChanges = new()))[nameof(Class)] = Class;
                            Class = (string?)parameter.Value;
                            renderRelevantChangeCount += 1;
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
                if (componentChanges.TryGetValue(nameof(Value), out var changedParameterValue1))
                {
                    OnValueChanged((double)changedParameterValue1!);
                }
                if (componentChanges.ContainsKey(nameof(IsIndeterminate)) || componentChanges.ContainsKey(nameof(Color)))
                {
                    OnClassOrSvgInvalidate();
                }
            }
            OnParametersChanged(new(componentChanges));
        }
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", Class);
            __builder.AddAttribute(2, "style", Style + " width:" + (Size) + "px; height:" + (Size) + "px;");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", _progressClasses);
            __builder.AddAttribute(5, "role", "progressbar");
            __builder.AddAttribute(6, "style", "width:" + (Size) + "px; height:" + (Size) + "px;");
            __builder.OpenElement(7, "svg");
            __builder.AddAttribute(8, "class", "hexe-progress-circular-svg");
            __builder.AddAttribute(9, "viewBox", "22 22 44 44");
            __builder.OpenElement(10, "circle");
            __builder.AddAttribute(11, "class", _svgClasses);
            __builder.AddAttribute(12, "cx", "44");
            __builder.AddAttribute(13, "cy", "44");
            __builder.AddAttribute(14, "r", "20");
            __builder.AddAttribute(15, "fill", "none");
            __builder.AddAttribute(16, "stroke-width", StrokeWidth);
            __builder.AddAttribute(17, "style", _svgStyle);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        private int _svgValue;
        private string? _svgStyle;
        private string? _svgClasses;
        private string? _progressClasses;

        public const int SMALL_SIZE = 24;

        public const int MEDIUM_SIZE = 40;

        public const int LARGE_SIZE = 56;

        private const int STROKE_DASH_ARRAY_VALUE = 126;
        private bool _trackParameterChanges = true;
    }
}
