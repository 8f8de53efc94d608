namespace Telvevan.Components.Datatable;

/// <summary>
/// The selection of a datatable: the checked items, or all items when AllItemsCheckChecked is set.
/// </summary>
public sealed class HexeDatatableSelection<TItem>
{
    public bool AllItemsCheckChecked { get; set; }

    public HashSet<TItem> SelectedItems { get; set; } = [];
}
