/*
 * Lookup options exposing typed filters and the URL to request.
 */
using Telvevan.MVVM.Filters;

namespace Telvevan.Components.Inputs;

public interface IHexeFuzzyLookupOptions<TFilters> where TFilters : IFilters
{
    public TFilters Filters { get; }

    string GetRequestUrl();
}
