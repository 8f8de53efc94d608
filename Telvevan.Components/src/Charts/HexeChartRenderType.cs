/*
 * Three chart render styles: Bar, Line and Area, values 0 to 2.
 */
namespace Telvevan.Components.Charts;

public enum HexeChartRenderType
{
    Bar,
    Line,
    Area
}
