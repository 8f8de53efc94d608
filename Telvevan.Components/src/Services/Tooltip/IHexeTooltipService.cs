/*
 * Declares the tooltip service, hidden from editor completion, whose add and remove events and
 * show and hide calls are internal to this assembly.
 */
using System.ComponentModel;
using Telvevan.Components.Tooltips;

namespace Telvevan.Components.Services.Tooltip;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface IHexeTooltipService
{
    internal event TooltipAddRequestEventDelegate? OnTooltipAddRequest;

    internal event TooltipRemoveRequestEventDelegate? OnTooltipRemoveRequest;

    internal void Show(HexeTooltipInstance tooltipInstance);

    internal void Hide(HexeTooltipInstance tooltipInstance);
}
