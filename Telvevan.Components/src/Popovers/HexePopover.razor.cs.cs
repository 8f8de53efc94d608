/*
 * Renders a div with the generated reference id around Reference, and only when no
 * ReferenceElementId is supplied; otherwise the caller's element serves as the reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
#pragma warning disable

namespace Telvevan.Components.Popovers;

#nullable enable
public partial class HexePopover
{
protected override void BuildRenderTree(RenderTreeBuilder __builder) {
    if (string.IsNullOrEmpty(ReferenceElementId))
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "id", _referenceElementId);
        __builder.AddContent(2, Reference);
        __builder.CloseElement();
    }
}
}
