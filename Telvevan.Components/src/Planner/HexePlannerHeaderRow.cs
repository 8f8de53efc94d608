/*
 * A row that heads a group, holding the group's view model and its child rows; it can report
 * whether any child's identifier is in a given set and carries an internal collapsed flag.
 */
namespace Telvevan.Components.Planner;

public class HexePlannerHeaderRow<TRowIdentifier> : HexePlannerRow<TRowIdentifier>
    where TRowIdentifier : struct
{
    private readonly HexePlannerRow<TRowIdentifier>[] _children = [];

    public HexePlannerHeaderRow(HexePlannerItemGroupViewModel groupDefinition, HexePlannerRow<TRowIdentifier>[] children)
    {
        GroupDefinition = groupDefinition;
        // Replaces the empty-array initializer, so the children are exactly the array the caller
        // passes.
        _children = children;
    }

    public HexePlannerItemGroupViewModel GroupDefinition { get; init; }
    
    internal bool IsCollapsed { get; set; }

    public bool HasAnyChildRow(HashSet<TRowIdentifier> rowIdentifier)
    {
        // Children without a RowId never match, and an empty child array always yields false.
        return _children.Any(childRow => childRow.RowId.HasValue && rowIdentifier.Contains(childRow.RowId.Value));
    }
}
