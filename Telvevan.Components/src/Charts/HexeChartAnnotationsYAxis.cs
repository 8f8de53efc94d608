/*
 * Annotation at value Y, spanning to Y2 when set, on the chosen y-axis side.
 */
namespace Telvevan.Components.Charts;

public class HexeChartAnnotationsYAxis : HexeChartAnnotationBase
{
    public required decimal Y { get; set; }
    public decimal? Y2 { get; set; }

    public HexeChartYAxisSide YAxisSide { get; set; }
}
