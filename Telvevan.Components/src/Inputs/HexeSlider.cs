/*
 * Renders a numeric range slider by building its render tree by hand. It draws a label, then a
 * track with a filled part and two shaded disabled areas, optional tick marks, a native range
 * input, and an optional value label. The track sizes come from string fields that hold
 * percentages, which are written into inline CSS as they are. Browser input reaches SetInputValue
 * through a binder, on every move when Immediate is set or only on release otherwise. While the
 * cascading IsLoading flag is true, the slider stays in the tree but hidden, and a skeleton
 * follows it.
 */
#nullable enable

using System.CodeDom.Compiler;
using System.Globalization;
using System.Resources;
using System.Numerics;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

using Telvevan.Components.Annotations;
using Telvevan.Components.Resources;
using Telvevan.Components.Skeleton;
using Telvevan.Common.Helpers;

namespace Telvevan.Components.Inputs
{
    /// <summary>
    ///     A generic slider component
    /// </summary>
    [OptimizeSetParameters(SkipCallBaseImpl = true)]
    public partial class HexeSlider<T> : ComponentBase where T : struct, INumber<T>, IMinMaxValue<T>
    {
        /// <summary>
        /// Used both as the input's id and as the label's for attribute, so the label points at the
        /// range input.
        /// </summary>
        readonly string _elementId;
        readonly NumberHelper<T> _numberHelper;

        /// <summary>
        /// Sets how many identical tick marks are drawn when ShowTicks is on. It starts at 10.
        /// </summary>
        int _ticksCount = 10;
        /// <summary>
        /// These strings hold percentages without the % sign, which are placed into CSS calc
        /// expressions, and the raw text value of the input.
        /// </summary>
        string? _markerPosition;
        string? _disabledMinWidth;
        string? _disabledMaxWidth;
        string? _disabledMaxPosition;
        string? _inputValue;

        #region Properties

        /// <summary>
        /// Matched by the cascade name "IsLoading", so a cascading value with a different name or
        /// no name does not set it.
        /// </summary>
        [CascadingParameter(Name = "IsLoading")]
        public bool IsLoading { get; set; }

        /// <summary>
        ///     The class of the slider
        /// </summary>
        [Parameter]
        public string? Class { get; set; }

        /// <summary>
        /// Rendered as the text of the label element linked to the input.
        /// </summary>
        [Parameter]
        public string? Label { get; set; }

        /// <summary>
        ///     The value of the slider
        /// </summary>
        [Parameter, EditorRequired]
        public T Value { get; set; }

        /// <summary>
        ///     An event handler for value changes
        /// </summary>
        [Parameter]
        public EventCallback<T> ValueChanged { get; set; }

        /// <summary>
        /// Rendered as the boolean disabled attribute, which is left out when false.
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// When null, the tabindex attribute is left out and the browser's default tab order
        /// applies.
        /// </summary>
        [Parameter]
        public int? TabIndex { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether to update the value when the slider move
        /// </summary>
        [Parameter]
        public bool Immediate { get; set; }

        /// <summary>
        ///     The minimum value of the slider
        /// </summary>
        [Parameter]
        public T Min { get; set; }

        /// <summary>
        ///     The maximum value of the slider
        /// </summary>
        [Parameter]
        public T Max { get; set; }

        /// <summary>
        ///     Optional minimum value internal to <see cref="Min"/>
        /// </summary>
        [Parameter]
        public T? MinLimit { get; set; }

        /// <summary>
        ///     Optional maximum value internal to <see cref="Max"/>
        /// </summary>
        [Parameter]
        public T? MaxLimit { get; set; }

        /// <summary>
        ///     The step of the slider
        /// </summary>
        [Parameter]
        public T? Step { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether to show the value axis
        /// </summary>
        [Parameter]
        public bool ShowTicks { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether to show the slider value as a label near the slider
        /// </summary>
        [Parameter]
        public bool ShowValueLabel { get; set; }

        #endregion

        #region Methods

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // A null value drops the style attribute, so the slider is visible whenever it is not
            // loading.
            builder.AddAttribute(1, "style", this.IsLoading ? "display:none;" : null);
            // With a null Class the result is "hexe-slider " with a trailing space.
            builder.AddAttribute(2, "class", "hexe-slider " + this.Class);

            builder.OpenElement(3, "label");
            builder.AddAttribute(4, "class", "d-block");
            builder.AddAttribute(5, "for", _elementId);
            builder.AddContent(6, this.Label);
            builder.CloseElement();
            builder.AddMarkupContent(7, "\n\n    ");

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "hexe-slider-container");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "hexe-slider-inner-container");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "hexe-slider-filled");
            // For example, a marker position of "40" gives width:calc(40% - 6px).
            builder.AddAttribute(14, "style", $"width:calc({_markerPosition}% - 6px);");
            builder.CloseElement();
            builder.AddMarkupContent(15, "\n            ");

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "hexe-slider-disabled position-absolute");
            // The upper disabled area starts 6px past its position and is 6px shorter. For
            // example, "80" and "20" give left: calc(80% + 6px); width:calc(20% - 6px).
            builder.AddAttribute(18, "style", $"left: calc({_disabledMaxPosition}% + 6px); width:calc({_disabledMaxWidth}% - 6px);");
            builder.CloseElement();
            builder.AddMarkupContent(19, "\n            ");

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "hexe-slider-disabled");
            builder.AddAttribute(22, "style", $"width: calc({_disabledMinWidth}% - 6px)");
            builder.CloseElement();

            builder.CloseElement();

            if (this.ShowTicks)
            {
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", "hexe-slider-inner-container");
                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "class", "hexe-slider-ticks");

                // Every tick uses the same sequence number, so the diff matches the repeated ticks
                // by their position.
                for (var i = 0; i < _ticksCount; i++)
                    builder.AddMarkupContent(27, "<div class=\"d-flex flex-column position-relative\"><span class=\"hexe-slider-track-tick\"></span></div>");

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(28, "input");
            builder.AddAttribute(29, "id", _elementId);
            builder.AddAttribute(29, "class", "hexe-slider-input");
            builder.AddAttribute(30, "role", "slider");
            builder.AddAttribute(31, "type", "range");
            // The invariant culture writes decimals with a dot, such as 2.5, as the range input
            // expects, whatever the current culture is.
            builder.AddAttribute(32, "min", this.Min.ToString(null, CultureInfo.InvariantCulture));
            builder.AddAttribute(33, "max", this.Max.ToString(null, CultureInfo.InvariantCulture));
            // A null Step leaves out the step attribute, so the browser's default step is used.
            builder.AddAttribute(34, "step", this.Step?.ToString(null, CultureInfo.InvariantCulture));
            builder.AddAttribute(35, "disabled", this.Disabled);
            builder.AddAttribute(36, "tabindex", this.TabIndex);
            // The input shows the text in _inputValue, not Value, so any formatting of the value
            // is done by whoever sets that field.
            builder.AddAttribute(37, "value", BindConverter.FormatValue(_inputValue));
            // The binder turns the event's value into a string and passes it to SetInputValue. It
            // uses "oninput" for live updates and "onchange" to update only once the user lets go.
            builder.AddAttribute(38, this.Immediate ? "oninput" : "onchange",
                EventCallback.Factory.CreateBinder(this, SetInputValue, _inputValue));
            // Tells the renderer that this handler updates the value attribute, so the value typed
            // in the browser is kept in step with later renders.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();

            if (this.ShowValueLabel)
            {
                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "hexe-slider-value-label");
                builder.AddAttribute(41, "style", $"left:{_markerPosition}%;");
                // Formatted with the current culture, unlike min and max, so the label can use a
                // comma decimal where min and max use a dot.
                builder.AddContent(42, this.Value.ToString());
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();

            if (this.IsLoading)
            {
                // The skeleton comes after the hidden slider, so it takes the slider's place at a
                // fixed height of 25px.
                builder.OpenComponent<HexeSkeleton>(43);
                builder.AddComponentParameter(44, "Height", "25px");
                builder.CloseComponent();
            }
        }

        #endregion
    }
}
