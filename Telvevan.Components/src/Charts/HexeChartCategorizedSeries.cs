/*
 * One named, coloured value in a categorized chart, with an optional comparison value and a flag
 * that inverts which direction counts as a gain.
 */
namespace Telvevan.Components.Charts;

public class HexeChartCategorizedSeries
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public required string Color { get; set; }
    public required string Name { get; set; }
    public required decimal Value { get; set; }
    public string Group { get; set; }
    public decimal? CompareValue { get; set; }
    public bool LowerIsBetter { get; set; }
}
