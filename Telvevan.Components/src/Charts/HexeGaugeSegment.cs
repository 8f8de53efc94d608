/*
 * Named, coloured gauge range that begins at StartingValue.
 */
namespace Telvevan.Components.Charts;

public class HexeGaugeSegment
{
    public string Name { get; set; }
    public string HexColor { get; set; }
    public float StartingValue { get; set; }
}
