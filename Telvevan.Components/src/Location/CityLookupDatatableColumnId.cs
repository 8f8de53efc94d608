namespace Telvevan.Components.Location;

/// <summary>
/// Datatable column id for <see cref="TelleVo.Inputs.HexeSingleCityLookup{TComponent, TFilters}"/>
/// </summary>
public enum CityLookupDatatableColumnId
{
    /// <summary>
    /// <see cref="CityLookupDatatableColumnData.Name"/>
    /// </summary>
    Name,

    /// <summary>
    /// <see cref="CityLookupDatatableColumnData.PostalCode"/>
    /// </summary>
    PostalCode,

    /// <summary>
    /// <see cref="CityLookupDatatableColumnData.Province"/>
    /// </summary>
    Province,

    /// <summary>
    /// <see cref="CityLookupDatatableColumnData.Region"/>
    /// </summary>
    Region,

    /// <summary>
    /// <see cref="CityLookupDatatableColumnData.Nation"/>
    /// </summary>
    Nation,
}
