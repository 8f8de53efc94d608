/*
 * Describes summary footer rows for a table: each row has an id and a title plus cell definitions,
 * and each cell names a column id through ShowBelowColumnId and gets its text from a TSummary.
 */
using Telvevan.MVVM.Enums;

namespace Telvevan.MVVM.Models
{
    public class EntityDisplayableFooterRowDefinition<TSummary>
    {
        public short Id { get; init; }
        public required string Title { get; init; }
        public required List<EntityDisplayableFooterRowColumnDefinition<TSummary>> ColumnDefinitions { get; init; }
    }

    public class EntityDisplayableFooterRowColumnDefinition<TSummary>
    {
        public int ShowBelowColumnId { get; init; }
        public Func<TSummary, string> StringValue { get; init; }
        public DatatableCellContentAlignment Alignment { get; init; }
    }
}
