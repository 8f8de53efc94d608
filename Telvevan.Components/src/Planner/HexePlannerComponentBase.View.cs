/*
 * Sizes the planner's SVG grid to the page and moves its visible window of dates and rows. It also
 * handles group collapsing, the context menu, month tabs and highlighting. UpdateRenderSize turns
 * the host size and the active configuration into column and row counts, and most other methods
 * depend on those counts. Date navigation sets _startDate and then runs
 * NotifyHorizontalViewChangeAsync, which loads rows and recomputes _currentPeriod. Scrolling,
 * collapsing and mode changes go through NotifyVerticalViewChange, which clears the render caches
 * and rebuilds them for _currentPeriod. Scrolling is virtual: the scrollTop position maps in
 * proportion to _rowToSkip, and _rowToSkip maps back to scrollTop.
 */
#pragma warning disable IDE0017
using Telvevan.Common.Extensions;
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Components.Planner;
using Telvevan.Components.Filters;
using Telvevan.Components.InteractableSvg;
using Telvevan.Components.Interops;
using Telvevan.Components.Popovers;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Services.Window;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using R3;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Planner;

public partial class HexePlannerComponentBase<TItem, TItemIdentifier, TRowIdentifier, TRowFilters, TRowFiltersSidenavContentComponent> : HexeInteractableSvgComponentBase, IDisposable where TItem : HexePlannerItemBase<TItemIdentifier, TRowIdentifier> where TRowIdentifier : struct where TRowFilters : class, ICloneableFilters<TRowFilters>, IDisplayableFilters where TRowFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TRowFilters>
{
    private void UpdateRenderSize()
    {
        // Usable width is the offsetWidth of #main-content less fixed amounts of 32 and 12 pixels.
        // Calling .Value on the nullable result throws if the property can't be read.
        int width = (int)(HexeJsInterops.Dom.GetPropertyDoubleValueBySelector("#main-content", "offsetWidth")!.Value - 32 - 12);

        HexePlannerWorkingConfiguration plannerConfiguration = _plannerActiveConfiguration.Get();

        // The left panel must hold at least the combined widths of the column definitions that the
        // active configuration marks as visible.
        int minPlannerContentWidth = Configuration.DisplayConfiguration.ColumnDefinitions
            .Where(columnDefinition => plannerConfiguration.VisibleColumnIds.Contains(columnDefinition.Id))
            .Sum(columnDefinition => columnDefinition.Width);

        // This is the largest selector value among header rows. FirstOrDefault yields 0 when there
        // are no header rows, which skips the text measurement below.
        int maxPlannerRowContentLength = ItemsProvider.GetRows(false, null, null).OfType<HexePlannerHeaderRow<TRowIdentifier>>()
            .Select(GroupDefinitionTextLengthSelector)
            .OrderByDescending(plannerRowContentLength => plannerRowContentLength)
            .FirstOrDefault();

        _leftColumnWidth = Math.Max(LEFT_PANEL_MINIMUM_WIDTH, minPlannerContentWidth);

        // The selector only picks candidate rows. Their real pixel width is measured in the SVG at
        // 12px in the theme font, plus one margin per nesting level, two more margins and 28
        // pixels, and the widest result wins.
        if (maxPlannerRowContentLength > 0 && IsInitialized)
        {
            var longestPlannerRow = ItemsProvider.GetRows(false, null, null)
                .OfType<HexePlannerHeaderRow<TRowIdentifier>>()
                .Where(plannerRow => GroupDefinitionTextLengthSelector(plannerRow) == maxPlannerRowContentLength)
                .Select(plannerRow => new
                {
                    Length = HexeJsInterops.Dom.GetSvgTextLength(SvgId, plannerRow.GroupDefinition.Description, "12px", RenbetiaTheme.CURRENT.Font.FontFamily)
                        + HEADER_GROUP_ROW_MARGIN
                        + plannerRow.Level * HEADER_GROUP_ROW_MARGIN
                        + HEADER_GROUP_ROW_MARGIN
                        + 28,
                    PlannerRow = plannerRow
                })
                .OrderByDescending(plannerRow => plannerRow.Length)
                .First();

            _leftColumnWidth = Math.Max(_leftColumnWidth, (int)Math.Ceiling(longestPlannerRow.Length));
        }

        // The left panel is capped at a share of the width. The day columns then take whole cells
        // from what remains, and the left panel absorbs the remainder so the total equals the
        // width. For example, width 1000, left 250 and cell 40 give 750/40 = 18 columns, and the
        // left panel becomes 1000 - 720 = 280.
        _leftColumnWidth = Math.Min(_leftColumnWidth, (int)(width * LEFT_PANEL_MAX_WIDTH_PERCENTAGE));
        _numberOfDayColumns = (width - _leftColumnWidth) / plannerConfiguration.CellWidth;
        _leftColumnWidth = width - _numberOfDayColumns * plannerConfiguration.CellWidth;

        // This is the room the left panel has beyond its column definitions. It is never negative,
        // even when the percentage cap made the panel narrower than those columns.
        _lockedColumnExtraWidth = Math.Max(0, _leftColumnWidth - minPlannerContentWidth);

        _availableHeight = HexeJsInterops.Dom.GetElementAvailableFullHeight(_plannerId);

        // The header block is 80 pixels, plus one cell height when group data is shown.
        _headerRowsHeight = 80;

        if (plannerConfiguration.ShowGroupsData)
        {
            _headerRowsHeight += plannerConfiguration.CellHeight;
        }

        int stickyFooterHeight = GetStickyFooterRowsCount() * plannerConfiguration.CellHeight;

        // Only whole rows are shown, and _availableHeight is then snapped down to fit them. For
        // example, with 580 pixels left after the navbar, headers and sticky footer and a 30-pixel
        // cell, 19 rows fit and the 10-pixel remainder is dropped.
        _numberOfRows = (_availableHeight - MONTH_NAVBAR_HEIGHT - _headerRowsHeight - stickyFooterHeight) / plannerConfiguration.CellHeight;
        _availableHeight = _headerRowsHeight + MONTH_NAVBAR_HEIGHT + _numberOfRows * plannerConfiguration.CellHeight + stickyFooterHeight;
        _totalHeight = GetViewportHeight();
        _totalWidth = GetViewportWidth();

        // Integer halves round down for odd cell sizes.
        _halfCellHeight = plannerConfiguration.CellHeight / 2;
        _halfCellWidth = plannerConfiguration.CellWidth / 2;
    }

    private void HideContextMenu()
    {
        // Clearing the remembered item is what closes the menu. Highlights are also cleared, and a
        // render is requested.
        _contextMenuItem = null;

        ClearHighlight();

        StateHasChanged();
    }

    private async Task OnContextMenuItemClickAsync(HexePlannerContextMenuItemDefinition<TItem> contextMenuItem)
    {
        // Clicks that arrive after the menu was closed are ignored. The handler receives the item
        // the menu was opened for, not the menu entry.
        if (_contextMenuItem == null)
        {
            return;
        }

        if (contextMenuItem.OnClick != null)
        {
            await contextMenuItem.OnClick(_contextMenuItem);
        }

        // The menu closes after the handler finishes, and also when the entry has no handler. It
        // stays open if the handler throws.
        HideContextMenu();
    }

    private async Task ChangeModeAsync(HexePlannerModeDefinition modeDefinition)
    {
        if (modeDefinition == null)
        {
            return;
        }

        // Order matters here. The split mark is cleared and the mode is stored before the parent
        // is told. Sizes are then recomputed after the callback, footer rows are reassigned from
        // the items currently rendered, and finally the vertical view is rebuilt.
        ClearSplitMark();

        _plannerActiveConfiguration.Get().ActiveMode = modeDefinition;

        await OnModeChanged.InvokeAsync(modeDefinition.ModeId);

        UpdateRenderSize();

        ComputeFooterRowAssignment(_renderItems.Values.Select(renderItem => renderItem.Item));
        NotifyVerticalViewChange();
    }

    private Task OffsetDate(int dayOffset)
    {
        // Relative navigation, where negative offsets move back. It is subject to the same guards
        // as NavigateToDateAsync.
        return NavigateToDateAsync(_startDate.Get().AddDays(dayOffset));
    }

    private Task NavigateToMonthAsync(int month, int year)
    {
        if (ItemsProvider.AreRowsLoading)
        {
            return Task.CompletedTask;
        }

        // Always lands on the first day of the month. The DateOnly constructor throws for a month
        // outside 1 to 12.
        return NavigateToDateAsync(new DateOnly(year, month, 1));
    }

    private async Task NavigateToDateAsync(DateOnly date)
    {
        // Navigation is refused while rows load, when the planner is disabled, or when the new
        // window would leave the period limit. In those cases _startDate is left unchanged.
        if (ItemsProvider.AreRowsLoading || !IsNavigationToStartDateAllowed(date) || Disabled)
        {
            return;
        }

        _startDate.Set(date);

        await NotifyHorizontalViewChangeAsync();
        // The view is refreshed first. Then, after a pause of HEADER_GROUP_ROW_MARGIN
        // milliseconds, the tab strip is moved to the new start month.
        await Task.Delay(HEADER_GROUP_ROW_MARGIN);
        await UpdateSelectedTabAsync();
    }

    private async Task InternalDatePickerValueChangedAsync(DateOnly? value)
    {
        if (value == null)
        {
            return;
        }

        // A cleared picker value does nothing. Otherwise the popover closes and the picked date is
        // shifted by the same TodayDateOffset used for the planner's today.
        _popoverRef.Toggle(false);

        await NavigateToDateAsync(value.Value.AddDays(Configuration.TodayDateOffset));
    }

    private DateOnly GetPlannerTodayDate()
    {
        // Today shifted by the configured offset, so an offset of -1 gives yesterday.
        return DateTime.Now.ToDateOnly().AddDays(Configuration.TodayDateOffset);
    }

    private Task OnTabIdChangedAsync(int id)
    {
        DateOnly startDate = _startDate.Get();

        // Month tab ids are month numbers, so choosing the tab of the current start month does
        // nothing.
        if (startDate.Month == id)
        {
            return Task.CompletedTask;
        }

        // Month tabs jump to the first day of that month in the current start year. PreviousYear
        // goes to 1 December of the previous year, and NextYear goes to 1 January of the next
        // year.
        return (PlannerTabId)id switch
        {
            PlannerTabId.PreviousYear => NavigateToMonthAsync(12, startDate.Year - 1),
            PlannerTabId.January => NavigateToMonthAsync(id, startDate.Year),
            PlannerTabId.February => NavigateToMonthAsync(id, startDate.Year),
            PlannerTabId.March => NavigateToMonthAsync(id, startDate.Year),
            PlannerTabId.April => NavigateToMonthAsync(id, startDate.Year),
            PlannerTabId.May => NavigateToMonthAsync(id, startDate.Year),
            PlannerTabId.June => NavigateToMonthAsync(id, startDate.Year),
            PlannerTabId.July => NavigateToMonthAsync(id, startDate.Year),
            PlannerTabId.August => NavigateToMonthAsync(id, startDate.Year),
            PlannerTabId.September => NavigateToMonthAsync(id, startDate.Year),
            PlannerTabId.October => NavigateToMonthAsync(id, startDate.Year),
            PlannerTabId.November => NavigateToMonthAsync(id, startDate.Year),
            PlannerTabId.December => NavigateToMonthAsync(id, startDate.Year),
            PlannerTabId.NextYear => NavigateToMonthAsync(1, startDate.Year + 1),
            _ => Task.CompletedTask
        };
    }

    private bool IsTabDisabled(PlannerTabId plannerTabId)
    {
        // Tabs are never greyed out before initialisation, without a period limit, or while the
        // whole planner is disabled.
        if (!_isPlannerInitialized || Configuration.PeriodLimit == null || Disabled)
        {
            return false;
        }

        DateOnly startDate = _startDate.Get();

        // Builds the start date the tab would navigate to. Tab values outside these cases keep the
        // current start date.
        switch (plannerTabId)
        {
            case PlannerTabId.PreviousYear:
                startDate = new DateOnly(startDate.Year - 1, 12, 1);
                break;

            case PlannerTabId.January:
            case PlannerTabId.February:
            case PlannerTabId.March:
            case PlannerTabId.April:
            case PlannerTabId.May:
            case PlannerTabId.June:
            case PlannerTabId.July:
            case PlannerTabId.August:
            case PlannerTabId.September:
            case PlannerTabId.October:
            case PlannerTabId.November:
            case PlannerTabId.December:
                startDate = new DateOnly(startDate.Year, (int)plannerTabId, 1);
                break;

            case PlannerTabId.NextYear:
                startDate = new DateOnly(startDate.Year + 1, 1, 1);
                break;
        }

        if (!IsNavigationToStartDateAllowed(startDate))
        {
            return true;
        }

        return false;
    }

    private bool IsNavigationToStartDateAllowed(DateOnly startDate)
    {
        // Both the start date and the date _numberOfDayColumns days later must lie inside the
        // limit. For example, starting 1 March with 31 columns checks 1 March and 1 April.
        return Configuration.PeriodLimit == null || Configuration.PeriodLimit.Contains(startDate) && Configuration.PeriodLimit.Contains(startDate.AddDays(_numberOfDayColumns));
    }

    private Task UpdateSelectedTabAsync()
    {
        // When the tabs aren't rendered yet, this returns a completed task.
        return _tabsRef?.MoveToContentAsync(_startDate.Get().Month, true) ?? Task.CompletedTask;
    }

    private string GetMonthTabTitle(int month)
    {
        DateOnly startDate = _startDate.Get();

        // The selected month shows its abbreviated name with the year. Other months show the full
        // name on breakpoints above Lg and the abbreviated name otherwise.
        if (month == startDate.Month)
        {
            return $"{DateTimeFormatInfo.CurrentInfo.GetAbbreviatedMonthName(month).ToFirstCharUpper()} {startDate.Year}";
        }

        if ((int)_windowService.Breakpoint > (int)HexeWindowBreakpoint.Lg)
        {
            return DateTimeFormatInfo.CurrentInfo.GetMonthName(month).ToFirstCharUpper() ?? string.Empty;
        }

        return DateTimeFormatInfo.CurrentInfo.GetAbbreviatedMonthName(month).ToFirstCharUpper() ?? string.Empty;
    }

    private int CalculateVirtualScrollElementTotalHeight()
    {
        // Scrollable height covers only the rows beyond the visible window, and is 0 when the rows
        // exactly fill it.
        return (_filteredRowsCount - _numberOfRows) * _plannerActiveConfiguration.Get().CellHeight;
    }

    private int GetViewportHeight()
    {
        // Unlike _availableHeight, this excludes MONTH_NAVBAR_HEIGHT.
        return (_numberOfRows + GetStickyFooterRowsCount()) * _plannerActiveConfiguration.Get().CellHeight + _headerRowsHeight;
    }

    private int GetViewportWidth()
    {
        return _leftColumnWidth + _plannerActiveConfiguration.Get().CellWidth * _numberOfDayColumns;
    }

    private int GetColumnXPosition(int columnIndex)
    {
        // Columns start right after the left panel.
        return _leftColumnWidth + columnIndex * _plannerActiveConfiguration.Get().CellWidth;
    }

    private protected int GetDateXPosition(DateOnly date)
    {
        // Dates before _startDate give negative column indexes, which places them left of the day
        // grid.
        return GetColumnXPosition(date.DayNumber - _startDate.Get().DayNumber);
    }

    private int GetMonthHeaderWidth(DateOnly currentDate, int columnIndexOffset)
    {
        // Counts the days from currentDate to the end of its month inclusive, limited to the
        // columns left after columnIndexOffset. For example, 20 February 2024 gives 10 days, or 6
        // if only 6 columns remain.
        int width = DateTime.DaysInMonth(currentDate.Year, currentDate.Month) - currentDate.Day + 1;

        width = Math.Min(width, _numberOfDayColumns - columnIndexOffset);

        return _plannerActiveConfiguration.Get().CellWidth * width;
    }

    private string GetDayColor(DateOnly date)
    {
        // Today wins over the weekend colours. It uses the real date rather than
        // GetPlannerTodayDate. Weekdays return null.
        if (date == DateTime.Now.ToDateOnly())
        {
            return Configuration.Palette.TodayColor;
        }
        else if (date.DayOfWeek == DayOfWeek.Saturday)
        {
            return Configuration.Palette.SaturdayColor;
        }
        else if (date.DayOfWeek == DayOfWeek.Sunday)
        {
            return Configuration.Palette.SundayColor;
        }

        return null;
    }

    private void OnScrollPositionChange()
    {
        double? scrollTop = HexeJsInterops.Dom.GetPropertyDoubleValueBySelector($"#{_plannerScrollableElementId}", "scrollTop");

        double plannerScrollableElementTotalHeight = CalculateVirtualScrollElementTotalHeight();
        // scrollTop becomes a fraction of the scrollable height, and that fraction is applied to
        // the hidden row count. With 100 rows, 20 visible and 30-pixel cells, scrollTop 1200 out
        // of 2400 gives 0.5, so 40 rows are skipped. A missing scrollTop counts as 0.
        double? percentageScroll = scrollTop == null ? null : scrollTop / plannerScrollableElementTotalHeight;

        int rowToSkip = (int)Math.Round((_filteredRowsCount - _numberOfRows) * (percentageScroll ?? 0), 0);

        // The rebuild is skipped when scrolling didn't cross a row boundary.
        if (rowToSkip == _rowToSkip.Get())
        {
            return;
        }

        _rowToSkip.Set(rowToSkip);

        NotifyVerticalViewChange();
    }

    private void AdaptScrollPositionToRowIndex()
    {
        // Scrolls by the difference between the current position and the position implied by
        // _rowToSkip, so the scroll bar follows a row index changed in code.
        double currentScrollPosition = HexeJsInterops.Dom.GetPropertyDoubleValueBySelector($"#{_plannerScrollableElementId}", "scrollTop").GetValueOrDefault();

        double scrollPositionOffset = GetScrollPosition() - currentScrollPosition;
        HexeJsInterops.Dom.ScrollBy((int)scrollPositionOffset, _plannerScrollableElementId);
    }

    private void RestoreScrollPosition()
    {
        // ScrollBy is relative, so this lands on the stored row only when starting from the top.
        HexeJsInterops.Dom.ScrollBy((int)GetScrollPosition(), _plannerScrollableElementId);
    }

    private void ResetScrollPosition()
    {
        // Scrolls back by the current computed offset before zeroing _rowToSkip. Reversing this
        // order would compute an offset of 0.
        HexeJsInterops.Dom.ScrollBy((int)(GetScrollPosition() * -1), _plannerScrollableElementId);

        _rowToSkip.Set(0);
    }

    private double GetScrollPosition()
    {
        // This is the inverse of OnScrollPositionChange, but it counts GetFilteredRows live
        // instead of using _filteredRowsCount.
        int visibleRowCount = GetFilteredRows().Count();

        return (double)_rowToSkip.Get() / (visibleRowCount - _numberOfRows) * CalculateVirtualScrollElementTotalHeight();
    }

    private void OnSearchInputTextChange(string searchText)
    {
        // The text is stored, then pushed to the subject. Any debouncing or filtering happens in
        // whatever subscribes to it.
        _currentSearchText.Set(searchText);
        _searchTextSubject.OnNext(searchText);
    }

    private void ExpandAll()
    {
        // Every header is expanded and every row is shown, whatever its depth.
        foreach (HexePlannerRow<TRowIdentifier> plannerRow in ItemsProvider.GetRows(false, null, null))
        {
            if (plannerRow is HexePlannerHeaderRow<TRowIdentifier> headerPlannerRow)
            {
                headerPlannerRow.IsCollapsed = false;
                headerPlannerRow.IsHidden = false;
            }
            else
            {
                plannerRow.IsHidden = false;
            }
        }

        NotifyVerticalViewChange();
    }

    private void CollapseAll()
    {
        // Afterwards only top-level headers (Level 0) stay visible, each collapsed, and every
        // nested header and data row is hidden.
        foreach (HexePlannerRow<TRowIdentifier> plannerRow in ItemsProvider.GetRows(false, null, null))
        {
            if (plannerRow is HexePlannerHeaderRow<TRowIdentifier> headerPlannerRow)
            {
                headerPlannerRow.IsCollapsed = true;
                headerPlannerRow.IsHidden = headerPlannerRow.Level > 0;
            }
            else
            {
                plannerRow.IsHidden = true;
            }
        }

        NotifyVerticalViewChange();
    }

    private void ToggleGroup(HexePlannerHeaderRow<TRowIdentifier> plannerRow)
    {
        bool collapsed = !plannerRow.IsCollapsed;

        HexePlannerHeaderRow<TRowIdentifier> currentParent = null;
        bool isChildLoop = false;

        // Rows arrive as a flat, ordered list. The rows after the target header are its
        // descendants until the next header at the same or a shallower level, where the walk
        // stops.
        foreach (HexePlannerRow<TRowIdentifier> option in ItemsProvider.GetRows(false, null, null))
        {
            HexePlannerHeaderRow<TRowIdentifier> optionAsHeader = option as HexePlannerHeaderRow<TRowIdentifier>;

            if (isChildLoop)
            {
                if (optionAsHeader != null && option.Level <= plannerRow.Level)
                {
                    isChildLoop = false;
                    break;
                }

                // Collapsing hides every descendant. Expanding shows each row unless it sits under
                // a nested header that is still collapsed. currentParent tracks the last header
                // shown, and a header at its level or shallower is shown and becomes the new
                // currentParent.
                if (collapsed)
                {
                    option.IsHidden = true;
                }
                else
                {
                    if (currentParent == null || !currentParent.IsCollapsed || (optionAsHeader != null && option.Level <= currentParent.Level))
                    {
                        option.IsHidden = false;

                        if (optionAsHeader != null)
                        {
                            currentParent = optionAsHeader;
                        }
                    }
                }
            }
            else if (ReferenceEquals(optionAsHeader, plannerRow))
            {
                optionAsHeader.IsCollapsed = collapsed;
                isChildLoop = true;
            }
        }

        // After a collapse the window may run past the last row, so _rowToSkip is clamped and the
        // scroll bar is synced. For example, with 50 rows left, 20 visible and 40 skipped, the
        // skip becomes 30.
        if (collapsed)
        {
            int filteredRowCount = GetFilteredRows().Count();

            if (_rowToSkip.Get() + _numberOfRows > filteredRowCount)
            {
                _rowToSkip.Set(Math.Max(filteredRowCount - _numberOfRows, 0));
                AdaptScrollPositionToRowIndex();
            }
        }

        NotifyVerticalViewChange();
    }

    /// <summary>
    /// Notify the planner view that the vertical position has changed i.e when a item is loaded, or when some data has been modified.
    /// </summary>
    private void NotifyVerticalViewChange()
    {
        ClearHighlight();

        // Visible rows are recomputed first, because rebuilding items, group data and disabled
        // periods for _currentPeriod depends on them.
        UpdateVisibleRows();

        _renderGroupsData.Clear();
        _renderItems.Clear();
        _renderDisabledPeriod.Clear();

        RequestBuildItems(_currentPeriod);
        BuildGroupsData(_currentPeriod);
        BuildDisabledPeriods(_currentPeriod);

        StateHasChanged();
    }

    /// <summary>
    /// Notify that the horizontal position has changed.
    /// </summary>
    private async Task NotifyHorizontalViewChangeAsync()
    {
        ClearHighlight();

        // Waits for rows using the component-wide token. If rows still aren't ready, the period is
        // left as it was and nothing is rendered.
        await EnsureRowLoadedAsync(_componentCancellationTokenSource.Token);

        if (!ItemsProvider.AreRowsReady)
        {
            return;
        }

        // The period is inclusive: starting 1 March with 31 columns gives 1 to 31 March.
        _currentPeriod = new DateRange
        {
            Start = _startDate,
            End = _startDate.Get().AddDays(_numberOfDayColumns).AddDays(-1)
        };

        UpdateVisibleRows();
        await RequestRenderItemsAsync();
    }

    private void ClearHighlightedItem()
    {
        // The pending highlight work is cancelled and a fresh token is made on every call, even
        // when nothing is highlighted.
        _highlightedItemCancellationTokenSource?.Cancel();
        _highlightedItemCancellationTokenSource = new CancellationTokenSource();

        if (_highlightedItem == null)
        {
            // Early return so we don't trigger a re-render loop.

            return;
        }

        _highlightedItem.RenderItem.IsHighlighted = false;
        _highlightedItem = null;

        // Items linked to the highlighted one lose their highlight too, and the linked set is
        // emptied.
        foreach (RenderItemElementBase<TItem> linkedRenderItem in _renderItems.Values.Where(renderItem => _linkedItems.Contains(renderItem.Item.Id)))
        {
            linkedRenderItem.IsHighlighted = false;
        }

        _linkedItems.Clear();

        StateHasChanged();
    }

    private void SetHighlightedDate(DateOnly? date)
    {
        if (_highlightedDate?.Date == date)
        {
            // Early return so we don't trigger a re-render loop.

            return;
        }

        _highlightedDate = null;

        if (date != null)
        {
            // Dates with no events or weather get empty collections rather than null.
            _highlightedDate = new HighlightedDate
            {
                Date = date.Value,
                Events = _renderEvents.GetValueOrDefault(date.Value, []).Values.ToArray(),
                Weather = _renderWeathers.GetValueOrDefault(date.Value, [])
            };
        }

        StateHasChanged();
    }

    private void ClearHighlight()
    {
        // The item highlight is cleared first, then the date highlight. Each step returns early
        // when there is nothing to clear.
        ClearHighlightedItem();
        SetHighlightedDate(null);
    }
}
