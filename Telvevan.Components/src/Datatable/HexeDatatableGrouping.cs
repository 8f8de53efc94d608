namespace Telvevan.Components.Datatable;

/// <summary>
/// A grouping the user may choose. Its Id is the id of the column the items are grouped by, which
/// the datatable also orders by.
/// </summary>
public sealed class HexeDatatableGrouping
{
    public required int Id { get; init; }

    public required string Name { get; init; }
}
