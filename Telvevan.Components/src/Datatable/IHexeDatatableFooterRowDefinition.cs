/*
 * Footer row definition: a title plus its footer column definitions.
 */
namespace Telvevan.Components.Datatable;

internal interface IHexeDatatableFooterRowDefinition
{
    string Title { get; init; }

    IEnumerable<IHexeDatatableFooterColumnDefinition> ColumnDefinitions { get; }
}
