/*
 * Holds the edited filters, a working configuration and whether grouping changed, all set at
 * construction.
 */
namespace Telvevan.Components.Planner;

internal class HexePlannerConfigurationSidenavResult<TFilters, TRowIdentifier> where TRowIdentifier : struct
{
    public required TFilters Filters { get; init; }
    public required HexePlannerWorkingConfiguration WorkingConfiguration { get; init; }
    public bool IsGroupingChanged { get; init; }
}
