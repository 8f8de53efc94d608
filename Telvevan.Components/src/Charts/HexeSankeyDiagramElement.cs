/*
 * Node of a Sankey diagram identified by Key, with title texts, a height defaulting to 100, and
 * optional top and bottom margins.
 */
namespace Telvevan.Components.Charts;

public class HexeSankeyDiagramElement
{
    public required HexeSankeyDiagramElementKey Key { get; set; }
    public required string Title { get; set; }
    public string Subtitle { get; set; }
    public string Description { get; set; }
    public int Height { get; set; } = 100;
    public int? MarginTop { get; set; }
    public int? MarginBottom { get; set; }
}
