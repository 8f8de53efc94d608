/*
 * Holds one page of list results: a total count, an items array that defaults to empty, and
 * groups. The second variant types its groups with a TSummary and also carries an overall summary.
 */
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.MVVM.Models
{
    [SuppressMessage("Major Code Smell", "S4487:Unread \"private\" fields should be removed", Justification = "TItem is used")]
    public abstract class ListItemsDataBase<TItem>
    {
        protected ListItemsDataBase() { }
        public int TotalCount { get; set; }
        public TItem[] Items { get; set; } = [];
    }

    public class ListItemsData<TItem> : ListItemsDataBase<TItem>
    {
        public ItemGroup[] Groups { get; set; }
    }

    public class ListItemsData<TItem, TSummary> : ListItemsDataBase<TItem> where TSummary : class
    {
        public ItemGroup<TSummary>[] Groups { get; set; }
        public TSummary Summary { get; set; }
    }
}
