/*
 * Renders a page heading: the Title text in an H5 text component, wrapped in a flex-row div with
 * bottom margin and page-title classes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telvevan.Components.Typography;

namespace Telvevan.Components.Pages;

public class ManageEntityPageTitle : ComponentBase
{
    [Parameter][EditorRequired] public required string Title { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "d-flex flex-row mb-8 align-center page-title");
        __builder.OpenComponent<HexeText>(2);
        __builder.AddComponentParameter(3, "Type", HexeTextType.H5);
        __builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(textBuilder =>
        {
            // Title is added as text content, so it is encoded rather than parsed as HTML.
            textBuilder.AddContent(5, Title);
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
