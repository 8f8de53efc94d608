/*
 * Describes a footer cell shown above the column whose id is ShowAboveColumnId. The non-generic
 * interface method casts the object summary to TSummary and renders through RenderContent. By
 * default that wraps Content in an ellipsis div with padding.
 */
using Microsoft.AspNetCore.Components;

using Telvevan.MVVM.Enums;
using Telvevan.Common.Helpers;

namespace Telvevan.Components.Datatable;

public class HexeDatatableFooterColumnDefinition<TSummary> : IHexeDatatableFooterColumnDefinition
    where TSummary : class
{
    public int ShowAboveColumnId { get; init; }
    public DatatableCellContentAlignment Alignment { get; init; }
    public RenderFragment<TSummary?>? Content { get; init; }
    internal RenderFragment<TSummary?> RenderContent { get; set; }
    /// <summary>
    /// Lets code that only knows the summary as object render this footer cell.
    /// </summary>
    RenderFragment IHexeDatatableFooterColumnDefinition.RenderContent(object? summary) =>
        RenderContent(CastToHelper<TSummary?>.From(summary));

    public HexeDatatableFooterColumnDefinition()
    {
        RenderContent = context => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "hexe-typography-ellipsis p-4");
            builder.AddContent(2, Content, context);
            builder.CloseElement();
        };
    }
}
