namespace Telvevan.Components.Datatable;

/// <summary>
/// Whether a column of a datatable is shown, and where. A column the chosen orderings use is locked
/// visible by them (LockedByOrderedColumnIds). Two visibilities are equal when they show the same
/// column in the same way at the same place.
/// </summary>
public sealed class DatatableConfigurationColumnVisibility : IEquatable<DatatableConfigurationColumnVisibility>
{
    public int ColumnId { get; init; }

    public bool IsVisible { get; set; }

    /// <summary>
    /// The place of the column, from 0.
    /// </summary>
    public int Order { get; set; }

    public List<int> LockedByOrderedColumnIds { get; init; } = [];

    public bool Equals(DatatableConfigurationColumnVisibility? other)
    {
        return other is not null && ColumnId == other.ColumnId && IsVisible == other.IsVisible && Order == other.Order;
    }

    public override bool Equals(object? obj) => Equals(obj as DatatableConfigurationColumnVisibility);

    public override int GetHashCode() => HashCode.Combine(ColumnId, IsVisible, Order);

    public static bool operator ==(DatatableConfigurationColumnVisibility? left, DatatableConfigurationColumnVisibility? right) => left is null ? right is null : left.Equals(right);

    public static bool operator !=(DatatableConfigurationColumnVisibility? left, DatatableConfigurationColumnVisibility? right) => !(left == right);
}
