namespace Telvevan.Components.Inputs
{
    using System;
    using System.Linq;
    using Telvevan.Components.Helpers;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;

    public partial class HexeDateRangePicker
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            base.BuildRenderTree(__builder);
        }

        protected internal override RenderFragment AdditionalContent { get => __builder =>
        {
            if (Suggestions == null || !Suggestions.Any())
                return;

            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "hexe-date-picker-suggestions");
            foreach (var suggestion in Suggestions)
            {
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "hexe-date-picker-suggestion");
                __builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler(new Action(() =>
                {
                    InvokeSuggestionAction(suggestion);
                }))));
                __builder.OpenElement(5, "span");
                __builder.AddContent(6, suggestion.Text);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }; }
    }
}
