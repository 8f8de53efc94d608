/*
 * Result of loading planner rows: the rows together with the group view models they belong to.
 */
namespace Telvevan.Components.Planner;

public class HexePlannerLoadPlannerRowsData<TRowIdentifier>
    where TRowIdentifier : struct
{
    public required HexePlannerRow<TRowIdentifier>[] Rows { get; set; } = [];

    public required HexePlannerItemGroupViewModel[] Groups { get; set; } = [];
}
