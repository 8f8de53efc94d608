namespace Telvevan.Components.HtmlViewer
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.RenderTree;

    public partial class HexeMarkdownViewer : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", RootClass);
            __builder.AddAttribute(2, "style", RootStyle);
            __builder.AddContent(3, (MarkupString)(_htmlContent ?? string.Empty));
            __builder.CloseElement();
        }
    }
}
