namespace Telvevan.Components.Location;

/// <summary>
/// Datatable column id for <see cref="TelleVo.Inputs.HexeSingleNationLookup{TComponent, TFilters}"/>
/// </summary>
public enum NationLookupDatatableColumnId
{
    /// <summary>
    /// <see cref="NationLookupDatatableColumnData.ISOCode"/>
    /// </summary>
    ISOCode,

    /// <summary>
    /// <see cref="NationLookupDatatableColumnData.Name"/>
    /// </summary>
    Name,
}
