/*
 * Factory contract for HTTP-backed datatable item providers built from a URL, with or without a
 * summary type, plus an internal contract for cancelling requests and starting initialization.
 */
using Telvevan.Common.Models;
using Telvevan.MVVM.Filters;

namespace Telvevan.Components.Datatable;

public interface IHexeDatatableItemsProviderFactory
{
    HexeDatatableHttpItemsProvider<TItem, TIdentifier, TFilters> CreateHttpItemsProvider<TItem, TIdentifier, TFilters>(string url)
        where TItem : IIdentificable<TIdentifier>
        where TFilters : IFilters;

    /// <summary>
    /// Overload adding TSummary, which must be a reference type.
    /// </summary>
    HexeDatatableHttpItemsProvider<TItem, TIdentifier, TFilters, TSummary> CreateHttpItemsProvider<TItem, TIdentifier, TFilters, TSummary>(string url)
        where TItem : IIdentificable<TIdentifier>
        where TFilters : IFilters 
        where TSummary : class;
}

internal interface IHexeDatatableHttpItemsProvider
{
    void CancelPendingItemsRequests();

    void StartInitializationRequest(int count, int overscan);
}
