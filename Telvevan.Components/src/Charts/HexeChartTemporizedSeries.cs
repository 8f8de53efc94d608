/*
 * Date-based chart series with main points, optional forecast and compare point arrays, and
 * settings for grouping, gain direction, legend aggregation and y-axis side.
 * HexeChartTemporizedPoint pairs a date with a decimal value.
 */
namespace Telvevan.Components.Charts;

public class HexeChartTemporizedSeries
{
    public required string Color { get; set; }
    public required string Name { get; set; }
    public required HexeChartRenderType RenderType { get; set; }
    public required HexeChartTemporizedPoint[] Points { get; set; }
    public HexeChartTemporizedPoint[] ForecastPoints { get; set; }

    /// <summary>
    /// This will generate a second series pass based on the selected range of dates
    /// </summary>
    public HexeChartTemporizedPoint[] ComparePoints { get; set; }
    
    public string Group { get; set; }
    public bool LowerIsBetter { get; set; }
    /// <summary>
    /// The legend aggregates with Sum unless another function is set.
    /// </summary>
    public LegendCalculationFunction LegendCalculationFunction { get; set; } = LegendCalculationFunction.Sum;
    public HexeChartYAxisSide YSide { get; set; }
    /// <summary>
    /// Only code in this assembly can set or read this flag.
    /// </summary>
    internal bool IsHidden { get; set; }
    /// <summary>
    /// A new Guid is assigned per instance, but callers may set their own.
    /// </summary>
    public Guid Id { get; set; } = Guid.NewGuid();
}

public class HexeChartTemporizedPoint
{
    public DateTime Date { get; set; }
    public decimal Value { get; set; }
}
