/*
 * Connects two Sankey elements by their keys with a percentage. LinkId is a new Guid for each
 * instance.
 */
namespace Telvevan.Components.Charts;

public class HexeSankeyDiagramElementLink
{
    internal Guid LinkId { get; } = Guid.NewGuid();
    public required HexeSankeyDiagramElementKey FirstElementId { get; set; }
    public required HexeSankeyDiagramElementKey SecondElementId { get; set; }
    public decimal Percentage { get; set; }
}
