/*
 * Common styling and label settings for chart annotations on either axis. Each instance gets a new
 * Guid Id at construction, LabelColor defaults to the current theme's black, and StrokeWidth
 * defaults to 0.
 */
using Telvevan.Components.Shared;

namespace Telvevan.Components.Charts;

public abstract class HexeChartAnnotationBase
{
    internal Guid Id { get; } = Guid.NewGuid();
    public string StrokeColor { get; set; }
    public string FillColor { get; set; }
    public string LabelColor { get; set; } = RenbetiaTheme.CURRENT.Palette.Black;
    public int? StrokeWidth { get; set; } = 0;
    public string Label { get; set; }
    public string LabelBackgroundColor { get; set; }
    public float? OffsetX { get; set; }
    public float? OffsetY { get; set; }
    public float? Opacity { get; set; }
    public int? StrokeDashArray { get; set; }
}
