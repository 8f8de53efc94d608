/*
 * Icon action for a chart: the callback to invoke, a description, and a predicate deciding whether
 * it is disabled.
 */
using Telvevan.Components.Icons;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Charts;

public class HexeChartIconAction
{
    public HexeIconName Icon { get; set; }
    public EventCallback Action { get; set; }
    public Func<bool> IsDisabled { get; set; }
    public string Description { get; set; }
}
