namespace Telvevan.Components.Datatable;

/// <summary>
/// What the configuration sidenav of a datatable returns.
/// </summary>
public class HexeDatatableConfigurationSidenavResult
{
    public required DatatableDisplayConfiguration Configuration { get; init; }
}

/// <summary>
/// What the configuration sidenav of a filterable datatable returns: also the filters.
/// </summary>
public class HexeFilterableDatatableConfigurationSidenavResult<TFilters> : HexeDatatableConfigurationSidenavResult
{
    public TFilters? Filters { get; init; }
}
