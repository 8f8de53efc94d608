namespace Telvevan.Components.Datatable;

/// <summary>
/// The columns, actions and options of a <see cref="HexeSimpleDatatable{TIdentifier, TItem}"/>.
/// </summary>
public class HexeSimpleDatatableConfiguration<TItem>
{
    public List<HexeDatatableColumnDefinition<TItem>> ColumnDefinitions { get; init; } = [];

    public List<HexeDatatableItemAction<TItem>> RowActions { get; init; } = [];

    public List<HexeDatatableMultiselectionAction<TItem>> MultiselectionActions { get; init; } = [];

    /// <summary>
    /// The buttons of the bottom bar.
    /// </summary>
    public List<HexeDatatableAction> BottomActions { get; init; } = [];

    public bool AllowMultiSelection { get; set; }

    public int? VisibleItemsCount { get; set; }

    public int? MinVisibleItemsCount { get; set; }

    public event Action? OnChanges;
}
