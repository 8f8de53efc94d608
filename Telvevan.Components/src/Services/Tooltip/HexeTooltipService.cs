/*
 * Forwards show and hide requests for a tooltip instance to whichever handlers subscribed to its
 * events; a request made while nothing is subscribed is dropped.
 */
using Telvevan.Components.Tooltips;

namespace Telvevan.Components.Services.Tooltip;

internal sealed class HexeTooltipService : IHexeTooltipService
{
    public event TooltipAddRequestEventDelegate? OnTooltipAddRequest;
    public event TooltipRemoveRequestEventDelegate? OnTooltipRemoveRequest;

    public void Show(HexeTooltipInstance tooltipInstance)
    {
        OnTooltipAddRequest?.Invoke(tooltipInstance);
    }

    public void Hide(HexeTooltipInstance tooltipInstance)
    {
        OnTooltipRemoveRequest?.Invoke(tooltipInstance);
    }
}
