/*
 * Shows a progress bar in each cell, sized by Value for the row and colored by Color, which
 * defaults to Primary. It replaces the base div wrapper, so Content is unused. The lambda reads
 * Value and Color at render time, so later changes are picked up.
 */
using Microsoft.AspNetCore.Components;

using Telvevan.Components.Progress;

namespace Telvevan.Components.Datatable;

public class HexeDatatableColumnDefinitionProgress<TItem> : HexeDatatableColumnDefinition<TItem>
{
    public Func<TItem, double>? Value { get; set; }
    public ProgressColor Color { get; set; } = ProgressColor.Primary;

    public HexeDatatableColumnDefinitionProgress()
    {
        RenderContent = context => builder =>
        {
            // Value
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "p-4 full-width");
            builder.OpenComponent<HexeProgressLinear>(2);
            builder.AddAttribute(3, "Value", (object)Value!(context));
            builder.AddAttribute(4, "Color", (object)Color);
            builder.CloseComponent();
            builder.CloseElement();
        };
    }
}
