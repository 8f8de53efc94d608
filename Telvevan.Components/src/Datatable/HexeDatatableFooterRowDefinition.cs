/*
 * Holds one footer row's id, title and typed column definitions, and exposes the columns through
 * the non-generic interface.
 */
namespace Telvevan.Components.Datatable;

public class HexeDatatableFooterRowDefinition<TSummary> : IHexeDatatableFooterRowDefinition
    where TSummary : class
{
    public required short Id { get; init; }

    public required string Title { get; init; }

    public List<HexeDatatableFooterColumnDefinition<TSummary>> ColumnDefinitions { get; } = [];
    /// <summary>
    /// Cast is lazy, so each enumeration sees the list's current contents.
    /// </summary>
    IEnumerable<IHexeDatatableFooterColumnDefinition> IHexeDatatableFooterRowDefinition.ColumnDefinitions => ColumnDefinitions.Cast<IHexeDatatableFooterColumnDefinition>();
}
