/*
 * Bundles the filters, sort keys and int group-by ids that a list view applies to its items.
 */
using Telvevan.MVVM.Filters;

namespace Telvevan.MVVM.Models
{
    public class DisplayParams<TFilters> where TFilters : IFilters
    {
        public TFilters Filters { get; set; }
        public OrderBy[] OrderBy { get; set; }
        public int[] GroupBy { get; set; }
    }
}
