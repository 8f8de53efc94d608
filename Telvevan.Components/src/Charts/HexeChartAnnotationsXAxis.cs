/*
 * Annotation at X on the x-axis, spanning to X2 when set.
 */
namespace Telvevan.Components.Charts;

public class HexeChartAnnotationsXAxis : HexeChartAnnotationBase
{
    public required double X { get; set; }
    public double? X2 { get; set; }
}
