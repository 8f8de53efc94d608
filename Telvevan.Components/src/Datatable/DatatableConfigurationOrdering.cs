namespace Telvevan.Components.Datatable;

/// <summary>
/// An ordering chosen for a datatable: the column and the direction. An ordering the chosen
/// groupings need is locked by them (LockedByGroupIds) and cannot be removed.
/// </summary>
public sealed class DatatableConfigurationOrdering
{
    /// <summary>
    /// The column to order by; -1 while the user has not chosen one.
    /// </summary>
    public int ColumnId { get; set; }

    public bool IsDescendant { get; set; }

    public List<int> LockedByGroupIds { get; init; } = [];
}
