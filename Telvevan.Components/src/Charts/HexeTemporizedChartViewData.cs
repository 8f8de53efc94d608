/*
 * Visible date range of a temporized chart, from XMin to XMax.
 */
namespace Telvevan.Components.Charts;

public class HexeTemporizedChartViewData
{
    public DateTime XMin { get; set; }
    public DateTime XMax { get; set; }
}
