using Telvevan.Components.Tooltips;

namespace Telvevan.Components.Services.Tooltip;


/// <summary>
/// Represents a tooltip event request to add a new tooltip
/// </summary>
/// <remarks>
/// This is made internal to avoid exposing the tooltip reference to the outside world
/// </remarks>
internal delegate void TooltipAddRequestEventDelegate(HexeTooltipInstance tooltipInstance);

/// <summary>
/// Represents a tooltip event request to remove a tooltip
/// </summary>
/// <remarks>
/// This is made internal to avoid exposing the tooltip reference to the outside world
/// </remarks>
internal delegate void TooltipRemoveRequestEventDelegate(HexeTooltipInstance tooltipInstance);
