/*
 * Turns the base component's gauge percentage into SVG geometry for a half-circle gauge.
 * OnCurrentPercentageChanged maps the percentage to an angle and stores the indicator's centre,
 * and GetSectorPath builds pie-slice paths; coordinates use the arc centre as origin with y
 * negated for SVG.
 */
using Telvevan.Components.Progress;
using Telvevan.Components.Shared;
using Telvevan.Components.Typography;
using System.Collections.Immutable;
using System.Globalization;

namespace Telvevan.Components.Charts;

public partial class HexeGaugeChart : HexeGaugeChartComponentBase
{
    private const double DEG_TO_RAD = Math.PI / 180;
    private const double GAUGE_THIKNESS = 0.15;

    private const double INNER_PADDING = 48;
    private const double OUTER_DIAMETER = 350;

    /// <summary>
    /// 350 * (1 - 0.075) / 2 = 161.875: the outer radius 175 pulled in by half of GAUGE_THIKNESS.
    /// </summary>
    private const double INDICATOR_RADIUS_POSITION = OUTER_DIAMETER * (1 - GAUGE_THIKNESS / 2) / 2;

    private readonly string VIEW_BOX = $"{-INNER_PADDING} {-28d} {INNER_PADDING + OUTER_DIAMETER} {(OUTER_DIAMETER + INNER_PADDING) / 2}";
    private readonly string HALF_SIZE = ((OUTER_DIAMETER - INNER_PADDING) / 2).ToString(CultureInfo.InvariantCulture);

    private float _indicatorCx;
    private float _indicatorCy;

    public HexeGaugeChart(IClientApplicationConfiguration applicationConfiguration) : base(applicationConfiguration)
    {
    }

    /// <summary>
    /// Angles are degrees from the positive x axis, and sines are negated because SVG y grows
    /// downward; the path goes from the origin to the a2 point, arcs with sweep flag 1 to a1 and
    /// closes, so a1 = 0, a2 = 180 gives the top half-disc.
    /// </summary>
    private static string GetSectorPath(double outerDiameter, decimal a1, decimal a2)
    {

        var radius = outerDiameter / 2;

        var x2 = Math.Cos((double)a2 * DEG_TO_RAD) * radius;
        var y2 = -Math.Sin((double)a2 * DEG_TO_RAD) * radius;

        var x1 = Math.Cos((double)a1 * DEG_TO_RAD) * radius;
        var y1 = -Math.Sin((double)a1 * DEG_TO_RAD) * radius;

        return $"M0 0 {x2.ToString(CultureInfo.InvariantCulture)} {y2.ToString(CultureInfo.InvariantCulture)} A{radius.ToString(CultureInfo.InvariantCulture)} {radius.ToString(CultureInfo.InvariantCulture)} 0 0 1 {x1.ToString(CultureInfo.InvariantCulture)} {y1.ToString(CultureInfo.InvariantCulture)}Z";
    }

    protected override void OnCurrentPercentageChanged()
    {
        base.OnCurrentPercentageChanged();
        // 0 maps to -90 (left end), 0.5 to 0 (top) and 1 to 90 (right end); sine gives x and
        // negated cosine gives y, so 0.5 yields (0, -161.875).
        var angle = CurrentPercentage * 180 - 90;

        angle = Math.Max(-90, Math.Min(90, angle));

        _indicatorCx = (float)(Math.Sin(DEG_TO_RAD * angle) * INDICATOR_RADIUS_POSITION);
        _indicatorCy = (float)(-Math.Cos(DEG_TO_RAD * angle) * INDICATOR_RADIUS_POSITION);
    }
}
