/*
 * Fetches one page of datatable rows from an HTTP endpoint, sending pagination, filters, ordering,
 * grouping and an entity mask, and reading a typed summary alongside the items. The overridden
 * request method stores that summary through SetSummary, then wraps the items as datatable items,
 * grouped only when grouping was requested and the response returned groups. Filters, OrderBy,
 * GroupBy and AdditionalEntityMask come from the base provider.
 */
using System.Linq;
using Telvevan.Common.Models;
using Telvevan.Components.Services.Http;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.ViewModels;

namespace Telvevan.Components.Datatable;

public class HexeDatatableHttpItemsProvider<TItem, TIdentifier, TFilters, TSummary> : HexeDatatableHttpItemsProvider<TItem, TIdentifier, TFilters>, IHexeDatatableHttpItemsProvider
        where TItem : IIdentificable<TIdentifier>
        where TFilters : IFilters
        where TSummary : class
{
    internal HexeDatatableHttpItemsProvider(string endpoint, WebServerHttpClient httpClient) : base(endpoint, httpClient)
    {
    }

    /// <summary>
    /// Page, limit and overscan go into the request's pagination unchanged.
    /// </summary>
    private protected override async Task<Result<HttpResultData>> MakeHttpGetRequestAsync(int page, int limit, int? overscan, CancellationToken cancellationToken)
    {
        var result = await _httpClient.GetAsync<ListItemsParamsViewModel<TFilters, TIdentifier>, ListItemsDataViewModel<TItem, TSummary>>(_endpoint, new()
        {
            Pagination = new()
            {
                Page = page,
                Limit = limit,
                Overscan = overscan
            },

            DisplayParams = new()
            {
                Filters = Filters,
                OrderBy = OrderBy.Select(orderBy => new OrderByViewModel
                {
                    Id = orderBy.Id,
                    IsDesc = orderBy.IsDesc,
                }).ToArray(),
                GroupBy = GroupBy.Distinct().ToArray(),
            },

            AdditionalEntityMask = AdditionalEntityMask,
        }, cancellationToken).ConfigureAwait(false);

        // A missing body or a non-success status returns an error before SetSummary runs, so the
        // previously stored summary is kept.
        if (result.Data is null || result.HasNonSuccessCode)
        {
            return Result.Error(result);
        }

        SetSummary(result.Data.Summary);

        bool handleGroups = false;

        List<HexeDatatableItem<TItem>> items;

        // If grouping is requested but the response has no groups, the items come back flat and
        // HandleGroups stays false.
        if (GroupBy.Count > 0 && result.Data.Groups is { Length: > 0 })
        {
            handleGroups = true;
            items = CreateGroupedDatatableItems(result.Data.Items, result.Data.Groups.Cast<IItemGroup>());
        }
        else
        {
            items = [.. result.Data.Items.Select(item => new HexeDatatableItem<TItem> { Item = item })];
        }

        // TotalCount is passed on from the response as is.
        return Result.Success(new HttpResultData
        {
            TotalCount = result.Data.TotalCount,
            Items = items,
            HandleGroups = handleGroups,
        });
    }
}
