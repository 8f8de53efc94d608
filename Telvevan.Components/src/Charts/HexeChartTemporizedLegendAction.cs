/*
 * Legend action: an icon plus an async handler that receives the series it acts on.
 */
using Telvevan.Components.Icons;

namespace Telvevan.Components.Charts;

public class HexeChartTemporizedLegendAction
{
    public required HexeIconName Icon { get; set; }
    public required Func<HexeChartTemporizedSeries, Task> Action { get; set; }
}
