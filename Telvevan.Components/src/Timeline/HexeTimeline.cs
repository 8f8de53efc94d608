namespace Telvevan.Components.Timeline;

using Telvevan.Common.Extensions;
using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;

/// <summary>
/// Displays a vertical or horizontal timeline with customizable item content.
/// </summary>
/// <example>
/// <code>
/// <![CDATA[
/// <HexeTimeline Items="Events" Type="TimelineType.Vertical">
///     <ItemTemplate Context="item">
///         <strong>@item.Title</strong>
///         <span>@item.FormattedDateTime</span>
///     </ItemTemplate>
/// </HexeTimeline>
/// ]]>
/// </code>
/// </example>
/// <typeparam name="TItem">The type of timeline items. Must implement <see cref="ITimelineItem"/>.</typeparam>
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeTimeline<TItem> : ComponentBase where TItem : ITimelineItem
{
    private string _classes;

    /// <summary>
    /// Additional CSS class applied to the timeline container.
    /// </summary>
    [Parameter]
    public string Class { get; set; }

    /// <summary>
    /// Gets or sets the style.
    /// </summary>
    /// <value>
    /// The style.
    /// </value>
    [Parameter]
    public string Style { get; set; }

    /// <summary>
    /// The layout orientation of the timeline.
    /// </summary>
    [Parameter]
    public TimelineType Type { get; set; }

    /// <summary>
    /// The collection of timeline items to display.
    /// </summary>
    [Parameter]
    public TItem[] Items { get; set; } = [];

    /// <summary>
    /// Render fragment that defines the template for each timeline item.
    /// </summary>
    [Parameter]
    public RenderFragment<TItem> ItemTemplate { get; set; }

    /// <summary>
    /// Optional function that returns a CSS class for each timeline item based on its value.
    /// </summary>
    [Parameter]
    public Func<TItem, string> GetItemClass { get; set; }

    /// <summary>
    /// Recomputed only when Type or Class change. For example, a Type named HorizontalLine plus
    /// Class "x" gives "horizontal-line x".
    /// </summary>
    [ObserveParameterChange(nameof(Type), nameof(Class))]
    private void OnParametersChanged()
    {
        _classes = $"{Type.ToString().ToKebabCase()} {Class}".Trim();
    }

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "ul");
        __builder.AddAttribute(1, "class", "hexe-timeline " + (_classes ?? Type.ToString().ToKebabCase()));
        __builder.AddAttribute(2, "style", Style);

        // Items defaults to an empty array, so no rows render when it is unset. A null value would
        // throw here.
        foreach (var timelineItem in Items)
        {
            __builder.OpenElement(3, "li");
            // When GetItemClass is null, the class is just "hexe-timeline-item " with a trailing
            // space.
            __builder.AddAttribute(4, "class", "hexe-timeline-item " + GetItemClass?.Invoke(timelineItem));
            __builder.AddMarkupContent(5, "<span class=\"hexe-timeline-point\"></span>\r\n\r\n            ");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "hexe-timeline-item-container");
            __builder.OpenElement(8, "div");
            __builder.AddAttribute(9, "class", "hexe-timeline-item-header");
            __builder.OpenElement(10, "b");
            __builder.AddAttribute(11, "class", "hexe-timeline-item-title");
            __builder.AddContent(12, timelineItem.Title);
            __builder.CloseElement();
            
            // The date span is omitted entirely for null or empty text, so no margin-only element
            // remains.
            if (!string.IsNullOrEmpty(timelineItem.FormattedDateTime))
            {
                __builder.OpenElement(13, "span");
                __builder.AddAttribute(14, "class", "hexe-timeline-item-datetime hexe-typography-nowrap ml-4");
                __builder.AddContent(15, timelineItem.FormattedDateTime);
                __builder.CloseElement();
            }
            
            __builder.CloseElement();
            __builder.AddMarkupContent(16, "\r\n\r\n                ");
            __builder.OpenElement(17, "div");
            __builder.AddAttribute(18, "class", "hexe-timeline-item-content");
            // ItemTemplate is invoked without a null check, so it must be supplied whenever Items
            // is non-empty.
            __builder.AddContent(19, ItemTemplate.Invoke(timelineItem));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }
}
