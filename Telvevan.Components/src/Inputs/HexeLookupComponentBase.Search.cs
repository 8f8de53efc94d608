using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.ViewModels;
using Microsoft.Extensions.Localization;


namespace Telvevan.Components.Inputs;

public abstract partial class HexeLookupComponentBase<TLookupItem, TValue, TFilters, TIdentifier, TLookupOptions>
{

    protected internal override bool OnInputTextChange()
    {
        // Only fuzzy filters carry search text; with other filters the typed text is not forwarded
        // to the request.
        if (Options.Filters is IFuzzySearchFilter fuzzySearchFilters)
        {
            // SearchAsync ignores its value argument and sends Options.Filters, so the typed text
            // reaches the server only through this assignment.
            fuzzySearchFilters.SearchText = _inputText;
        }

        // Returning true accepts the text change in every case.
        return true;
    }

    /// <summary>
    /// Allows implementation to transform search results before the component is free to display it.
    /// </summary>
    /// <param name="searchResults"></param>
    /// <returns></returns>
    protected internal virtual TLookupItem[] FilterSearchResults(TLookupItem[] searchResults)
    {
        // Derived classes may drop, reorder or replace items; the default passes the server array
        // through unchanged.
        return searchResults;
    }



    /// <summary>
    /// Asynchronously performs a search operation based on the filters of the current options and returns a
    /// collection of matching lookup items.
    /// </summary>
    /// <remarks>If the server responds with a non-success code, the method returns an empty
    /// collection. The returned collection is filtered according to the search results before being returned to the
    /// caller.</remarks>
    /// <param name="value">The search term entered by the user; the request itself uses the filters of the options.</param>
    /// <param name="cancellationToken">A token that can be used to cancel the search operation.</param>
    /// <returns>A task that represents the asynchronous search operation. The result contains an enumerable collection of
    /// lookup items matching the filters. Returns an empty collection if the server responds with a non-success
    /// code.</returns>
    private async Task<IEnumerable<TLookupItem>> SearchAsync(string value, CancellationToken cancellationToken)
    {
        // Only the first page is requested, capped at ten items, so the autocomplete never shows
        // more than ten server matches before FilterSearchResults runs.
        var searchResults = await _httpClient.GetAsync<ListItemsParamsViewModel<TFilters, TIdentifier>, ListItemsDataViewModel<TLookupItem>>(Options.GetRequestUrl(),
            new ListItemsParamsViewModel<TFilters, TIdentifier>()
            {
                Pagination = new PaginationViewModel()
                {
                    Page = 0,
                    Limit = 10
                },
                DisplayParams = new DisplayParamsViewModel<TFilters>()
                {
                    Filters = Options.Filters
                },
                AdditionalEntityMask = (this.Options as IHexeLookupOptionsAdditionalEntityMask)?.GetAdditionalEntityMask()
            },
        cancellationToken);

        // A failed response gives an empty list instead of an exception, so the dropdown simply
        // shows no matches.
        if (searchResults.HasNonSuccessCode)
        {
            return [];
        }
        else
        {
            return this.FilterSearchResults(searchResults.Data.Items);
        }
    }
}
