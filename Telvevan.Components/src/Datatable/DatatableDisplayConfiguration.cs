namespace Telvevan.Components.Datatable;

/// <summary>
/// What the user may change in how a datatable shows its items: the groupings, the orderings and
/// the visible columns. The configuration sidenav edits a clone, which then replaces the original.
/// </summary>
public sealed class DatatableDisplayConfiguration
{
    public List<int> SelectedGroupings { get; } = [];

    public List<DatatableConfigurationOrdering> SelectedOrdering { get; } = [];

    public List<DatatableConfigurationColumnVisibility> ColumnVisibilities { get; } = [];

    public List<HexeDatatableGrouping> AllowedGroupings { get; } = [];

    public List<HexeDatatableColumnDefinition> ColumnDefinitions { get; } = [];

    public bool DisableFiltersEdit { get; set; }

    /// <summary>
    /// A copy whose groupings, orderings and visibilities can be edited without touching this one.
    /// </summary>
    public DatatableDisplayConfiguration Clone()
    {
        var clone = new DatatableDisplayConfiguration();
        clone.ReplaceFrom(this);

        return clone;
    }

    public void ReplaceFrom(DatatableDisplayConfiguration other)
    {
        // The lists of the other configuration are read before this one's are cleared, so an
        // instance can be replaced from itself.
        var selectedGroupings = other.SelectedGroupings.ToList();
        var selectedOrdering = other.SelectedOrdering
            .Select(ordering => new DatatableConfigurationOrdering { ColumnId = ordering.ColumnId, IsDescendant = ordering.IsDescendant, LockedByGroupIds = [.. ordering.LockedByGroupIds] })
            .ToList();
        var columnVisibilities = other.ColumnVisibilities
            .Select(visibility => new DatatableConfigurationColumnVisibility { ColumnId = visibility.ColumnId, IsVisible = visibility.IsVisible, Order = visibility.Order, LockedByOrderedColumnIds = [.. visibility.LockedByOrderedColumnIds] })
            .ToList();
        var allowedGroupings = other.AllowedGroupings.ToList();
        var columnDefinitions = other.ColumnDefinitions.ToList();

        SelectedGroupings.Clear();
        SelectedGroupings.AddRange(selectedGroupings);
        SelectedOrdering.Clear();
        SelectedOrdering.AddRange(selectedOrdering);
        ColumnVisibilities.Clear();
        ColumnVisibilities.AddRange(columnVisibilities);
        AllowedGroupings.Clear();
        AllowedGroupings.AddRange(allowedGroupings);
        ColumnDefinitions.Clear();
        ColumnDefinitions.AddRange(columnDefinitions);
        DisableFiltersEdit = other.DisableFiltersEdit;
    }

    public void ClearColumnDefinitions()
    {
        ColumnDefinitions.Clear();
        ColumnVisibilities.Clear();
    }

    /// <summary>
    /// Adds a column, placed after the others and visible unless it is hidden by default.
    /// </summary>
    public void AddColumnDefinition(HexeDatatableColumnDefinition columnDefinition)
    {
        ColumnDefinitions.Add(columnDefinition);
        ColumnVisibilities.Add(new DatatableConfigurationColumnVisibility
        {
            ColumnId = columnDefinition.Id,
            IsVisible = !columnDefinition.IsDefaultHidden,
            Order = ColumnVisibilities.Count
        });

        CheckIntegrityAndUpdateDataIfNeeded();
    }

    /// <summary>
    /// Brings the locks up to date after the groupings or orderings changed: each chosen grouping
    /// needs an ordering by its column (added when missing) and locks it, so the items of a group
    /// stay together; each ordered column is locked visible. Entries still to be chosen (-1) lock
    /// nothing.
    /// </summary>
    public void CheckIntegrityAndUpdateDataIfNeeded()
    {
        foreach (var ordering in SelectedOrdering)
        {
            ordering.LockedByGroupIds.Clear();
        }

        var groupIndex = 0;
        foreach (var groupId in SelectedGroupings.Where(groupId => groupId >= 0).Distinct())
        {
            var ordering = SelectedOrdering.FirstOrDefault(ordering => ordering.ColumnId == groupId);

            if (ordering is null)
            {
                ordering = new DatatableConfigurationOrdering { ColumnId = groupId };
                SelectedOrdering.Insert(Math.Min(groupIndex, SelectedOrdering.Count), ordering);
            }

            ordering.LockedByGroupIds.Add(groupId);
            groupIndex++;
        }

        foreach (var columnVisibility in ColumnVisibilities)
        {
            columnVisibility.LockedByOrderedColumnIds.Clear();

            foreach (var ordering in SelectedOrdering.Where(ordering => ordering.ColumnId == columnVisibility.ColumnId))
            {
                columnVisibility.LockedByOrderedColumnIds.Add(ordering.ColumnId);
                columnVisibility.IsVisible = true;
            }
        }
    }
}
