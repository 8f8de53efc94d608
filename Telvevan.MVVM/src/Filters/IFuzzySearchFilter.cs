/*
 * Filters carrying optional free text for a fuzzy search.
 */
namespace Telvevan.MVVM.Filters;

public interface IFuzzySearchFilter : IFilters
{
    string? SearchText { get; set; }
}
