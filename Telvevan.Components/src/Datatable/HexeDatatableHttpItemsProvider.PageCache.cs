/*
 * Pages datatable rows from an HTTP endpoint and keeps them in a per-page cache of render rows,
 * handing out placeholder rows for anything not loaded yet. RequestItems maps a visible window
 * (start row, count, overscan) onto pages, stitches cached rows and placeholders together, and
 * starts background LoadItemsAsync calls for pages that are missing. LoadItemsAsync fetches a page
 * plus overscan, flattens the items into render rows, folds repeated group headers into rows
 * cached for earlier pages, and splits the result into the tail of the previous page, the page
 * itself and the head of the next page. It then rebuilds ItemTypes, one byte per row with 1 for
 * non-item rows, which RowsCount and the index arithmetic in RequestItems depend on. Invalidate
 * cancels pending loads and forgets the cache and paging counts, so the next request starts again
 * from page 0.
 */
using CommunityToolkit.HighPerformance;
using Telvevan.Common.Models;
using Telvevan.Components.Extensions;
using Telvevan.Components.Services.Http;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.ViewModels;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;

namespace Telvevan.Components.Datatable;

public class HexeDatatableHttpItemsProvider<TItem, TIdentifier, TFilters>
    : HexeDatatableItemsProvider<TItem, TFilters>, IHexeDatatableHttpItemsProvider where TItem : IIdentificable<TIdentifier>
    where TFilters : IFilters
{
    /// <summary>
    /// Set from TotalCount divided by the page size and rounded up, e.g. 45 items at 20 per page
    /// gives 3; null until the first load succeeds.
    /// </summary>
    private int? _totalPages;
    private int? _itemsCount;
    private int? _itemsPerPage;
    
    /// <summary>
    /// Root token for every load. CancelPendingItemsRequests cancels it and swaps in a new one, so
    /// only loads started before the swap see cancellation.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource = new();
    
    /// <summary>
    /// Pool of count + 2 * overscan empty rows; RequestItems hands out consecutive slices of it,
    /// starting from the front on each call, for rows not in the cache.
    /// </summary>
    private readonly List<HexeDatatableRenderRow<TItem>> _placeholderCache = [];
    /// <summary>
    /// Keyed by page number. An entry can be partial, holding only overscan rows that arrived with
    /// a neighbouring page's response.
    /// </summary>
    private readonly ConcurrentDictionary<int, CacheRenderData> _cacheRenderDataPerPage = new();
    /// <summary>
    /// Pages with a load in flight, with the start time used to pick the oldest and a token linked
    /// to the root source.
    /// </summary>
    private readonly ConcurrentDictionary<int, (DateTime started, CancellationTokenSource token)> _requestsInProgress = new();
    
    protected readonly string _endpoint;
    protected readonly WebServerHttpClient _httpClient;
    
    /// <summary>
    /// Counts header and footer rows and unloaded slots as well as items, because it is the length
    /// of ItemTypes.
    /// </summary>
    public override int RowsCount => ItemTypes.Length;
    public override bool IsReady { get; private protected set; } = false;
    internal override int ItemsCount => _itemsCount.GetValueOrDefault();
    internal override bool IsGroupFooterAllowed => false;
    
    /// <summary>
    /// A fully loaded entry holds the page's own rows. A partial entry holds RowsFromStartCount
    /// leading rows that came after the previous page's items, and RowsFromEndCount trailing rows
    /// that came as overscan before the next page's items.
    /// </summary>
    private class CacheRenderData
    {
        public required bool IsFullyLoaded { get; set; }
        public required HexeDatatableRenderRow<TItem>[] RenderRows { get; set; }
        public required int NonItemTypeRowsCount { get; set; }
        public int RowsFromStartCount { get; set; }
        public int RowsFromEndCount { get; set; }
    }

    /// <summary>
    /// One page's share of a request: skip ItemsToSkip rows at the front of the page, then take
    /// ItemsToLoad rows.
    /// </summary>
    private readonly struct RequestData
    {
        public int Page { get; init; }
        public int ItemsToLoad { get; init; }
        public int ItemsToSkip { get; init; }
    }
    
    /// <summary>
    /// HandleGroups is true only when grouping is active and the server returned groups.
    /// </summary>
    private protected class HttpResultData
    {
        public required List<HexeDatatableItem<TItem>> Items { get; init; }
        public required int TotalCount { get; init; }
        public required bool HandleGroups { get; init; }
    }

    /// <summary>
    /// None marks the requested page's own rows, Previous marks rows that end the page before it,
    /// and Next marks rows that start the page after it.
    /// </summary>
    private enum MergeType
    {
        None,
        Previous,
        Next
    }
    
    internal HexeDatatableHttpItemsProvider(string endpoint, WebServerHttpClient httpClient)
    {
        _endpoint = endpoint;
        _httpClient = httpClient;
    }
    
    public void CancelPendingItemsRequests()
    {
        // Per-page sources were created linked to the old root, so cancelling it also cancels them
        // before the root is replaced.
        _cancellationTokenSource.Cancel();
        _cancellationTokenSource = new CancellationTokenSource();
    }

    public override void Invalidate()
    {
        // Clearing the counts sends RequestItems down its fallback path, which asks only for page
        // 0.
        CancelPendingItemsRequests();
        _cacheRenderDataPerPage.Clear();
        _itemsCount = null;
        _totalPages = null;
        _itemsPerPage = null;
        
        base.Invalidate();
    }
    
    public void StartInitializationRequest(int count, int overscan)
    {
        // Rebuilt on each call, so the pool always matches the latest window size.
        _placeholderCache.Clear();
        _placeholderCache.AddRange(Enumerable.Range(0, count + overscan * 2).Select(_ => new HexeDatatableRenderRow<TItem>()));
        
        // This page-0 load is not registered in _requestsInProgress and uses the root token
        // directly.
        if (!_cacheRenderDataPerPage.ContainsKey(0))
        {
            CancellationToken requestCancellationToken = _cancellationTokenSource.Token;
            Task.Run(() => LoadItemsAsync(0, count, overscan, requestCancellationToken)).AndForget();
        }
    }
    
    internal override IEnumerable<HexeDatatableRenderRow<TItem>> GetRenderRows()
    {
        // Pages are emitted in key order. A partial page contributes only the rows it holds, so
        // gaps between pages are not filled.
        foreach (var cacheRenderDatas in _cacheRenderDataPerPage.OrderBy(loadedItemsPerPage => loadedItemsPerPage.Key))
        {
            foreach (var renderRow in cacheRenderDatas.Value.RenderRows)
            {
                yield return renderRow;
            }
        }
    }
    
    /// <summary>
    /// Worked example with count 20, overscan 5, startIndex 40 and no non-item rows: the window
    /// starts at row 35 and covers 30 rows. Page 1 gives skip 15 and take 5, page 2 gives take 20,
    /// and page 3 gives take 5.
    /// </summary>
    internal override IEnumerable<HexeDatatableRenderRow<TItem>> RequestItems(int startIndex, int count, int overscan)
    {
        List<RequestData> requestDataToLoad = [];
        
        int startIndexForRequest = Math.Max(0, startIndex - overscan);
        
        if (_itemsCount is not null && _totalPages is not null)
        {
            // Non-item rows before the start are removed so that the page number is computed from
            // item positions and not row positions.
            int numItemTypeToSkip = ItemTypes.Take(startIndex).Count(itemType => itemType == 1);
            int startIndexWithoutNonItemRow = Math.Max(0, startIndex - overscan - numItemTypeToSkip);
            
            int requestPage = (int)Math.Floor((decimal)startIndexWithoutNonItemRow / count);
            bool firstPage = true;
            
            int rowsForRequest = count + overscan * 2;
            
            while (rowsForRequest > 0 && requestPage < _totalPages)
            {
                int numNonItemRow = 0;
                int numRowsInCache = Math.Max(count, _cacheRenderDataPerPage.GetValueOrDefault(requestPage)?.RenderRows.Length ?? 0);
            
                if (firstPage)
                {
                    // Adding the non-item rows of earlier cached pages, then subtracting them and
                    // count * page from the window start, gives the offset of the window inside
                    // this page's rows. That offset is both the skip and the reduction of rows
                    // available here.
                    numNonItemRow = _cacheRenderDataPerPage.Where(cacheRenderDataPerPage => cacheRenderDataPerPage.Key < requestPage).Sum(cacheRenderDataPerPage => cacheRenderDataPerPage.Value.NonItemTypeRowsCount);
                    numNonItemRow = startIndexForRequest - (count * requestPage + numNonItemRow);
                    numRowsInCache -= numNonItemRow;
                }
                
                // The last page can be short, so its size comes from the total row count minus the
                // rows already assigned to earlier pages.
                if (requestPage == _totalPages - 1)
                {
                    int missingNonItemRow = _cacheRenderDataPerPage.Where(cacheRenderDataPerPage => cacheRenderDataPerPage.Key < requestPage).Sum(cacheRenderDataPerPage => cacheRenderDataPerPage.Value.NonItemTypeRowsCount);
                    numRowsInCache = ItemTypes.Length - (count * requestPage + missingNonItemRow);
                }
                
                // Clamped to what the window still needs and never negative, so an offset larger
                // than the page yields nothing.
                numRowsInCache = Math.Min(numRowsInCache, rowsForRequest);
                numRowsInCache = Math.Max(0, numRowsInCache);

                // firstPage stays true until some page contributes rows, so the skip offset is
                // recomputed for the next page.
                if (numRowsInCache > 0)
                {
                    requestDataToLoad.Add(new RequestData
                    {
                        Page = requestPage,
                        ItemsToLoad = numRowsInCache,
                        ItemsToSkip = numNonItemRow
                    });

                    firstPage = false;
                }
                
                rowsForRequest -= numRowsInCache;
                requestPage++;
            }
        }
        else
        {
            // Before the first load no total is known, so only the first count rows of page 0 are
            // requested.
            requestDataToLoad.Add(
                new()
                {
                    Page = 0,
                    ItemsToLoad = count
                }
            );
        }
        
        IEnumerable<HexeDatatableRenderRow<TItem>> items = [];
        int currentPlaceholderToUse = 0;
        
        for (int i = 0; i < requestDataToLoad.Count; i++)
        {
            RequestData requestData = requestDataToLoad[i];
            int countToUse = requestData.ItemsToLoad;   
                        
            if (_cacheRenderDataPerPage.TryGetValue(requestData.Page, out CacheRenderData? cacheRenderData))
            {
                int end = cacheRenderData.RenderRows.Length;
                int start = requestData.ItemsToSkip;
                
                // For a partial page the first slice of the window uses its trailing rows and any
                // later slice uses its leading rows, whatever ItemsToSkip says.
                if (!cacheRenderData.IsFullyLoaded)
                {
                    if (i == 0)
                    {
                        start = end - cacheRenderData.RowsFromEndCount;
                        end = cacheRenderData.RowsFromEndCount;
                    }
                    else
                    {
                        start = 0;
                        end = cacheRenderData.RowsFromStartCount;
                    }
                }
                
                // end is capped at the rows this page should supply, and it is subtracted from
                // countToUse below; the remainder is filled with placeholders.
                end = Math.Min(end, requestData.ItemsToLoad);
                
                items = items.Concat(cacheRenderData.RenderRows.TakeFrom(start, end));
                countToUse -= end;
            }
            
            if (countToUse > 0)
            {
                // Advancing the pool offset keeps one result from showing the same placeholder
                // object twice.
                items = items.Concat(_placeholderCache.Skip(currentPlaceholderToUse).Take(countToUse));
                currentPlaceholderToUse += countToUse;
                
                // A page is fetched in full with count as the limit, even when only some of its
                // rows are missing. A page already being loaded is not requested again.
                if (!_requestsInProgress.ContainsKey(requestData.Page))
                {
                    CancellationTokenSource tokenSource = CancellationTokenSource.CreateLinkedTokenSource(_cancellationTokenSource.Token);
                    _requestsInProgress.TryAdd(requestData.Page, (DateTime.Now, tokenSource));

                    var requestCancellationToken = tokenSource.Token;
                    Task.Run(() => LoadItemsAsync(requestData.Page, count, overscan, requestCancellationToken)).AndForget();    
                }
            }
        }
        
        // Indices are stamped lazily during enumeration: result row k gets startIndexForRequest +
        // k. This mutates shared row objects, placeholders included.
        return items.Select((renderRow, index) =>
        {
            renderRow.ItemIndex = index + startIndexForRequest;
            return renderRow;
        });
    }
    
    /// <summary>
    /// Sends paging, filters, sort order, distinct group-by keys and the additional entity mask. A
    /// missing body or a non-success status becomes an error result.
    /// </summary>
    private protected virtual async Task<Result<HttpResultData>> MakeHttpGetRequestAsync(int page, int limit, int? overscan, CancellationToken cancellationToken)
    {
        var data = await _httpClient.GetAsync<ListItemsParamsViewModel<TFilters, TIdentifier>, ListItemsDataViewModel<TItem>>(
            _endpoint,
            new ListItemsParamsViewModel<TFilters, TIdentifier>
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
                        IsDesc = orderBy.IsDesc
                    }).ToArray(),
                    GroupBy = GroupBy.Distinct().ToArray()
                },
                AdditionalEntityMask = AdditionalEntityMask
            },
            cancellationToken).ConfigureAwait(false);
        
        if (data.Data is null || data.HasNonSuccessCode)
        {
            return Result.Error<ListItemsDataViewModel<TItem>>(data);
        }
        
        bool handleGroups = false;
        List<HexeDatatableItem<TItem>> items;
        
        // Groups are built only when grouping is active and the response contains groups;
        // otherwise every item becomes a flat row.
        if (GroupBy.Count > 0 && data.Data.Groups is { Length: > 0 })
        {
            handleGroups = true;
            items = CreateGroupedDatatableItems(data.Data.Items, data.Data.Groups.Cast<IItemGroup>());
        }
        else
        {
            items = data.Data.Items.Select(item => new HexeDatatableItem<TItem> { Item = item }).ToList();
        }

        return Result.Success(new HttpResultData
        {
            Items = items,
            HandleGroups = handleGroups,
            TotalCount = data.Data.TotalCount
        });
    }

    private async Task LoadItemsAsync(int page, int limit, int overscan, CancellationToken cancellationToken)
    {
        // With more than three loads registered, the one started earliest is cancelled,
        // unregistered and disposed before this request goes out.
        if (_requestsInProgress.Count > 3)
        {
            int pageToRemove = _requestsInProgress.OrderBy(requestInProgress => requestInProgress.Value.started).Select(requestInProgress => requestInProgress.Key).First();
            
            if (_requestsInProgress.Remove(pageToRemove, out var requestInfo))
            {
                requestInfo.token.Cancel();
                requestInfo.token.Dispose();
            }
        }
        
        Result<HttpResultData> result = await MakeHttpGetRequestAsync(page, limit, overscan, cancellationToken).ConfigureAwait(false);

        if (result.HasNonSuccessCode)
        {
            if (_requestsInProgress.Remove(page, out var requestInfo))
            {
                requestInfo.token.Dispose();
            }
        
            // Cancelled loads end silently; only real failures are reported through NotifyError.
            if (!cancellationToken.IsCancellationRequested)
            {
                NotifyError(result.Message);
            }

            return;
        }
        
        HttpResultData gettedItemsState = result.Data;
        // Paging counts always follow the latest response, e.g. TotalCount 45 with limit 20 gives
        // 3 pages, the last holding 5 items.
        _itemsCount = gettedItemsState.TotalCount;
        _totalPages = (int)Math.Ceiling((decimal)_itemsCount.Value / limit);
        _itemsPerPage = limit;

        int numRenderRow;
        
        List<HexeDatatableRenderRow<TItem>> renderRows = DatatableHelper.ToLinearizedRenderRowItems(gettedItemsState.Items, _footerDefinitions, out numRenderRow).ToList();
        
        // Merging happens before the split so that headers already shown on earlier pages are
        // removed from every slice.
        if (gettedItemsState.HandleGroups)
        {
            MergePreviousGroupsRenderRowReferences(renderRows, page);
        }
        
        Span<HexeDatatableRenderRow<TItem>> spanRenderRows = renderRows.AsSpan();

        int countOverscan = 0;
        
        // Page 0 has no previous page, so it has no leading overscan. For later pages, rows up to
        // overscan items, plus the non-item rows among them, belong to the end of the page before.
        if (page - 1 >= 0)
        {
            countOverscan = CountIgnoreNonItems(spanRenderRows, overscan);
            CacheRenderRowsForPage(spanRenderRows.Slice(0, countOverscan), page - 1, MergeType.Previous);
            spanRenderRows = spanRenderRows.Slice(countOverscan);
        }

        countOverscan = CountIgnoreNonItems(spanRenderRows, _itemsPerPage.Value);
        // The page's own rows replace any partial entry built earlier from neighbours' overscan.
        CacheRenderRowsForPage(spanRenderRows.Slice(0, countOverscan), page, MergeType.None, overwriteCache: true);
        spanRenderRows = spanRenderRows.Slice(countOverscan);

        if (spanRenderRows.Length > 0)
        {
            CacheRenderRowsForPage(spanRenderRows, page + 1, MergeType.Next);
        }
        
        // ItemTypes is rebuilt only after all three slices are cached, so RowsCount and the
        // indices agree with the cache before listeners are notified.
        UpdateItemTypes();
        
        if (_requestsInProgress.Remove(page, out var info))
        {
            info.token.Dispose();
        }

        if (!IsReady)
        {
            IsReady = true;
        }
        
        NotifyItemsChanged();
    }

    /// <summary>
    /// For each header at the very top of the new rows, looks backwards through earlier cached
    /// pages for a non-item, non-footer row with the same level and ordinal text. On a match, the
    /// header is dropped and its item references are added to the cached row. The scan stops at the
    /// first row that is not a header.
    /// </summary>
    private void MergePreviousGroupsRenderRowReferences(List<HexeDatatableRenderRow<TItem>> renderRows, int page)
    {
        // Now renderRows is lineariezd and not includes already merged header and footer, must search the previus page
        if (page <= 0)
        {
            return;
        }

        for (int i = 0; i < renderRows.Count; i++)
        {
            HexeDatatableRenderRow<TItem> headerRenderRow = renderRows[i];
            
            if (headerRenderRow.Type != HexeDatatableRenderRowType.Header)
            {
                break;
            }
            
            bool merged = false;
            
            for (int j = page - 1; j >= 0 && !merged; j--)
            {
                if (!_cacheRenderDataPerPage.TryGetValue(j, out var cacheRenderData))
                {
                    continue;
                }
                
                var cachedRenderRows = cacheRenderData.RenderRows.AsSpan();

                for (int h = cachedRenderRows.Length - 1; h >= 0; h--)
                {
                    HexeDatatableRenderRow<TItem> cachedRenderRow = cachedRenderRows[h];
                    
                    if (cachedRenderRow.Type == HexeDatatableRenderRowType.Item
                        || cachedRenderRow.Type == HexeDatatableRenderRowType.Footer
                        || cachedRenderRow.Level != headerRenderRow.Level
                        || !string.Equals(headerRenderRow.Text, cachedRenderRow.Text, StringComparison.Ordinal)
                       )
                    {
                        continue;
                    }
                    
                    // The header is dropped as soon as a match is found, even when there are no
                    // references to merge.
                    renderRows.RemoveAt(i);
                    i--;
                    merged = true;

                    if (headerRenderRow.ItemReferences is null || headerRenderRow.ItemReferences.Length <= 0)
                    {
                        break;
                    }
                    
                    if (cachedRenderRow.ItemReferences is null)
                    {
                        break;
                    }
                    
                    // A rented array can be longer than requested, so only the first cached +
                    // added slots are meaningful; they are copied into an exact-size array before
                    // the buffer goes back to the pool.
                    var temp = ArrayPool<HexeDatatableRenderRowItemReference<TItem>>.Shared.Rent(cachedRenderRow.ItemReferences.Length + headerRenderRow.ItemReferences.Length);
                    cachedRenderRow.ItemReferences.AsSpan().CopyTo(temp.AsSpan());

                    int numInputItemReferences = 0;
                        
                    foreach (var itemReference in headerRenderRow.ItemReferences)
                    {
                        if (itemReference.ItemReference is null)
                        {
                            continue;
                        }

                        bool addIt = true;
                            
                        // Checks both the cached row's original references and those already
                        // appended from this header, skipping group entries and null references,
                        // so an Id is never added twice.
                        for (int k = 0; k < cachedRenderRow.ItemReferences.Length + numInputItemReferences; k++)
                        {
                            var itemRenderRow = temp[k];
                            if (itemRenderRow.IsGroup)
                            {
                                continue;
                            }
                            
                            if (itemRenderRow.ItemReference is null)
                            {
                                continue;
                            }
                                
                            if (EqualityComparer<TIdentifier>.Default
                                .Equals(itemRenderRow.ItemReference.Id,
                                    itemReference.ItemReference.Id))
                            {
                                addIt = false;
                                break;
                            }
                        }

                        if (addIt)
                        {
                            temp[cachedRenderRow.ItemReferences.Length + numInputItemReferences++] = itemReference;
                        }
                    }

                    // E.g. 3 cached references plus a header with 4, one duplicate and one null,
                    // gives 3 + 2 = 5.
                    int showIteLength = cachedRenderRow.ItemReferences.Length + numInputItemReferences;
                    var newValue = new HexeDatatableRenderRowItemReference<TItem>[showIteLength];
                    temp.AsSpan()[..showIteLength].CopyTo(newValue);

                    cachedRenderRow.ItemReferences = newValue;
                    
                    ArrayPool<HexeDatatableRenderRowItemReference<TItem>>.Shared.Return(temp);
                    
                    merged = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Produces one byte per row across all pages. itemCountDown tracks items not yet placed, so
    /// filler zeros never exceed the total item count.
    /// </summary>
    private void UpdateItemTypes()
    {
        int itemCountDown = _itemsCount!.Value;
        var itemsTypes = new List<byte>(itemCountDown);

        for (int page = 0; page < _totalPages; page++)
        {
            if (!_cacheRenderDataPerPage.TryGetValue(page, out var cacheRenderData))
            {
                // An uncached page counts as a full page of zeros, or fewer on the last page. E.g.
                // 45 items at 20 per page with nothing cached gives 20, 20 and 5 zeros.
                var unknownItemsToAdd = Math.Min(_itemsPerPage!.Value, itemCountDown);
                
                itemCountDown -= unknownItemsToAdd;
                itemsTypes.AddRange(new byte[unknownItemsToAdd]);
                continue;
            }

            if (cacheRenderData.IsFullyLoaded)
            {
                for (int i = 0; i < cacheRenderData.RenderRows.Length; i++)
                {
                    byte currentItemType = HexeDatatableRenderRowTypeToByte(cacheRenderData.RenderRows[i]);
                    itemsTypes.Add(currentItemType);
                    
                    // Only item rows (byte 0) reduce the remaining item count.
                    if (currentItemType == 0)
                    {
                        itemCountDown--;
                    }
                }
            }
            else
            {
                // Counts the item rows among the leading rows of a partial page.
                int numStartNotItem = 0;

                if (cacheRenderData.RowsFromStartCount > 0)
                {
                    foreach (var renderRow in cacheRenderData.RenderRows.AsSpan()[..cacheRenderData.RowsFromStartCount])
                    {
                        byte currentItemType = HexeDatatableRenderRowTypeToByte(renderRow);
                        itemsTypes.Add(currentItemType);

                        if (currentItemType == 0)
                        {
                            itemCountDown--;
                            numStartNotItem++;
                        }
                    }
                }

                int numEndNotItem = 0;
                int numBuffCachedItems = 0;
                // Trailing rows are buffered because they must come after the zeros that fill the
                // unknown middle of the page.
                byte[] cachedItems = ArrayPool<byte>.Shared.Rent(cacheRenderData.RowsFromEndCount);

                if (cacheRenderData.RowsFromEndCount > 0)
                {
                    Span<HexeDatatableRenderRow<TItem>> renderRowsFromEnd = cacheRenderData.RenderRows.AsSpan(new Index(cacheRenderData.RowsFromEndCount, fromEnd: true));
                    
                    foreach (var renderRow in renderRowsFromEnd)
                    {
                        byte currentItemType = HexeDatatableRenderRowTypeToByte(renderRow);
                        cachedItems[numBuffCachedItems++] = currentItemType;

                        if (currentItemType == 0)
                        {
                            itemCountDown--;
                            numEndNotItem++;
                        }
                    }
                }
                
                // Filler is the page size minus items already seen at both ends, capped by
                // remaining items and never negative. E.g. 20 per page, 3 leading and 5 trailing
                // items, 30 remaining gives 12.
                int numDefaultValueToEnlarge = Math.Max(0, Math.Min(_itemsPerPage!.Value - numStartNotItem - numEndNotItem, itemCountDown));
                itemCountDown -= numDefaultValueToEnlarge;
                itemsTypes.AddRange(new byte[numDefaultValueToEnlarge]);

                if (numBuffCachedItems > 0)
                {
                    itemsTypes.AddRange(cachedItems.AsSpan()[..numBuffCachedItems]);
                }
                
                ArrayPool<byte>.Shared.Return(cachedItems);
            }
        }

        ItemTypes = itemsTypes.ToArray();
    }

    /// <summary>
    /// Builds a tree with one node per group, using the description or a fixed fallback label.
    /// Items are attached under their GroupId, and child groups are appended after the parent's
    /// items. Returns root groups in input order followed by ungrouped items. Throws when an item
    /// or group names an unknown group id; every item must implement IGroupableItem, or Cast
    /// throws.
    /// </summary>
    private protected static List<HexeDatatableItem<TItem>> CreateGroupedDatatableItems(TItem[] items, IEnumerable<IItemGroup> groups)
    {
        Dictionary<int, HexeDatatableItem<TItem>> groupItems = groups.ToDictionary(group => group.GroupId, group => new HexeDatatableItem<TItem>
        {
            GroupName = group.Description ?? "(Senza gruppo)"
        });
        
        foreach (var item in items.Cast<IGroupableItem>().Where(item => item.GroupId.HasValue).GroupBy(item => item.GroupId!.Value))
        {
            if (!groupItems.TryGetValue(item.Key, out var value))
            {
                throw new InvalidOperationException($"No group found with '{item.Key}' as identifier during items association.");
            }
            
            // Done before child groups are attached, so a group's own items always precede its
            // subgroups.
            value.Items = item.Select(item => new HexeDatatableItem<TItem>
            {
                Item = (TItem)item
            }).ToArray();
        }

        foreach (var group in groups.Where(group => group.ParentGroupId.HasValue).GroupBy(group => group.ParentGroupId!.Value))
        {
            if (!groupItems.TryGetValue(group.Key, out var value))
            {
                throw new InvalidOperationException($"No group found with '{group.Key}' as identifier during groups association.");
            }
            
            int parentGroupCount = group.Count();
            // The rented buffer may be larger than needed; only the first idx entries are copied
            // out.
            var temp = ArrayPool<HexeDatatableItem<TItem>>.Shared.Rent((value.Items?.Length ?? 0) + parentGroupCount);
            int idx = 0;

            if (value.Items is not null)
            {
                for (idx = 0; idx < value.Items.Length; idx++)
                {
                    temp[idx] = value.Items[idx];
                }
            }
            
            foreach (var g in group)
            {
                temp[idx++] = groupItems[g.GroupId];
            }

            value.Items = temp.AsSpan()[..idx].ToArray();
            
            ArrayPool<HexeDatatableItem<TItem>>.Shared.Return(temp);
        }
        
        var gettedItemsList = new List<HexeDatatableItem<TItem>>(groupItems.Count + items.Length);
        
        foreach (var group in groups.Where(group => !group.ParentGroupId.HasValue))
        {
            gettedItemsList.Add(groupItems[group.GroupId]);
        }
        
        gettedItemsList.AddRange(items.Cast<IGroupableItem>().Where(item => !item.GroupId.HasValue).Select(item => new HexeDatatableItem<TItem>
        {
            Item = (TItem)item
        }));

        return gettedItemsList;
    }
    
    /// <summary>
    /// Creates or replaces an entry when the page has none or overwriteCache is set, keeping a copy
    /// of the rows. Otherwise it only updates partial entries: Previous keeps the existing leading
    /// rows and replaces the trailing ones, and Next keeps the existing trailing rows and replaces
    /// the leading ones.
    /// </summary>
    private void CacheRenderRowsForPage(in ReadOnlySpan<HexeDatatableRenderRow<TItem>> renderRows, int pageToCache, MergeType mergeType,
        bool overwriteCache = false)
    {
        int numNonItemTypeRows = 0;

        for (int i = 0; i < renderRows.Length; i++)
        {
            if (renderRows[i].Type != HexeDatatableRenderRowType.Item)
            {
                numNonItemTypeRows++;
            }
        }
        
        if (!_cacheRenderDataPerPage.TryGetValue(pageToCache, out var cacheRenderDataRequestedPage) || overwriteCache)
        {
            cacheRenderDataRequestedPage = new CacheRenderData
            {
                RenderRows = new HexeDatatableRenderRow<TItem>[renderRows.Length],
                NonItemTypeRowsCount = numNonItemTypeRows,
                IsFullyLoaded = mergeType == MergeType.None
            };
            
            if (mergeType == MergeType.Previous)
            {
                cacheRenderDataRequestedPage.RowsFromEndCount = renderRows.Length;
            }
            else if (mergeType == MergeType.Next)
            {
                cacheRenderDataRequestedPage.RowsFromStartCount = renderRows.Length;
            }
            
            renderRows.CopyTo(cacheRenderDataRequestedPage.RenderRows.AsSpan());
            
            // The update factory returns the new entry, so this always stores it whether or not
            // another thread added one first.
            _cacheRenderDataPerPage.AddOrUpdate(pageToCache, addValue: cacheRenderDataRequestedPage,
                updateValueFactory: (page, oldRenderRows) => cacheRenderDataRequestedPage);

            return;
        }

        // A fully loaded entry is left untouched, so overscan from a neighbouring response never
        // overwrites a page's own rows.
        if (!cacheRenderDataRequestedPage.IsFullyLoaded)
        {
            if (mergeType == MergeType.Previous)
            {
                var renderRowToCache = new HexeDatatableRenderRow<TItem>[cacheRenderDataRequestedPage.RowsFromStartCount + renderRows.Length];
                
                Span<HexeDatatableRenderRow<TItem>> temp = cacheRenderDataRequestedPage.RenderRows.AsSpan(..cacheRenderDataRequestedPage.RowsFromStartCount);
                temp.CopyTo(renderRowToCache);
                
                renderRows.CopyTo(renderRowToCache.AsSpan(cacheRenderDataRequestedPage.RowsFromStartCount..));
                
                cacheRenderDataRequestedPage.RenderRows = renderRowToCache;
                cacheRenderDataRequestedPage.NonItemTypeRowsCount = numNonItemTypeRows;
                cacheRenderDataRequestedPage.RowsFromEndCount = renderRows.Length;
            }
            else
            {
                var renderRowToCache = new HexeDatatableRenderRow<TItem>[cacheRenderDataRequestedPage.RowsFromEndCount + renderRows.Length];

                int countFromStart = cacheRenderDataRequestedPage.RenderRows.Length - cacheRenderDataRequestedPage.RowsFromEndCount;
                Span<HexeDatatableRenderRow<TItem>> temp = cacheRenderDataRequestedPage.RenderRows.AsSpan(countFromStart..);
                temp.CopyTo(renderRowToCache.AsSpan(renderRows.Length..));
                
                renderRows.CopyTo(renderRowToCache.AsSpan());

                cacheRenderDataRequestedPage.RenderRows = renderRowToCache;
                cacheRenderDataRequestedPage.NonItemTypeRowsCount = numNonItemTypeRows;
                cacheRenderDataRequestedPage.RowsFromStartCount = renderRows.Length;
            }
        }
    }

    /// <summary>
    /// Counts rows until minCount item rows have been passed; non-item rows are always counted,
    /// including those right after the last counted item. E.g. [H,i,i,i,i,i,F,i] with minCount 5
    /// returns 7. With minCount 0 it counts only the leading non-item rows.
    /// </summary>
    private static int CountIgnoreNonItems<T>(in ReadOnlySpan<HexeDatatableRenderRow<T>> source, int minCount)
    {
        int count = 0;

        foreach (var item in source)
        {
            if (item.Type != HexeDatatableRenderRowType.Item)
            {
                count++;
                continue;
            }

            if (minCount <= 0)
            {
                break;
            }
            
            count++;
            minCount--;
        }
        
        return count;
    }

    /// <summary>
    /// 1 for any header or footer row and 0 for an item row; unloaded slots in ItemTypes are also
    /// 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static byte HexeDatatableRenderRowTypeToByte(HexeDatatableRenderRow<TItem> renderRow) => (byte)((renderRow.Type != HexeDatatableRenderRowType.Item) ? 1 : 0);
}
