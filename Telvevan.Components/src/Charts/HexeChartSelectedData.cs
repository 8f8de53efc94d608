/*
 * Pairs a selected series of any type with a data point index.
 */
namespace Telvevan.Components.Charts;

public class HexeChartSelectedData<T>
{
    public T Series { get; set; }
    public int DataPointIndex { get; set; }
}
