/*
 * Describes one displayable table column for TItem rows: an id, a title, a width, a cell alignment
 * and a function producing each cell's text.
 */
using Telvevan.MVVM.Enums;

namespace Telvevan.MVVM.Models
{
    public class EntityDisplayableColumnDefinition<TItem>
    {
        public int Id { get; init; }
        public string Title { get; init; }
        public Func<TItem, string> StringValue { get; init; }
        public string Width { get; init; }
        public DatatableCellContentAlignment Alignment { get; init; }
    }
}
