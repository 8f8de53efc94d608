/*
 * For each instance in add order, renders a transparent overlay and then the content div, both at
 * the lease's z-index. Clicking the overlay calls the instance's OnOverlayClick, which for
 * HexePopover hides it. Keys derived from ContentElementId keep each overlay and content pair
 * matched to its instance when one in the middle is removed.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telvevan.Components.Overlay;
using Telvevan.Components.Helpers;
#pragma warning disable

namespace Telvevan.Components.Popovers;

#nullable enable
public partial class HexePopoverProvider
{
protected override void BuildRenderTree(RenderTreeBuilder __builder) {
    foreach (var lease in _popoverInstances)
    {
        var zIndexLease = lease.Lease;
        var popoverInstance = lease.Instance;
        __builder.OpenComponent<HexeOverlay>(0);
        __builder.AddComponentParameter(1, "IsVisible", true);
        __builder.AddComponentParameter(2, "IsTransparent", true);
        __builder.AddComponentParameter(3, "ZIndex", (int?) zIndexLease.ZIndex);
        __builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(popoverInstance.OnOverlayClick)));
        __builder.SetKey(popoverInstance.ContentElementId + "-overlay");
        __builder.CloseComponent();
        __builder.OpenElement(5, "div");
        __builder.AddAttribute(6, "id", popoverInstance.ContentElementId);
        // A null Class leaves only the base class followed by a trailing space.
        __builder.AddAttribute(7, "class", "hexe-popover-content " + popoverInstance.Class);
        __builder.AddAttribute(8, "style", "z-index:" + zIndexLease.ZIndex + ";");
        __builder.AddAttribute(9, "role", "presentation");
        __builder.SetKey(popoverInstance.ContentElementId);
        __builder.AddContent(10, popoverInstance.RenderContent);
        __builder.CloseElement();
    }
}
}
