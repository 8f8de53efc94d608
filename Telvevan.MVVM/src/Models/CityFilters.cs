using Telvevan.MVVM.Filters;

namespace Telvevan.MVVM.Models
{
    /// <summary>
    /// Filter for city lookups by free search text.
    /// </summary>
    public class CityFilters : IFuzzySearchFilter
    {
        public string? SearchText { get; set; }
    }
}
