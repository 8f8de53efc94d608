/*
 * Caches planner items and their side data (disabled periods, events, city weather, per-group
 * counters) by date range, and builds the flat row list the planner shows. RequestItemsAsync trims
 * a request down to the days not yet loaded, starts the five derived-class loads for the rest,
 * merges each result into its dictionary through HandleDataRequestResult, and raises OnDataLoaded
 * per data kind; the Get methods then read those dictionaries. Loaded ranges are tracked in
 * _requestedPeriods and _requestHistory, which a loop started by the constructor ages out every 30
 * seconds through InvalidatePeriod. Rows come separately from RequestRowsAsync, which flattens
 * groups into a tree-ordered array. Dispose stops the cleanup loop.
 */
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using Telvevan.Common.Extensions;
using Telvevan.Common.Helpers;
using Telvevan.Common.Models;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.Models;

namespace Telvevan.Components.Planner;

/// <summary>
/// Derived classes supply data through LoadItemsAsync and LoadRowsAsync and may override the other
/// Load methods; the filter and patch hooks default to passing everything through unchanged.
/// </summary>
public abstract class HexePlannerItemProvider<TItem, TItemIdentifier, TRowIdentifier> : IDisposable
    where TItem : HexePlannerItemBase<TItemIdentifier, TRowIdentifier>
    where TRowIdentifier : struct
{
    /// <summary>
    /// Age in seconds after which a request history entry counts as expired in
    /// ClearExpiredCachedItemsAsync.
    /// </summary>
    private const int ITEM_CACHE_DEADLINE_SECONDS = 300;
    /// <summary>
    /// Days added on each side of the first requested range to form _baseRequestPeriod, e.g. a
    /// first request of days 10–16 gives a base window of days 3–23.
    /// </summary>
    private const int BASE_PERIOD_OVERSCAN = 7;

    /// <summary>
    /// Set by the first RequestItemsAsync call and not reset afterwards; history entries touching
    /// it leave the history without their cached data being invalidated.
    /// </summary>
    private DateRange? _baseRequestPeriod;
    /// <summary>
    /// Range of the load in flight, or null; a new request fully inside it returns early instead of
    /// loading again.
    /// </summary>
    private DateRange? _currentPeriodRequested;
    /// <summary>
    /// Most recent range passed to RequestItemsAsync; the update methods re-raise OnDataLoaded for
    /// it, and the cleanup loop never expires entries touching it.
    /// </summary>
    private DateRange? _lastRequestPeriod;

    /// <summary>
    /// Flattened rows in display order, replaced whole by RequestRowsAsync; each row's Order is its
    /// index here.
    /// </summary>
    private HexePlannerRow<TRowIdentifier>[] _rows = [];
    /// <summary>
    /// Ticks every 30 seconds to drive the cleanup loop; disposing it ends that loop.
    /// </summary>
    private readonly PeriodicTimer _clearCacheTimer;
    private readonly Task _clearCacheTask;
    /// <summary>
    /// Replaced on every items request; cancelling it aborts the previous request's debounce and
    /// continuations.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource = new();
    /// <summary>
    /// Shared with the cleanup loop, which reads and rewrites the request bookkeeping on timer
    /// ticks.
    /// </summary>
    private readonly object _cacheLock = new();

    /// <summary>
    /// The argument is true when only a period was invalidated and false after a full Invalidate.
    /// </summary>
    internal event Action<bool>? OnInvalidated;
    /// <summary>
    /// Raised per range and data kind; ranges found already cached are reported with All.
    /// </summary>
    internal event Action<DateRange, PlannerDataLoadedType>? OnDataLoaded;
    internal event Action? OnRowsLoaded;
    /// <summary>
    /// Carries the range now loading when an items request starts, and null when loading ends or
    /// for row loads.
    /// </summary>
    internal event Action<DateRange?>? OnLoadingChanged;
    internal event Action<string?>? OnError;
    /// <summary>
    /// Raised with the ids UpdateItems dropped from the cache.
    /// </summary>
    internal event Action<TItemIdentifier[]>? OnItemsRemoved;

    internal bool AreRowsLoading { get; private set; }
    internal bool AreRowsReady { get; private set; }

    /// <summary>
    /// Each loaded range with its UTC load time, which the cleanup loop compares against the
    /// deadline. It can hold the same DateRange objects as _requestedPeriods, so in-place trimming
    /// or merging of one shows in the other.
    /// </summary>
    private readonly List<RequestHistoryItem> _requestHistory = [];
    /// <summary>
    /// Ranges already loaded, sorted and merged by MergeRequestedPeriods after each completed
    /// request; RequestItemsAsync subtracts these before loading.
    /// </summary>
    private readonly List<DateRange> _requestedPeriods = [];
    /// <summary>
    /// Items keyed by id; InvalidatePeriod keeps an entry only while its period touches some
    /// requested period.
    /// </summary>
    private readonly Dictionary<TItemIdentifier, TItem> _items = [];
    private readonly Dictionary<int, HexePlannerDisabledPeriod<TRowIdentifier>> _disabledPeriods = [];
    private readonly Dictionary<int, HexePlannerEvent> _events = [];
    /// <summary>
    /// Keyed per city and day, so reloading the same day replaces the entry.
    /// </summary>
    private readonly Dictionary<(int CityId, DateOnly Date), HexePlannerCityWeather> _weathers = [];
    /// <summary>
    /// Keyed per header row and day.
    /// </summary>
    private readonly Dictionary<(ItemGroupKey? HeaderRowId, DateOnly Date), HexePlannerGroupData> _groupsData = [];

    protected HexePlannerItemProvider()
    {
        _clearCacheTimer = new(TimeSpan.FromSeconds(30));
        // Starts the cleanup loop at once; it waits on the timer, so the first pass happens after
        // 30 seconds. The task is kept for Dispose.
        _clearCacheTask = ClearExpiredCachedItemsAsync();
    }

    // ================= INVALIDATION =================

    public void Invalidate()
    {
        // Drops everything, including rows, so the next requests reload from scratch;
        // _baseRequestPeriod and _currentPeriodRequested are left as they are.
        _rows = [];

        AreRowsReady = false;

        _items.Clear();
        _requestHistory.Clear();
        _disabledPeriods.Clear();
        _events.Clear();
        _weathers.Clear();
        _groupsData.Clear();
        _requestedPeriods.Clear();

        _lastRequestPeriod = null;

        // false tells listeners the whole cache went, unlike InvalidatePeriod.
        OnInvalidated?.Invoke(false);
    }

    /// <summary>
    /// Removes a range from the loaded bookkeeping so the next request for it loads again. Example:
    /// requested period 1–30 with invalidPeriod 10–12 leaves 1–9 and 13–30.
    /// </summary>
    public void InvalidatePeriod(DateRange invalidPeriod, bool skipNotification = false)
    {
        // Remove/trim requested periods
        RemoveDateRangeFromPeriods(
            invalidPeriod,
            _requestedPeriods,
            requestedPeriod => requestedPeriod,
            (oldItem, newPeriod) => newPeriod
        );

        // Remove/trim request history
        RemoveDateRangeFromPeriods(
            invalidPeriod,
            _requestHistory,
            requestHistoryItem => requestHistoryItem.Period,
            (oldItem, newPeriod) => new()
            {
                Period = newPeriod,
                RequestTimestamp = oldItem.RequestTimestamp
            }
        );

        // Remove only obsolete cached items
        foreach (TItemIdentifier itemId in
            _items
                .Where(cachedItem =>
                    !_requestedPeriods.Any(period =>
                        cachedItem.Value.Period.Intersect(period)))
                .Select(cachedItem => cachedItem.Key)
                .ToArray())
        {
            // Only items no remaining requested period touches are removed, so with 1–9 kept an
            // item spanning days 9–11 stays. Disabled periods, events, weather and group data are
            // not pruned here.
            _items.Remove(itemId);
        }

        // The cleanup loop passes skipNotification true, so expiry raises no event and leaves the
        // in-flight marker alone.
        if (!skipNotification)
        {
            // Clearing the marker lets the next request reload the range even if a load for it is
            // still running.
            _currentPeriodRequested = null;
            OnInvalidated?.Invoke(true);
        }
    }

    /// <summary>
    /// Clears rows only; cached items stay.
    /// </summary>
    internal void InvalidateRows()
    {
        _rows = [];
        AreRowsReady = false;
    }

    // ================= UPDATE =================

    public void RequestItemsUpdate()
    {
        // Nothing is loaded; the last range is reported again as having items and counters so
        // listeners read them anew. Before the first request nothing is raised.
        if (_lastRequestPeriod is not null)
        {
            OnDataLoaded?.Invoke(
                _lastRequestPeriod,
                PlannerDataLoadedType.Items | PlannerDataLoadedType.Counters
            );
        }
    }

    public void UpdateItems(
        Func<TItem, bool> removeItemsSelector,
        IEnumerable<TItem> newItemsToAdd
    )
    {
        // Ids are collected into an array first because removing from a dictionary while
        // enumerating it would throw.
        TItemIdentifier[] removedItems =
            _items
                .Where(cachedItem => removeItemsSelector(cachedItem.Value))
                .Select(cachedItem => cachedItem.Key)
                .ToArray();

        // OnItemsRemoved is raised only when something was removed.
        if (removedItems.Length != 0)
        {
            foreach (TItemIdentifier itemId in removedItems)
            {
                _items.Remove(itemId);
            }

            OnItemsRemoved?.Invoke(removedItems);
        }

        foreach (TItem item in newItemsToAdd)
        {
            // The indexer adds new ids and overwrites existing ones, so an item both removed and
            // re-added ends up present.
            _items[item.Id] = item;
        }

        // Only the Items kind is reported.
        if (_lastRequestPeriod is not null)
        {
            OnDataLoaded?.Invoke(
                _lastRequestPeriod,
                PlannerDataLoadedType.Items
            );
        }
    }

    // ================= PROVIDER ABSTRACTION =================

    public void Dispose()
    {
        // Disposing the timer makes WaitForNextTickAsync return false, which ends the cleanup
        // loop.
        _clearCacheTimer.Dispose();
        // Task.Dispose throws on a task that has not completed, so the loop task is disposed only
        // if it already finished.
        if (_clearCacheTask.IsCompleted)
            _clearCacheTask.Dispose();
        _cancellationTokenSource?.Dispose();

        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Its result replaces the cached items intersecting requestedPeriod.
    /// </summary>
    protected abstract Task<Result<TItem[]>> LoadItemsAsync(
        DateRange requestedPeriod,
        CancellationToken cancellationToken
    );

    /// <summary>
    /// Rows and groups arrive in one result that CreateRows turns into the flat list.
    /// </summary>
    protected abstract Task<Result<HexePlannerLoadPlannerRowsData<TRowIdentifier>>> LoadRowsAsync(
        HexePlannerVisualizationOptions visualizationOptions,
        CancellationToken cancellationToken
    );

    /// <summary>
    /// This and the other Load hooks below default to empty successes, so a provider that doesn't
    /// override one caches nothing for that kind yet still gets its OnDataLoaded raised.
    /// </summary>
    protected virtual Task<Result<HexePlannerCityWeather[]>> LoadWeathersAsync(
        DateRange requestedPeriod,
        CancellationToken cancellationToken
    )
    {
        return Task.FromResult(
            Result.Success(Array.Empty<HexePlannerCityWeather>()
            )
        );
    }

    protected virtual Task<Result<HexePlannerEvent[]>> LoadEventsAsync(
        DateRange requestedPeriod,
        CancellationToken cancellationToken
    )
    {
        return Task.FromResult(
            Result.Success(Array.Empty<HexePlannerEvent>()
            )
        );
    }

    protected virtual Task<Result<HexePlannerGroupData[]>> LoadGroupsDataAsync(
        DateRange requestedPeriod,
        CancellationToken cancellationToken
    )
    {
        return Task.FromResult(
            Result.Success(Array.Empty<HexePlannerGroupData>()
            )
        );
    }

    protected virtual Task<Result<HexePlannerDisabledPeriod<TRowIdentifier>[]>> LoadDisabledAreasAsync(
        DateRange requestedPeriod,
        CancellationToken cancellationToken
    )
    {
        return Task.FromResult(
            Result.Success(Array.Empty<HexePlannerDisabledPeriod<TRowIdentifier>>()
            )
        );
    }

    /// <summary>
    /// Called only when filterText is non-empty; the default keeps every item.
    /// </summary>
    protected virtual bool FilterItem(
        TItem item,
        string filterText
    )
    {
        return true;
    }

    /// <summary>
    /// Called only for rows with a RowId, and only when GetRows receives filters.
    /// </summary>
    protected virtual bool FilterRow(
        HexePlannerRow<TRowIdentifier> row,
        IFilters filters,
        HexePlannerVisualizationOptions visualizationOptions
    )
    {
        return true;
    }

    /// <summary>
    /// Applied on each GetGroupsData read after the date filter; the cache itself is not changed.
    /// </summary>
    protected virtual IEnumerable<HexePlannerGroupData> PatchGroupDataWithPendingChanges(
        IEnumerable<HexePlannerGroupData> groupData,
        DateRange requestedPeriods
    )
    {
        return groupData;
    }

    /// <summary>
    /// Applied on each GetItems read after date and text filtering; the cache itself is not
    /// changed.
    /// </summary>
    protected virtual IEnumerable<TItem> PatchItemWithPendingChanges(
        IEnumerable<TItem> items,
        DateRange requestedPeriods
    )
    {
        return items;
    }

    // ================= REQUEST =================

    internal async Task RequestItemsAsync(
        DateRange requestPeriod,
        int requestDebounce,
        CancellationToken cancellationToken
    )
    {
        // Only the first call sets the base window. requestPeriod.Start and End must be set, since
        // Value throws on null.
        _baseRequestPeriod ??=
            new DateRange()
            {
                Start = requestPeriod.Start!.Value.AddDays(-BASE_PERIOD_OVERSCAN),
                End = requestPeriod.End!.Value.AddDays(BASE_PERIOD_OVERSCAN)
            };

        _lastRequestPeriod = requestPeriod;

        // with { } copies the range so the trimming below never changes the caller's object.
        DateRange? periodToRequest = requestPeriod with { };

        // Remove already loaded or already requested periods
        foreach (DateRange requestedPeriod in
            _requestedPeriods.Where(requestedPeriod =>
                requestedPeriod.Intersect(periodToRequest))
        )
        {
            // The Where predicate captures periodToRequest, so each later candidate is tested
            // against the range as trimmed so far. A loaded period covering the start pushes the
            // start past it: request 1–20 with 1–10 loaded becomes 11–20.
            if (requestedPeriod.Start <= periodToRequest.Start)
            {
                if (periodToRequest.End <= requestedPeriod.End)
                {
                    // Fully covered by one loaded period, so nothing is left to fetch.
                    periodToRequest = null;
                    break;
                }

                periodToRequest.Start = requestedPeriod.End!.Value.AddDays(1);
            }
            else if (requestedPeriod.End >= periodToRequest.End)
            {
                if (periodToRequest.Start >= requestedPeriod.Start)
                {
                    periodToRequest = null;
                    break;
                }

                // A loaded period covering the end pulls the end before it: request 1–20 with
                // 15–25 loaded becomes 1–14. A loaded period lying strictly inside the request
                // matches neither branch, and the range stays whole.
                periodToRequest.End = requestedPeriod.Start!.Value.AddDays(-1);
            }
        }

        // Notify the parts that are already loaded
        if (periodToRequest != requestPeriod)
        {
            // Whole range cached: all kinds are reported ready and no load starts.
            if (periodToRequest is null)
            {
                OnDataLoaded?.Invoke(requestPeriod, PlannerDataLoadedType.All);
                return;
            }

            // Reports the cached head: 1–20 trimmed to 11–20 announces days 1–10.
            if (periodToRequest.Start > requestPeriod.Start)
            {
                OnDataLoaded?.Invoke(
                    new DateRange
                    {
                        Start = requestPeriod.Start,
                        End = periodToRequest.Start!.Value.AddDays(-1)
                    },
                    PlannerDataLoadedType.All
                );
            }

            // Reports the cached tail: 1–20 trimmed to 1–14 announces days 15–20.
            if (periodToRequest.End < requestPeriod.End)
            {
                OnDataLoaded?.Invoke(
                    new DateRange
                    {
                        Start = periodToRequest.End!.Value.AddDays(1),
                        End = requestPeriod.End!.Value
                    },
                    PlannerDataLoadedType.All
                );
            }
        }

        // Same currently loading request
        if (_currentPeriodRequested is not null &&
            _currentPeriodRequested.Start <= periodToRequest.Start &&
            _currentPeriodRequested.End >= periodToRequest.End)
        {
            // A running load whose range covers this one will deliver the data, so no second load
            // starts.
            return;
        }

        _currentPeriodRequested = periodToRequest;

        // Snapshots of the cached entries touching the range, taken before loading; on success
        // UpdateCachedData removes these keys before adding the fresh data, so entries the source
        // no longer returns disappear.
        TItem[] loadItemsFromCacheResult =
            _items.Values
                  .Where(item => periodToRequest.Intersect(item.Period))
                  .ToArray();

        HexePlannerDisabledPeriod<TRowIdentifier>[] loadDisabledFromCacheResult =
            _disabledPeriods.Values
                            .Where(disabledPeriod =>
                                periodToRequest.Intersect(disabledPeriod.Period.ToDateRange()))
                            .ToArray();

        HexePlannerEvent[] loadEventsFromCacheResult =
            _events.Values
                   .Where(@event => periodToRequest.Intersect(@event.Period))
                   .ToArray();

        HexePlannerCityWeather[] loadWeatherFromCacheResult =
            _weathers.Values
                     .Where(weather => periodToRequest.Contains(weather.Date))
                     .ToArray();

        HexePlannerGroupData[] loadCountersFromCacheResult =
            _groupsData.Values
                       .Where(counter => periodToRequest.Contains(counter.Date))
                       .ToArray();

        // Signals the start of loading for the trimmed range.
        OnLoadingChanged?.Invoke(periodToRequest);

        // Cancelling the previous source stops an earlier request still debouncing or loading;
        // linking makes the caller's token cancel this one too.
        _cancellationTokenSource?.Cancel();
        _cancellationTokenSource?.Dispose();
        _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        CancellationToken requestCancellationToken = _cancellationTokenSource.Token;

        if (requestDebounce > 0)
        {
            try
            {
                // Each new call cancels the previous delay, so with requestDebounce 300 and calls
                // every 100 ms only the last call loads.
                await Task.Delay(requestDebounce, requestCancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                _currentPeriodRequested = null;
                return;
            }
        }

        // The five loads start without awaiting each other; each continuation merges its own
        // result and raises OnDataLoaded for its kind when it lands. Only the items continuation
        // ends the loading state, and only items, disabled periods and counters report errors.
        Task loadItemsTask =
            LoadItemsAsync(periodToRequest, requestCancellationToken)
                .ContinueWith(
                    requestTask =>
                        this.HandleDataRequestResult(
                            periodToRequest,
                            PlannerDataLoadedType.Items,
                            requestTask,
                            _items,
                            loadItemsFromCacheResult,
                            item => item.Id,
                            requestCancellationToken,
                            notifyError: true,
                            completeLoading: true
                        ),
                    requestCancellationToken
                );

        // Passing requestCancellationToken to ContinueWith cancels the continuation itself if the
        // token fires before it runs, which is how WhenAll below can throw
        // OperationCanceledException.
        Task loadDisabledAreasTask =
            LoadDisabledAreasAsync(periodToRequest, requestCancellationToken)
                .ContinueWith(
                    requestTask =>
                        this.HandleDataRequestResult(
                            periodToRequest,
                            PlannerDataLoadedType.DisabledPeriods,
                            requestTask,
                            _disabledPeriods,
                            loadDisabledFromCacheResult,
                            item => item.DisabledPeriodId,
                            requestCancellationToken,
                            notifyError: true
                        ),
                    requestCancellationToken
                );

        Task loadEventsTask =
            LoadEventsAsync(periodToRequest, requestCancellationToken)
                .ContinueWith(
                    requestTask =>
                        this.HandleDataRequestResult(
                            periodToRequest,
                            PlannerDataLoadedType.Events,
                            requestTask,
                            _events,
                            loadEventsFromCacheResult,
                            item => item.EventId,
                            requestCancellationToken
                        ),
                    requestCancellationToken
                );

        Task loadWeatherTask =
            LoadWeathersAsync(periodToRequest, requestCancellationToken)
                .ContinueWith(
                    requestTask =>
                        this.HandleDataRequestResult(
                            periodToRequest,
                            PlannerDataLoadedType.CityWeathers,
                            requestTask,
                            _weathers,
                            loadWeatherFromCacheResult,
                            item => (item.CityId, item.Date),
                            requestCancellationToken
                        )
                );

        Task loadCountersTask =
            LoadGroupsDataAsync(periodToRequest, requestCancellationToken)
                .ContinueWith(
                    requestTask =>
                        this.HandleDataRequestResult(
                            periodToRequest,
                            PlannerDataLoadedType.Counters,
                            requestTask,
                            _groupsData,
                            loadCountersFromCacheResult,
                            item => (item.HeaderRowId, item.Date),
                            requestCancellationToken,
                            notifyError: true
                        ),
                    requestCancellationToken
                );

        try
        {
            // Awaits the continuations, not the raw loads, so every cache update has finished
            // before the bookkeeping below.
            await Task.WhenAll(
                loadCountersTask,
                loadDisabledAreasTask,
                loadEventsTask,
                loadWeatherTask,
                loadItemsTask
            ).ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (requestCancellationToken.IsCancellationRequested)
        {
            // Continuations cancelled with the request end here and are handled just below.
        }

        if (requestCancellationToken.IsCancellationRequested)
        {
            // A newer call may already have put its own range in the marker; the reference check
            // keeps this cancelled call from clearing it.
            if (ReferenceEquals(_currentPeriodRequested, periodToRequest))
            {
                _currentPeriodRequested = null;
                OnLoadingChanged?.Invoke(null);
            }

            return;
        }

        OnLoadingChanged?.Invoke(null);

        // History and requested periods are edited under the lock because the cleanup loop reads
        // and rewrites them on timer ticks.
        lock (_cacheLock)
        _requestHistory.Add(new RequestHistoryItem
        {
            Period = periodToRequest,
            RequestTimestamp = DateTime.UtcNow
        });

        lock (_cacheLock)
        {
            // The period is recorded only after all loads finished uncancelled; merging keeps the
            // list sorted and joins adjacent ranges so later trimming sees whole spans.
            _requestedPeriods.Add(periodToRequest);
            MergeRequestedPeriods();
        }

        _currentPeriodRequested = null;
    }

    internal async Task RequestRowsAsync(
        HexePlannerVisualizationOptions visualizationOptions,
        CancellationToken cancellationToken
    )
    {
        // Rows stay marked not ready for the whole load.
        AreRowsReady = false;
        AreRowsLoading = true;
        // Rows have no period, so the event carries null; AreRowsLoading holds the state.
        OnLoadingChanged?.Invoke(null);

        Result<HexePlannerLoadPlannerRowsData<TRowIdentifier>> requestResult =
            await LoadRowsAsync(visualizationOptions, cancellationToken);

        OnLoadingChanged?.Invoke(null);

        AreRowsLoading = false;

        // A cancelled load leaves the previous _rows in place with AreRowsReady false.
        if (cancellationToken.IsCancellationRequested)
            return;

        // A failed load reports its message and also leaves _rows as it was.
        if (requestResult.HasNonSuccessCode)
        {
            OnError?.Invoke(requestResult.Message);
            return;
        }

        _rows =
            CreateRows(requestResult.Data)
                .ToArray();

        // Order records the tree position so GetRows can restore it after splitting rows from
        // headers.
        for (int index = 0; index < _rows.Length; index++)
        {
            _rows[index].Order = index;
        }

        AreRowsReady = true;

        OnRowsLoaded?.Invoke();
    }

    // ================= ACCESS =================

    public IEnumerable<HexePlannerRow<TRowIdentifier>> GetRows(
        bool onlyVisible,
        IFilters? filters = null,
        HexePlannerVisualizationOptions? visualizationOptions = null
    )
    {
        // Without filters rows come back in stored order, either all or only those not hidden.
        if (filters is null)
        {
            if (onlyVisible)
            {
                return [.. _rows.Where(row => !row.IsHidden)];
            }

            return _rows;
        }

        IEnumerable<HexePlannerRow<TRowIdentifier>> rowsNodes =
            _rows.AsEnumerable();

        // Rows without a RowId are dropped here; headers come back below only through their
        // children. The query is lazy and runs again at the final Concat, so FilterRow is called
        // once more per row there.
        rowsNodes =
            rowsNodes.Where(row =>
                row.RowId is not null &&
                FilterRow(row, filters, visualizationOptions)
            );

        // Ids are collected before the visibility filter, so a header stays when any child
        // matches, hidden or not.
        HashSet<TRowIdentifier> filteredRowIds =
            rowsNodes
                .Select(row => row.RowId!.Value)
                .ToHashSet();

        IEnumerable<HexePlannerHeaderRow<TRowIdentifier>> headerRows =
            _rows.OfType<HexePlannerHeaderRow<TRowIdentifier>>()
                 .Where(headerRow =>
                     headerRow.HasAnyChildRow(filteredRowIds)
                 );

        if (onlyVisible)
        {
            rowsNodes =
                rowsNodes.Where(row => !row.IsHidden);

            headerRows =
                headerRows.Where(headerRow => !headerRow.IsHidden);
        }

        // Sorting by Order puts each kept header back above its kept rows.
        return
            rowsNodes
                .Concat(headerRows)
                .OrderBy(row => row.Order);
    }

    public IEnumerable<TItem> GetItems(
        DateRange requestPeriod,
        string? filterText
    )
    {
        // Intersect keeps items that only partly overlap the range.
        IEnumerable<TItem> items =
            _items.Values
                  .Where(item =>
                      requestPeriod.Intersect(item.Period)
                  );

        if (!string.IsNullOrEmpty(filterText))
        {
            items =
                items.Where(item =>
                    FilterItem(item, filterText)
                );
        }

        return PatchItemWithPendingChanges(items, requestPeriod);
    }

    // ================= DATA HANDLING =================

    private void HandleDataRequestResult<TDataKey, TData>(
    DateRange requestedPeriod,
    PlannerDataLoadedType plannerDataLoadedType,
    Task<Result<TData[]>> requestTask,
    Dictionary<TDataKey, TData> cachedItems,
    TData[] dataToUpdate,
    Func<TData, TDataKey> getItemKey,
    CancellationToken requestCancellationToken,
    bool notifyError = false,
    bool completeLoading = false)
    where TDataKey : notnull
    {
        // Runs as the continuation of a load; a cancelled or superseded request drops its result
        // without touching the cache.
        if (requestCancellationToken.IsCancellationRequested)
            return;

        if (requestTask.IsCanceled)
            return;

        // A faulted load makes Result throw here, faulting this continuation; that exception is
        // not an OperationCanceledException, so it passes the catch in RequestItemsAsync.
        Result<TData[]> requestResult = requestTask.Result;

        // On a failure result the cache keeps its old entries for this range and no OnDataLoaded
        // is raised.
        if (requestResult.HasNonSuccessCode)
        {
            if (notifyError)
            {
                OnError?.Invoke(requestResult.Message);
            }

            if (completeLoading)
            {
                OnLoadingChanged?.Invoke(null);
            }

            return;
        }

        lock (_cacheLock)
        UpdateCachedData(
            cachedItems,
            dataToUpdate,
            requestResult.Data,
            getItemKey
        );

        // For items, the loading state ends before OnDataLoaded is raised.
        if (completeLoading)
        {
            OnLoadingChanged?.Invoke(null);
        }

        OnDataLoaded?.Invoke(requestedPeriod, plannerDataLoadedType);
    }

    /// <summary>
    /// Weather and group data are per day and chosen by Contains on the date; events and disabled
    /// periods span ranges and are chosen by Intersect.
    /// </summary>
    internal IEnumerable<HexePlannerCityWeather> GetWeathers(DateRange requestPeriod)
    {
        return _weathers.Values
            .Where(weather =>
                requestPeriod.Contains(
                    weather.Date
                )
            );
    }

    internal IEnumerable<HexePlannerEvent> GetEvents(DateRange requestPeriod)
    {
        return _events.Values
            .Where(@event =>
                requestPeriod.Intersect(
                    @event.Period
                )
            );
    }

    internal IEnumerable<HexePlannerGroupData> GetGroupsData(DateRange requestPeriod)
    {
        IEnumerable<HexePlannerGroupData> groupsData =
            _groupsData.Values
                .Where(counter =>
                    requestPeriod.Contains(
                        counter.Date
                    )
                );

        return PatchGroupDataWithPendingChanges(groupsData, requestPeriod);
    }

    internal IEnumerable<HexePlannerDisabledPeriod<TRowIdentifier>> GetDisabledAreas(DateRange requestPeriod)
    {
        return _disabledPeriods.Values
            .Where(disabledPeriod =>
                requestPeriod.Intersect(
                    disabledPeriod.Period.ToDateRange()
                )
            );
    }

    /// <summary>
    /// Example: the snapshot holds A and B, and the load returns B' and C: A is removed, B is
    /// replaced by B', C is added. Entries outside the snapshot are kept even if the source omitted
    /// them.
    /// </summary>
    private static void UpdateCachedData<TDataKey, TData>(
    Dictionary<TDataKey, TData> cachedItems,
    TData[] dataToUpdate,
    TData[] newData,
    Func<TData, TDataKey> getItemKey)
    where TDataKey : notnull
    {
        foreach (TData oldData in dataToUpdate)
        {
            cachedItems.Remove(
                getItemKey(oldData)
            );
        }

        foreach (TData item in newData)
        {
            cachedItems[
                    getItemKey(item)
                ] =
                item;
        }
    }

    /// <summary>
    /// Example: 1–10, 11–20 and 25–30 become 1–20 and 25–30; back-to-back days join, while a gap of
    /// one day or more, as with 1–10 and 12–20, keeps them apart.
    /// </summary>
    private void MergeRequestedPeriods()
    {
        List<DateRange> mergedPeriods = [];

        DateRange? currentPeriod = null;

        foreach (DateRange period in
            _requestedPeriods.OrderBy(period => period.Start!.Value))
        {
            // For the first period currentPeriod is null, the lifted comparison is false, and a
            // new run starts.
            if (currentPeriod?.End >=
                period.Start!.Value.AddDays(-1))
            {
                // Merge adjacent/overlapping periods
                if (period.End > currentPeriod.End)
                {
                    // Extends the kept DateRange in place; periods swallowed into it leave the
                    // list. A history entry holding the same object grows too.
                    currentPeriod.End = period.End;
                }
            }
            else
            {
                currentPeriod = period;
                mergedPeriods.Add(currentPeriod);
            }
        }

        _requestedPeriods.Clear();
        _requestedPeriods.AddRange(mergedPeriods);
    }

    /// <summary>
    /// Pairs a loaded range with the UTC time its load completed.
    /// </summary>
    private class RequestHistoryItem
    {
        public required DateRange Period { get; set; }
        public required DateTime RequestTimestamp { get; set; }
    }

    /// <summary>
    /// Edits items in place through the DateRange the selector returns, which must be the object
    /// the item holds for trimming to stick. i advances only when the item at i is kept, because
    /// removal shifts the rest left. With an item of 1–10: removing 4–6 keeps 1–3 and appends 7–10;
    /// removing 8–15 leaves 1–7. An item of 5–10 minus 1–6 leaves 7–10.
    /// </summary>
    private static void RemoveDateRangeFromPeriods<T>(
    DateRange periodToRemove,
    List<T> items,
    Func<T, DateRange> dateRangeSelector,
    Func<T, DateRange, T> createItemDelegate)
    {
        int i = 0;

        while (i < items.Count)
        {
            T item = items[i];
            DateRange itemPeriod = dateRangeSelector(item);

            if (!itemPeriod.Intersect(periodToRemove))
            {
                i++;
                continue;
            }

            // Fully covered
            if (itemPeriod.Start >= periodToRemove.Start &&
                itemPeriod.End <= periodToRemove.End)
            {
                items.Remove(item);
                continue;
            }

            // Split item
            if (itemPeriod.Start < periodToRemove.Start &&
                itemPeriod.End > periodToRemove.End)
            {
                DateRange newPeriod = new()
                {
                    Start = periodToRemove.End!.Value.AddDays(1),
                    End = itemPeriod.End
                };

                if (newPeriod.IsValid())
                {
                    // The tail goes to the end of the list; the loop reaches it later, finds no
                    // overlap and keeps it.
                    items.Add(
                        createItemDelegate(item, newPeriod)
                    );
                }

                itemPeriod.End =
                    periodToRemove.Start!.Value.AddDays(-1);
            }
            // Trim end
            else if (itemPeriod.End >= periodToRemove.Start &&
                itemPeriod.End <= periodToRemove.End)
            {
                itemPeriod.End =
                    periodToRemove.Start!.Value.AddDays(-1);
            }
            // Trim start
            else if (itemPeriod.Start <= periodToRemove.End)
            {
                itemPeriod.Start =
                    periodToRemove.End!.Value.AddDays(1);
            }

            // Remove invalid remaining period
            if (!itemPeriod.IsValid())
            {
                // Drops the item when IsValid rejects what remains after trimming.
                items.Remove(item);
                continue;
            }

            i++;
        }
    }

    private async Task ClearExpiredCachedItemsAsync()
    {
        // Each tick expires entries older than ITEM_CACHE_DEADLINE_SECONDS that don't touch the
        // last requested range.
        while (await _clearCacheTimer.WaitForNextTickAsync())
        {
            DateTime cacheDeadline =
                DateTime.UtcNow.AddSeconds(
                    -ITEM_CACHE_DEADLINE_SECONDS
                );

            // ToArray copies the matches because InvalidatePeriod below removes from
            // _requestHistory during the loop.
            lock (_cacheLock)
            foreach (RequestHistoryItem requestHistoryItem in
                _requestHistory
                    .Where(requestHistoryItem =>
                        requestHistoryItem.RequestTimestamp <= cacheDeadline &&
                        !requestHistoryItem.Period.Intersect(_lastRequestPeriod)
                    )
                    .ToArray()
            )
            {
                // Entries touching the base window only leave the history, so expiry keeps their
                // data cached; others are invalidated without notification, which trims them from
                // both lists and prunes items.
                if (requestHistoryItem.Period.Intersect(_baseRequestPeriod))
                {
                    _requestHistory.Remove(requestHistoryItem);
                }
                else
                {
                    InvalidatePeriod(requestHistoryItem.Period, true);
                }
            }
        }
    }

    /// <summary>
    /// Flattens groups depth-first: each header is followed by its group's own rows, then its
    /// subgroups. Example: group G holding r1 and r2 and subgroup S holding r3 yields G(0), r1(1),
    /// r2(1), S(1), r3(2), the number being Level. Level is set on the incoming row objects.
    /// </summary>
    private static HexePlannerRow<TRowIdentifier>[] CreateRows(
        HexePlannerLoadPlannerRowsData<TRowIdentifier> plannerLoadPlannerRowsData,
        int? requestedGroupId = null,
        int level = 0)
    {
        ImmutableArray<HexePlannerRow<TRowIdentifier>>.Builder rows = ImmutableArray.CreateBuilder<HexePlannerRow<TRowIdentifier>>();

        if (requestedGroupId.HasValue)
        {
            // Only nested calls take this path; the top call has no group and handles ungrouped
            // rows at the end.
            foreach (HexePlannerRow<TRowIdentifier> row in plannerLoadPlannerRowsData.Rows.Where(row => row.GroupId == requestedGroupId))
            {
                row.Level = level;
                rows.Add(row);
            }
        }

        foreach (HexePlannerItemGroupViewModel group in plannerLoadPlannerRowsData.Groups.Where(group => group.ParentGroupId == requestedGroupId))
        {
            // The header receives the full flattened descendant list, subheaders included.
            HexePlannerRow<TRowIdentifier>[] childRows = CreateRows(plannerLoadPlannerRowsData, group.GroupId, level + 1);
            rows.Add(new HexePlannerHeaderRow<TRowIdentifier>(group, childRows) { Level = level });
            rows.AddRange(childRows);
        }

        if (requestedGroupId is null)
        {
            HexePlannerRow<TRowIdentifier>[] rowsWithNoGroup = plannerLoadPlannerRowsData.Rows.Where(row => row.GroupId is null).ToArray();

            if (rowsWithNoGroup.Length != 0)
            {
                // A header with GroupId -1 is added above ungrouped rows only when real groups
                // exist; without any groups they are listed plain at the top level.
                if (plannerLoadPlannerRowsData.Groups.Length != 0)
                    rows.Add(new HexePlannerHeaderRow<TRowIdentifier>(
                        new HexePlannerItemGroupViewModel
                        {
                            Description = "Senza gruppo",
                            GroupId = -1
                        },
                        rowsWithNoGroup
                    ) { Level = level });

                foreach (HexePlannerRow<TRowIdentifier> rowWithNoGroup in rowsWithNoGroup)
                {
                    rowWithNoGroup.Level = level;
                    rows.Add(rowWithNoGroup);
                }
            }
        }

        return rows.ToArray();
    }
}
