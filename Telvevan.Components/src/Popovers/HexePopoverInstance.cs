/*
 * Describes one popover: HexePopover fills it on show, the provider assigns ContentElementId on
 * add, and both renders and JS positioning read it.
 */
using System;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Popovers;

internal sealed class HexePopoverInstance
{
    public required string            ReferenceElementId  { get; init; }
    public string ContentElementId { get; set; }
    public string Class { get; set; }
    public HexePopoverPlacementType? Placement { get; init; }
    public bool SameWidthAsReference { get; init; }
    public required RenderFragment RenderContent { get; set; }
    public required Func<Task> OnOverlayClick { get; init; }
}
