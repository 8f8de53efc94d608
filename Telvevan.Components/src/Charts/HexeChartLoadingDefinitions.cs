/*
 * Three flags marking whether areas, lines and bars are present.
 */
namespace Telvevan.Components.Charts;

public class HexeChartLoadingDefinitions
{
    public bool HasAreas { get; set; }
    public bool HasLines { get; set; }
    public bool HasBars { get; set; }
}
