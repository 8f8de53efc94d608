using Telvevan.MVVM.Filters;

namespace Telvevan.MVVM.Models
{
    /// <summary>
    /// Filter for currency lookups by free search text.
    /// </summary>
    public class CurrencyFilters : IFuzzySearchFilter
    {
        public string? SearchText { get; set; }
    }
}
