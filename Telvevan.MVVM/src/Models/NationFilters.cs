/*
 * Nation filter that holds only the fuzzy-search text.
 */
using Telvevan.MVVM.Filters;

namespace Telvevan.MVVM.Models
{
    public class NationFilters : IFuzzySearchFilter
    {
        public string SearchText { get; set; }
    }
}
