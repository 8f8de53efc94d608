namespace Telvevan.Components.Datatable;

/// <summary>
/// What an items provider returns: an item, or a group (a GroupName) with its items and summary.
/// </summary>
public sealed class HexeDatatableItem<TItem>
{
    public TItem Item { get; set; } = default!;

    public string? GroupName { get; set; }

    public HexeDatatableItem<TItem>[]? Items { get; set; }

    public object? Summary { get; set; }
}
