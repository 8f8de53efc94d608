namespace Telvevan.Components.Datatable;

/// <summary>
/// The columns, actions and options of a <see cref="HexeDatatable{TIdentifier, TItem, TFilters}"/>.
/// </summary>
public class HexeDatatableConfiguration<TItem>
{
    public List<HexeDatatableColumnDefinition<TItem>> ColumnDefinitions { get; init; } = [];

    public List<HexeDatatableItemAction<TItem>> RowActions { get; init; } = [];

    public List<HexeDatatableMultiselectionAction<TItem>> MultiselectionActions { get; init; } = [];

    public List<HexeDatatableAction> ToolbarActions { get; init; } = [];

    public List<HexeDatatableGrouping> AllowedGroupings { get; init; } = [];

    public bool AllowOrdering { get; set; }

    public bool AllowMultiSelection { get; set; }

    /// <summary>
    /// Hides the check box that checks every item.
    /// </summary>
    public bool DisableMultiselectionAll { get; set; }

    public bool DisableFiltersEdit { get; set; }

    /// <summary>
    /// A fixed number of rows; when null the rows fill the available height.
    /// </summary>
    public int? VisibleItemsCount { get; set; }

    public int? MinVisibleItemsCount { get; set; }

    /// <summary>
    /// The entity type the export menu asks the server to export; null hides the menu.
    /// </summary>
    public int? AllowExportForEntity { get; set; }

    public event Action? OnChanges;
}
