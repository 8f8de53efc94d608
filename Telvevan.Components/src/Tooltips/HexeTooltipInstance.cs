/*
 * Holds one tooltip request: its anchor element id, z-index and content, plus a content id the
 * provider assigns.
 */
namespace Telvevan.Components.Tooltips;

using Microsoft.AspNetCore.Components;

internal sealed class HexeTooltipInstance
{
    internal required string ReferenceElementId { get; init; }

    internal string ContentElementId { get; set; }

    internal required int ZIndex { get; init; }

    internal required RenderFragment RenderContent { get; init; }
}
