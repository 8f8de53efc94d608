/*
 * Renders a section made of an outer container, an optional H6 title and an inner content div
 * whose classes the caller can extend.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telvevan.Components.Annotations;
using Telvevan.Components.Typography;

namespace Telvevan.Components.Pages;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class PageSection : ComponentBase
{
    [Parameter] public string? Title { get; set; }

    [Parameter] public RenderFragment? ChildContent { get; set; }

    [Parameter] public string? Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "page-section-container");

        // A null or empty Title omits the heading entirely, leaving only the content div.
        if (!string.IsNullOrEmpty(Title))
        {
            __builder.OpenComponent<HexeText>(2);
            __builder.AddComponentParameter(3, "Class", "hexe-section-container-title");
            __builder.AddComponentParameter(4, "Type", HexeTextType.H6);
            __builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                // Title is rendered as encoded text, so any HTML in it is shown as literal text.
                titleBuilder.AddContent(6, Title);
            }));
            __builder.CloseComponent();
        }

        __builder.OpenElement(7, "div");
        // Class follows a space; with Class "wide" this gives "hexe-section-container
        // page-section-content-container wide", while a null Class concatenates as empty and
        // leaves only a trailing space.
        __builder.AddAttribute(8, "class", "hexe-section-container page-section-content-container " + Class);
        __builder.AddContent(9, ChildContent);
        __builder.CloseElement();

        __builder.CloseElement();
    }
}
