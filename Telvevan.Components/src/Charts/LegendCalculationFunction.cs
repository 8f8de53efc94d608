/*
 * Six legend aggregate choices; None is 0 and so the default.
 */
namespace Telvevan.Components.Charts;

public enum LegendCalculationFunction
{
    None,
    Sum,
    Minimum,
    Maximum,
    Average,
    Last
}
