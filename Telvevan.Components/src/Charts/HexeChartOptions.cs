namespace Telvevan.Components.Charts;

/// <summary>
/// The nested option objects are created up front, so callers can set sub-properties without null
/// checks.
/// </summary>
public class HexeChartOptions
{
    public bool ShowLegend { get; set; }

    public int MaxHeight { get; set; }
    public int MaxWidth { get; set; }

    public HexeChartPlotOptions PlotOptions { get; set; } = new HexeChartPlotOptions();
    public HexeChartTooltipOptions TooltipOptions { get; set; } = new HexeChartTooltipOptions();
}

public class HexeChartTooltipOptions
{
    /// <summary>
    /// Defaults to true.
    /// </summary>
    public bool SharedTooltip { get; set; } = true;
    public Func<bool, DateTime, string> FormatDate { get; set; }
    public bool ShowTotals { get; set; }
}

public class HexeChartPlotOptions
{
    /// <summary>
    /// Whether series should be stakced vertically, reflecting the total value of all series
    /// </summary>
    public bool StakedSeries { get; set; }

    /// <summary>
    /// When false, the y-axis is constructed according to the minimum and maximum series values.
    /// </summary>
    /// <remarks>
    /// Applies only for HexeChartCategorizedLineElement
    /// </remarks>
    public bool ZeroBased { get; set; }

    /// <summary>
    /// Whether non-current year series should be rendered or not
    /// </summary>
    public bool ShowCompareSeries { get; set; }

    /// <summary>
    /// Hide y-axis line, ticks and labels
    /// </summary>
    public bool HideAxis { get; set; }

    /// <summary>
    /// When stacking multiple series horizontally, fit/overflow, etc.
    /// </summary>
    /// <remarks>
    /// Applies only for HexeChartCategorizedBarElement
    /// </remarks>
    public float ChartPaddingY { get; set; } = 0.2f;

    /// <summary>
    /// Use if rendering multiple series in the same set,
    /// such as lines in a categorized line chart or bars in a categorized chart.
    /// Helps by adding a text such as " - Subtitle" after the category
    /// </summary>
    public string SeriesLabelSeparator { get; set; }

    /// <summary>
    /// Each chart kind reads its own sub-options. These are instantiated so defaults always apply.
    /// </summary>
    public BarOptions Bar { get; set; } = new BarOptions();
    public LineOptions Line { get; set; } = new LineOptions();
    public PieOptions Pie { get; set; } = new PieOptions();
}

public class BarOptions
{
    /// <summary>
    /// When just one bar, most probably best to stick with a low bar width (&lt;0.25) and
    /// a high gap (&gt;15), otherwise comparison becomes hard
    /// </summary>
    public float Width { get; set; } = 0.75f;
    /// <summary>
    /// Gap between bars, used together with Width. Defaults to 3.
    /// </summary>
    public int Gap { get; set; } = 3;
}

public class LineOptions
{
    /// <summary>
    /// Whether to show data points of this series
    /// </summary>
    public bool ShowPoints { get; set; }

    /// <summary>
    /// 0 = no smoothing, 1 = maximum smoothing
    /// </summary>
    public float SmoothingFactor { get; set; } = 0.3f;
    /// <summary>
    /// Line thickness, default 3.
    /// </summary>
    public int StrokeWidth { get; set; } = 3;
}

public class PieOptions
{
    /// <summary>
    /// When using an inner zone showing complementary information,
    /// this value specifies how much space the inner circle will take, in relation to the total size.
    /// </summary>
    public float EmptyPercentage { get; set; } = 0.65f;
}
