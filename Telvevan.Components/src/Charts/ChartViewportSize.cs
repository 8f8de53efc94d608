/*
 * Holds a chart's outer size and four margins. Inner height and width subtract the opposing
 * margins and are clamped at zero, so oversized margins never give a negative plot size.
 */
namespace Telvevan.Components.Charts;

internal class ChartViewportSize
{
    public float OuterHeight { get; set; }
    public float OuterWidth { get; set; }

    public float MarginTop { get; set; }
    public float MarginBottom { get; set; }
    public float MarginLeft { get; set; }
    public float MarginRight { get; set; }

    public float InnerHeight => Math.Max(OuterHeight - MarginTop - MarginBottom, 0);
    public float InnerWidth => Math.Max(OuterWidth - MarginLeft - MarginRight, 0);
}
