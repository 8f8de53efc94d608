/*
 * Selects the Y axis side, Left (0) or Right (1).
 */
namespace Telvevan.Components.Charts;

public enum HexeChartYAxisSide
{
    Left,
    Right
}
