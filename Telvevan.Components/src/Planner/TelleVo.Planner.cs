/*
 * Drives the interactive SVG planner grid. Rows come from ItemsProvider, are filtered by the row
 * filters and the row search text, and are cut into the page held in _visibleRows, with group
 * headers pinned at its top. When the provider reports loaded data, OnDataLoaded rebuilds the
 * per-date and per-row render caches that hit testing and drawing read. Pointer positions map to a
 * header band, a planner row or a footer row and to the item under them, and drag selection turns
 * a date span into a highlighted area. Most steps read the shared _plannerActiveConfiguration and
 * end with StateHasChanged to re-render.
 */
using g = System.Collections.Generic;
namespace Telvevan.Components.Planner
{
    public partial class HexePlannerComponentBase<TItem, TItemIdentifier, TRowIdentifier, TRowFilters, TRowFiltersSidenavContentComponent> : global::Telvevan.Components.InteractableSvg.HexeInteractableSvgComponentBase, global::System.IDisposable
        where TItem : global::Telvevan.Components.Planner.HexePlannerItemBase<TItemIdentifier, TRowIdentifier>
        where TRowIdentifier : struct
        where TRowFilters :  class, global::Telvevan.MVVM.Filters.ICloneableFilters<TRowFilters>, global::Telvevan.MVVM.Filters.IDisplayableFilters
        where TRowFiltersSidenavContentComponent :  global::Telvevan.Components.Filters.RenbetiaFiltersSidenavContentComponentBase<TRowFilters>
    {
        private void SetSelectionArea(global::System.DateOnly date1, global::System.DateOnly date2, int rowIndex)
        {
            // The two dates may come in either order, for example when a drag moves left, so Start
            // always gets the earlier date and End the later one.
            global::Telvevan.Common.Models.DateRange selectedPeriod = new()
            {
                Start = date1 < date2 ? date1 : date2,
                End = date1 < date2 ? date2 : date1
            };

            var configuration = _plannerActiveConfiguration.Get();

            // With offset selection on, the arrow length of the active configuration is passed so
            // the selection lines up with item shapes; otherwise nothing is added.
            var itemCoordinates = GetItemHorizontalCoordinates(selectedPeriod, Configuration.Selection.OffsetSelection ? configuration.ArrowLength : 0);

            var itemOffset = Configuration.Selection.OffsetSelection ? GetItemHorizontalOffset() : 0;

            // Data rows start below the header band, one cell height each; for example, with 3
            // header rows and a cell height of 30, row index 5 gives _headerRowsHeight + 60.
            // Header row 2 is fixed at 80, which matches the 40-unit header rows used by hit
            // testing, and the other header rows stay at 0.
            var yFrom = 0;
            var headerRowsCount = GetHeaderRowsCount();
            if (rowIndex >= headerRowsCount)
            {
                yFrom = _headerRowsHeight + (rowIndex - headerRowsCount) * configuration.CellHeight;
            }
            else if (rowIndex == 2)
            {
                yFrom = 80;
            }

            var selectionArea = GetRenderItemAreas(itemCoordinates, itemOffset, 0, yFrom, configuration.CellHeight).Area;

            // An unchanged area skips the text callback and the re-render, which matters because
            // this runs on each pointer move of a drag.
            if (_selectionArea?.Area == selectionArea)
            {
                return;
            }

            // Only the text gets a period with End moved one day later, for example 3 to 5 becomes
            // 3 to 6; the area was already computed from the unextended period. The with
            // expression builds a new range, so the change stays on the new range.
            if (Configuration.Selection.OffsetSelection && configuration.ItemOffset > 0)
            {
                var selectedPeriodWithOffset = selectedPeriod with { };
                selectedPeriodWithOffset.End = selectedPeriodWithOffset.End?.AddDays(1);
                selectedPeriod = selectedPeriodWithOffset;
            }

            // The holder is created on first use and dropped again by ClearSelection.
            _selectionArea ??= new();

            _selectionArea.Area = selectionArea;

            _selectionArea.Text = Configuration.Selection.GetSelectionAreaText?.Invoke(selectedPeriod);

            StateHasChanged();
        }

        private void ClearSelection()
        {
            // All three parts of the drag state are reset together, so a later drag never reuses a
            // stale start date or row.
            _selectionArea = null;
            _selectionStartDate = null;
            _selectionRowIndex = null;
            StateHasChanged();
        }

        /// <summary>
        /// Gets the information about an item by the coordinates.
        /// </summary>
        /// <param name="x">Horizontal coordinate of the item.</param>
        /// <param name="y">Vertical coordinate of the item.</param>
        /// <param name="item">Information of the render item, null if not found.</param>
        /// <param name="date">Date related to the render item, null if not found.</param>
        /// <param name="rowIndex">Row index of the render item, null if not found.</param>
        /// <param name="hoveringArea">Shows where the coordinate are related to.</param>
        private void GetRenderItemByCoordinates(float x, float y, out RenderItemBase? item, out DateOnly? date, out int? rowIndex, out HoveringAreaType? hoveringArea)
        {
            item = null;
            // The date is computed before any area check, so it is filled in for header and
            // left-column hits too. Math.Floor keeps x values left of the grid on earlier dates;
            // for example, with a left column of 200 and a cell width of 50, x = 275 gives Start +
            // 1. It is null when the current period has no start.
            date = _currentPeriod.Start?.AddDays((int)Math.Floor((x - _leftColumnWidth) / _plannerActiveConfiguration.Get().CellWidth));

            var cellHeight = _plannerActiveConfiguration.Get().CellHeight;

            // Body rows are counted in the same index space as header rows; for example, with a
            // header height of 120, a cell height of 40 and 3 header rows, y = 210 gives 2 + 3 =
            // 5. The truncating cast is only right below the header band, which is why the header
            // case computes it again.
            rowIndex = (int)((y - _headerRowsHeight) / cellHeight) + GetHeaderRowsCount();

            // Left-column hits return with date and rowIndex set but no item.
            if (x < _leftColumnWidth)
            {
                hoveringArea = HoveringAreaType.LeftColumn;
                return;
            }

            if (y < _headerRowsHeight)
            {
                // The header band is split into 40-unit rows; index 0 is the month header, 1 the
                // day header, and any larger index the counter header.
                rowIndex = (int)(y / 40);
                hoveringArea = rowIndex switch
                {
                    0 => HoveringAreaType.PlannerMonthHeader,
                    1 => HoveringAreaType.PlannerDayHeader,
                    _ => HoveringAreaType.PlannerTotalCounterHeader
                };
                return;
            }

            hoveringArea = HoveringAreaType.PlannerRow;

            var point = new System.Drawing.Point((int)x, (int)y);

            // rowIndex is turned back into a page position; past the end of _visibleRows the
            // result is null and the footer branch handles it.
            var row = _visibleRows.ElementAtOrDefault(rowIndex.Value - GetHeaderRowsCount());

            if (row?.RowId is { } rowId)
            {
                // Items are tested before disabled periods, so an item drawn over a disabled
                // period wins; disabled periods are tested across the whole dictionary, not per
                // row.
                if (_renderItemsByRow.TryGetValue(rowId, out var rowRenderItems))
                {
                    foreach (var renderItem in rowRenderItems)
                    {
                        if (renderItem.IsPointInPolygon(point))
                        {
                            item = renderItem;
                            return;
                        }
                    }
                }

                foreach (var renderDisabledPeriod in _renderDisabledPeriod.Values)
                {
                    if (renderDisabledPeriod.IsPointInPolygon(point))
                    {
                        item = renderDisabledPeriod;
                        return;
                    }
                }

                // A matched row with no hit still reports PlannerRow with a null item.
                return;
            }

            // Footer rows follow all _numberOfRows page slots, however many of them are filled.
            // For example, with 3 header rows and 10 page rows, rowIndex 14 is footer row 1. A row
            // without a RowId inside the page gives a negative index and stays a PlannerRow.
            var footerRowIndex = rowIndex.Value - GetHeaderRowsCount() - _numberOfRows;
            if (footerRowIndex < 0)
            {
                return;
            }

            hoveringArea = HoveringAreaType.PlannerFooterRow;

            if (!_renderItemsByFooterRow.TryGetValue(footerRowIndex, out var footerRowRenderItems))
            {
                return;
            }

            foreach (var renderItem in footerRowRenderItems)
            {
                if (renderItem.IsPointInPolygon(point))
                {
                    item = renderItem;
                    return;
                }
            }
        }

        /// <summary>
        /// Two header rows always exist; the counter row is added unless ShowGroupsData is
        /// explicitly false, so null also counts as shown.
        /// </summary>
        private int GetHeaderRowsCount() => 2 + (_plannerActiveConfiguration.Get().ShowGroupsData != false ? 1 : 0);

        private int GetStickyFooterRowsCount()
        {
            // Sticky footer rows only exist while drag or split is enabled; the stored count is
            // ignored otherwise.
            if (!Configuration.Drag.IsEnabled && !Configuration.Split.IsEnabled)
            {
                return 0;
            }

            var count = _stickyFooterRowsCount.Get();

            return count;
        }

        private void AddStickyFooterRow()
        {
            // Adding and removing share one sequence: store the count, resize, reassign every
            // current render item to footer rows, then notify the vertical view.
            _stickyFooterRowsCount.Set(_stickyFooterRowsCount.Get() + 1);
            UpdateRenderSize();
            ComputeFooterRowAssignment(_renderItems.Values.Select(renderItem => renderItem.Item));
            NotifyVerticalViewChange();
        }

        private void RemoveStickyFooterRow()
        {
            // The count never drops below 1 here.
            _stickyFooterRowsCount.Set(Math.Max(_stickyFooterRowsCount.Get() - 1, 1));
            UpdateRenderSize();
            ComputeFooterRowAssignment(_renderItems.Values.Select(renderItem => renderItem.Item));
            NotifyVerticalViewChange();
        }

        private async Task OpenConfigurationSidenavAsync()
        {
            // Without row filters the panel is not opened at all.
            if (RowFilters is null)
            {
                return;
            }

            var sidenavOptions = new Services.Sidenav.RenbetiaSidenavOptions
            {
                Title = _stringLocalizer["Configurazione planner"],
                PositiveButtonText = _stringLocalizer["Apply"],
                Width = "30%"
            };

            // The panel receives RowFilters.Clone() rather than the live filters, plus the static
            // Configuration and the current working configuration.
            var parameters = new g.Dictionary<string, object?>
            {
                { nameof(HexePlannerConfigurationSidenavContentComponent<,,>.Filters), RowFilters.Clone() },
                { nameof(HexePlannerConfigurationSidenavContentComponent<,,>.Configuration), Configuration },
                { nameof(HexePlannerConfigurationSidenavContentComponent<,,>.WorkingConfiguration), _plannerActiveConfiguration.Get() },
            };

            var sidenavResult = await _sidenavService.ShowAsync<HexePlannerConfigurationSidenavContentComponent<TRowFiltersSidenavContentComponent, TRowFilters, TRowIdentifier>, HexePlannerConfigurationSidenavResult<TRowFilters, TRowIdentifier>>(sidenavOptions, parameters);

            // Any result other than Positive leaves filters, configuration and caches untouched.
            if (sidenavResult.Kind != Services.Sidenav.HexeSidenavResultKind.Positive)
            {
                return;
            }

            RowFilters = sidenavResult.Data.Filters;
            // RowFiltersChanged is raised after the assignment so a parent binding to RowFilters
            // sees the applied value.
            await RowFiltersChanged.InvokeAsync(RowFilters);

            UpdateRowFiltersDisplayableInformationAndSearchText();

            _plannerActiveConfiguration.Set(sidenavResult.Data.WorkingConfiguration);
            // A cell height below 40 switches the planner to single-line mode.
            _isSingleLineMode.Set(sidenavResult.Data.WorkingConfiguration.CellHeight < 40);

            OnPlannerConfigurationChanged();

            UpdateRenderSize();

            // The render caches are emptied so nothing drawn with the old layout stays; rows are
            // only invalidated when the grouping changed.
            _renderItems.Clear();
            _renderItemsByRow.Clear();
            _renderItemsByFooterRow.Clear();
            _footerRowByItemId.Clear();

            if (sidenavResult.Data.IsGroupingChanged)
            {
                ItemsProvider.InvalidateRows();
            }

            await NotifyHorizontalViewChangeAsync();
        }

        private void UpdateRowFiltersDisplayableInformationAndSearchText()
        {
            // When either value is null, both the displayable information and the search text are
            // cleared. When both are set but search mode is not Rows or the filters have no fuzzy
            // search, the current search text is kept.
            if (RowFilters is not null && Configuration is not null)
            {
                _displayableFiltersInformation = _displayableFiltersInformationBuilder.GetDisplayableInformation(RowFilters);

                if (Configuration.SearchTextMode == HexePlannerSearchTextMode.Rows
                    && RowFilters is global::Telvevan.MVVM.Filters.IFuzzySearchFilter fuzzySearchFilter)
                {
                    _currentSearchText.Set(fuzzySearchFilter.SearchText);
                }
            }
            else
            {
                _displayableFiltersInformation = null;
                _currentSearchText.Set(null);
            }
        }

        private async ValueTask EnsureRowLoadedAsync(CancellationToken cancellationToken)
        {
            // The check is repeated after the semaphore is acquired, so concurrent callers issue
            // only one RequestRowsAsync and the others return once rows are ready.
            if (ItemsProvider.AreRowsReady)
            {
                return;
            }

            try
            {
                await _loadRowsSemaphore.WaitAsync(cancellationToken);
            }
            catch (OperationCanceledException)
            {
                // Cancellation while waiting returns before the second try, so Release runs only
                // after a successful wait.
                return;
            }

            try
            {
                if (ItemsProvider.AreRowsReady)
                {
                    return;
                }

                var workingConfiguration = _plannerActiveConfiguration.Get();

                await ItemsProvider.RequestRowsAsync(new HexePlannerVisualizationOptions
                {
                    Visualization = workingConfiguration.ActiveVisualization,
                    Grouping = workingConfiguration.ActiveGrouping,
                    SelectedDisplayOptionIds = workingConfiguration.ActiveDisplayOptionIds,
                }, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                // A cancelled request is swallowed; the finally block still releases the
                // semaphore.
                return;
            }
            finally
            {
                _loadRowsSemaphore.Release();
            }
        }

        private void UpdateVisibleRows()
        {
            var filteredPlannerRows = GetFilteredRows();

            _filteredRowsCount = filteredPlannerRows.Count();
            // A scroll position whose page would run past the filtered row count is reset before
            // the page is taken.
            if (_rowToSkip.Get() + _numberOfRows > _filteredRowsCount)
            {
                ResetScrollPosition();
            }

            _visibleRows = [.. filteredPlannerRows.Skip((int)_rowToSkip).Take(_numberOfRows)];
            if (_visibleRows.Length == 0 || !Configuration.Layout.HasStickyHeaders)
            {
                return;
            }

            // Sticky headers take the top slots of the page, and the data rows after them are
            // shifted by the same count. For example, with 20 rows skipped, a page of 10 and 2
            // sticky headers, the page is the 2 headers followed by rows 22 to 29.
            var stickyHeaders = GetStickyHeaders(_visibleRows);

            _visibleRows = [.. stickyHeaders, .. filteredPlannerRows.Skip((int)_rowToSkip + stickyHeaders.Count).Take(_numberOfRows - stickyHeaders.Count)];

            UpdateRowYCoordinatesCache();
        }

        private IEnumerable<HexePlannerRow<TRowIdentifier>> GetFilteredRows()
        {
            var workingConfiguration = _plannerActiveConfiguration.Get();

            var filteredPlannerRows = ItemsProvider.GetRows(true, RowFilters, new()
            {
                Visualization = workingConfiguration.ActiveVisualization,
                Grouping = workingConfiguration.ActiveGrouping,
                SelectedDisplayOptionIds = workingConfiguration.ActiveDisplayOptionIds,
            }).AsEnumerable();

            // In Rows search mode, a row stays only if some item in the current period matching
            // the search text belongs to it, or, for a header row, if any of its child rows has
            // such an item.
            if (Configuration.SearchTextMode == HexePlannerSearchTextMode.Rows
                && !string.IsNullOrEmpty(_currentSearchText.Get()))
            {
                var filteredItemsRowIdentifier = ItemsProvider.GetItems(_currentPeriod, _currentSearchText.Get()!)
                    .Where(item => item.RowIdentifier.HasValue)
                    .Select(item => item.RowIdentifier!.Value)
                    .ToHashSet();

                filteredPlannerRows = filteredPlannerRows.Where(filteredPlannerRows =>
                    filteredPlannerRows.RowId is { } rowId && filteredItemsRowIdentifier.Contains(rowId)
                    || (filteredPlannerRows as HexePlannerHeaderRow<TRowIdentifier>)?.HasAnyChildRow(filteredItemsRowIdentifier) is true);
            }

            return filteredPlannerRows;
        }

        private List<HexePlannerRow<TRowIdentifier>> GetStickyHeaders(HexePlannerRow<TRowIdentifier>[] visibleRows)
        {
            var firstRow = visibleRows.FirstOrDefault();
            if (firstRow is null)
            {
                return [];
            }

            // The walk up the group tree starts at the first row's group; when the first row is
            // itself a header, it starts at that header's parent so the header is not pinned over
            // itself.
            var groupId = firstRow is HexePlannerHeaderRow<TRowIdentifier> firstRowHeader ? firstRowHeader.GroupDefinition!.ParentGroupId : firstRow.GroupId;

            var coveredHeaders = new List<HexePlannerRow<TRowIdentifier>>();

            while (groupId.HasValue)
            {
                // The lookup uses the provider's rows without filters, so a parent header is found
                // even when filtering hides it.
                var parentHeader = ItemsProvider.GetRows(false)
                    .OfType<HexePlannerHeaderRow<TRowIdentifier>>()
                    .FirstOrDefault(row => row.GroupDefinition is not null && row.GroupDefinition.GroupId == groupId);

                if (parentHeader is null)
                {
                    break;
                }

                coveredHeaders.Add(parentHeader);

                groupId = parentHeader.GroupDefinition?.ParentGroupId;
            }

            // The chain was collected from the inner group outward; reversing puts the outermost
            // header first.
            coveredHeaders.Reverse();

            // coveredHeaders.Count is read again on each pass, so a visible header appended here
            // also extends the range of top rows being checked. A header is appended only if no
            // collected header has its level.
            for (var i = 0; i < coveredHeaders.Count; i++)
            {
                var coveredRow = visibleRows[i];
                if (coveredRow is HexePlannerHeaderRow<TRowIdentifier>
                    && !coveredHeaders.Any(stickyHeader => stickyHeader.Level == coveredRow.Level))
                {
                    coveredHeaders.Add(coveredRow);
                }
            }

            var stickyHeaders = visibleRows.Take(coveredHeaders.Count).OfType<HexePlannerHeaderRow<TRowIdentifier>>().ToArray();
            if (stickyHeaders.Length == 0)
            {
                return coveredHeaders;
            }

            // Among the headers in the top covered slots, those at the shallowest level and the
            // ones after them are kept, one per level (the last seen), ordered by level.
            var minCoveredRowHeaderLevel = stickyHeaders.Select(coveredRow => coveredRow.Level).DefaultIfEmpty().Min();

            var headersToOverride = stickyHeaders
                .SkipWhile(coveredHeader => coveredHeader.Level > minCoveredRowHeaderLevel)
                .GroupBy(coveredHeader => coveredHeader.Level)
                .Select(coveredHeaderGroup => coveredHeaderGroup.Last())
                .OrderBy(coveredHeader => coveredHeader.Level)
                .ToArray();

            // The overriding headers replace entries from the end. For example, [A, B, C] with
            // overrides [X, Y]: C is removed and X added, giving [A, B, X]; then B is removed and
            // Y added, giving [A, X, Y].
            var j = 0;
            foreach (var headerToOverride in headersToOverride)
            {
                coveredHeaders.RemoveAt(coveredHeaders.Count - 1 - j);
                coveredHeaders.Add(headerToOverride);

                j++;
            }

            return coveredHeaders;
        }

        private async Task RequestRenderItemsAsync()
        {
            // Nothing is requested before initialization or without a provider.
            if (ItemsProvider is null || !IsInitialized)
            {
                return;
            }

            _hasErrorOnDataLoading = false;

            // Item and overlay caches are emptied before the request so old items are not drawn
            // while the new ones load; the footer assignment maps are not cleared here.
            _renderGroupsData.Clear();
            _renderEvents.Clear();
            _renderWeathers.Clear();
            _renderItems.Clear();
            _renderItemsByRow.Clear();
            _renderDisabledPeriod.Clear();

            var cancellationToken = _componentCancellationTokenSource.Token;

            try
            {
                // 250 is passed while _panData is set and 0 otherwise. Cancellation through the
                // component token ends the request silently.
                await ItemsProvider.RequestItemsAsync(_currentPeriod, _panData is null ? 0 : 250, cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void OnDataLoaded(global::Telvevan.Common.Models.DateRange period, PlannerDataLoadedType dataLoadedType)
        {
            // The flags may be combined; each set flag rebuilds its own cache for the period, and
            // a single re-render follows them all.
            if (dataLoadedType.HasFlag(PlannerDataLoadedType.Events))
            {
                BuildEvents(period);
            }

            if (dataLoadedType.HasFlag(PlannerDataLoadedType.CityWeathers))
            {
                BuildWeathers(period);
            }

            if (dataLoadedType.HasFlag(PlannerDataLoadedType.Items))
            {
                RequestBuildItems(period);
            }

            if (dataLoadedType.HasFlag(PlannerDataLoadedType.DisabledPeriods))
            {
                BuildDisabledPeriods(period);
            }

            if (dataLoadedType.HasFlag(PlannerDataLoadedType.Counters))
            {
                BuildGroupsData(period);
            }

            StateHasChanged();
        }

        private void OnLoadingPeriodChanged(global::Telvevan.Common.Models.DateRange loadingPeriod)
        {
            // The loading period is only stored and rendered.
            _loadingPeriod = loadingPeriod;
            StateHasChanged();
        }

        private void OnDataLoadingError(string errorMessage)
        {
            // The flag is cleared again by the next RequestRenderItemsAsync.
            _hasErrorOnDataLoading = true;
            StateHasChanged();
        }

        private async void OnRowsLoadedAsync()
        {
            // Rows loaded before the component is initialized do not trigger a resize here.
            if (IsInitialized)
            {
                UpdateRenderSize();
            }
        }

        private async void OnInvalidatedAsync(bool skipRowInvalidate)
        {
            await NotifyHorizontalViewChangeAsync();
        }

        private void RequestBuildItems(global::Telvevan.Common.Models.DateRange period)
        {
            // BuildItems fills the items, and UpdateRenderItemsByRow then regroups them per row
            // for hit testing.
            BuildItems(period);
            UpdateRenderItemsByRow();
        }

        /// <summary>
        /// The base implementation builds nothing, so only an override contributes items.
        /// </summary>
        protected virtual void BuildItems(global::Telvevan.Common.Models.DateRange period)
        {
        }

        private void RemoveRenderItems(TItemIdentifier[] itemIds)
        {
            var refreshFooterAssignments = false;
            foreach (var itemId in itemIds)
            {
                // Ids with no render item are skipped.
                if (!_renderItems.TryGetValue(itemId, out var item))
                {
                    continue;
                }

                _renderItems.Remove(itemId);

                if (item.Item.RowIdentifier is { } rowId)
                {
                    if (_renderItemsByRow.TryGetValue(rowId, out var rowItems))
                    {
                        // The row's array is replaced by a new one without the item.
                        _renderItemsByRow[rowId] = [.. rowItems.Where(item => !Equals(item.Id, itemId))];
                    }
                }
                else
                {
                    // Items with no row belong to footer rows; after the loop, footer assignment
                    // is computed once for all remaining items and rows are regrouped.
                    _footerRowByItemId.Remove(itemId);
                    refreshFooterAssignments = true;
                }
            }

            if (refreshFooterAssignments)
            {
                ComputeFooterRowAssignment(_renderItems.Values.Select(renderItem => renderItem.Item));
                UpdateRenderItemsByRow();
            }

            // A re-render is requested even when no id matched.
            StateHasChanged();
        }

        private void BuildWeathers(global::Telvevan.Common.Models.DateRange period)
        {
            var cityWeathers = ItemsProvider.GetWeathers(period);

            // Each date with weather data gets its entry replaced by a list sorted by city name;
            // dates without data in this load keep their earlier entry.
            foreach (var weatherGroup in cityWeathers.GroupBy(cityWeather => cityWeather.Date))
            {
                _renderWeathers[weatherGroup.Key] = [.. weatherGroup.OrderBy(cityDayWeather => cityDayWeather.CityName)];
            }
        }

        private void BuildEvents(global::Telvevan.Common.Models.DateRange period)
        {
            var events = ItemsProvider.GetEvents(period);
            foreach (var @event in events)
            {
                // Each event is added under every date that EnumerateDates yields for its period;
                // both Start and End are read as non-null.
                foreach (var date in global::Telvevan.Common.Helpers.DateTimeHelper.EnumerateDates(@event.Period.Start!.Value, @event.Period.End!.Value, true, true))
                {
                    if (!_renderEvents.TryGetValue(date, out var dateEvents))
                    {
                        dateEvents = [];
                        _renderEvents[date] = dateEvents;
                    }

                    // Keying by EventId means loading the same event again overwrites its entry
                    // instead of duplicating it.
                    dateEvents[@event.EventId] = @event;
                }
            }
        }
    }
}
