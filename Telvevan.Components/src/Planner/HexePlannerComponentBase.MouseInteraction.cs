/*
 * Turns mouse input on the planner SVG into pan, split, drag, selection, hover-highlight and
 * tooltip behaviour. Each handler first checks which modes the configuration enables: pan excludes
 * drag and selection, and while split is on, drag stays off until a split mark is placed. Mouse
 * down starts an interaction, mouse move updates it, mouse up commits it through OnDragItemEnd or
 * OnPeriodSelection, and mouse leave drops it. The handlers share state in _panData,
 * _dragAttachedItem, _splitMarkData, the selection anchor fields and the highlighted item. A new
 * hover highlight goes out through a debounced subject, which Configuration_OnChangeAsync
 * subscribes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Telvevan.Common.Models;
using Telvevan.Components.Extensions;
using Telvevan.Components.Filters;
using Telvevan.Components.InteractableSvg;
using Telvevan.Components.Interops;
using Telvevan.MVVM.Filters;
using R3;

namespace Telvevan.Components.Planner;

/// <summary>
/// Base class for creating a planner grid view with date-based layout and support for splitting items into multiple segments.
/// </summary>
public partial class HexePlannerComponentBase<
        TItem,
        TItemIdentifier,
        TRowIdentifier,
        TRowFilters,
        TRowFiltersSidenavContentComponent>
        : HexeInteractableSvgComponentBase, IDisposable
            where TItem : HexePlannerItemBase<TItemIdentifier, TRowIdentifier>
            where TRowIdentifier : struct
            where TRowFilters : class, ICloneableFilters<TRowFilters>, IDisplayableFilters
            where TRowFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TRowFilters>
{
    /// <summary>
    /// Runs on every pointer move. An active pan takes the whole move. Otherwise the method updates
    /// the drag ghost, the split preview, the selection and edge navigation, then the tooltip
    /// position and the item highlight, in that order.
    /// </summary>
    protected override void OnMouseMove(float x, float y)
    {
        // Input is ignored until the planner is initialized, while a context menu is open, and
        // when the component is disabled.
        if (!_isPlannerInitialized || _contextMenuItem is not null || this.Disabled)
            return;

        // While panning, hover, tooltip and highlight are not updated.
        if (IsPanModeEnabled() && _panData is not null)
        {
            UpdatePan(x, y);
            return;
        }

        GetRenderItemByCoordinates(x, y, out var renderItem, out var hoveredDate, out var _, out var hoveringAreaType);

        if (IsDragEnabled() && _dragAttachedItem is not null)
            UpdateDragItemPosition(x, y, hoveringAreaType);

        // The split preview follows the pointer only until a mark is placed. The column is found
        // by rounding: with _leftColumnWidth 200 and CellWidth 40, x = 290 gives 90/40 = 2.25,
        // which rounds to 2, so the date is Start plus 2 days.
        if (IsSplitModeEnabled() && !_splitMarkData.IsPlaced)
        {
            // Calcola la data del mouse (qualsiasi cella, non solo RenderItem)
            var dateAtMouse = _currentPeriod.Start?.AddDays((int)Math.Round((x - _leftColumnWidth) / _plannerActiveConfiguration.Get().CellWidth));

            // The preview only shows on an item's inner dates. A split at the item's own start or
            // end date would leave an empty part.
            if (renderItem is RenderItemElementBase<TItem> itemAtMouse &&
                (dateAtMouse != itemAtMouse.Item.Period.Start && dateAtMouse != itemAtMouse.Item.Period.End))
            {
                // The component re-renders only when the previewed date or item changed. The early
                // return also skips the highlight logic for this move.
                if (_splitMarkData.Date != dateAtMouse || itemAtMouse != _splitMarkData.RenderItem)
                {
                    _splitMarkData.RenderItem = itemAtMouse;
                    _splitMarkData.Date = dateAtMouse;
                    StateHasChanged();
                    return;
                }
            }
            else if (_splitMarkData.Date.HasValue)
            {
                // The pointer is no longer over a valid inner date, so any preview shown earlier
                // is removed.
                _splitMarkData.RenderItem = null;
                _splitMarkData.Date = null;
                StateHasChanged();
            }
        }

        var configuration = _plannerActiveConfiguration.Get();
        HexePlannerHighlightedItem highlightedItem = null;

        if (hoveredDate.HasValue)
        {
            if (renderItem is not null)
            {
                highlightedItem = new HexePlannerHighlightedItem
                {
                    Date = hoveredDate.Value,
                    RenderItem = renderItem
                };
            }

            // A selection anchored by a mouse down is being extended.
            if (IsSelectionEnabled() && _selectionStartDate is not null && _selectionRowIndex is not null)
            {
                if (hoveringAreaType == HoveringAreaType.PlannerRow || hoveringAreaType == HoveringAreaType.PlannerTotalCounterHeader)
                {
                    // If selections may not cover items, moving onto an item cancels the whole
                    // selection, not just this step.
                    if (!Configuration.Selection.AllowSelectionOverItems && renderItem is not null)
                    {
                        ClearSelection();
                        return;
                    }

                    SetSelectionArea(_selectionStartDate.Value, hoveredDate.Value, _selectionRowIndex.Value);

                    if (_loadingPeriod is null)
                    {
                        // Holding the selection within half a cell of either edge moves the view
                        // by one day. The _loadingPeriod check keeps a second navigation from
                        // starting while one is still loading.
                        if (hoveredDate == _currentPeriod.Start && x < _leftColumnWidth + _halfCellWidth)
                        {
                            NavigateToDateAsync(_startDate.Get().AddDays(-1)).AndForget();
                        }
                        else if (hoveredDate == _currentPeriod.End && x > GetViewportWidth() - _halfCellWidth)
                        {
                            NavigateToDateAsync(_startDate.Get().AddDays(1)).AndForget();
                        }
                    }
                }
            }
        }

        if (renderItem is not null || hoveringAreaType == HoveringAreaType.PlannerDayHeader)
        {
            int tooltipY;
            int tooltipX;

            // A day-header tooltip sits just below the header, centred on the hovered column. Any
            // other tooltip sits one cell height below the pointer.
            if (hoveringAreaType == HoveringAreaType.PlannerDayHeader && hoveredDate.HasValue)
            {
                tooltipY = _headerRowsHeight + configuration.CellHeight;
                tooltipX = GetDateXPosition(hoveredDate.Value) + (int)(configuration.CellWidth / 2f);
            }
            else
            {
                tooltipX = (int)x;
                tooltipY = (int)y + configuration.CellHeight;
            }

            // Past the viewport's horizontal or vertical midpoint, the tooltip opens toward the
            // other side so it stays on screen.
            bool isTooltipPositionLeftSide = tooltipX > GetViewportWidth() / 2;
            bool isTooltipPositionTopSide = tooltipY > _availableHeight / 2;

            if (_highlightedDate is not null || _highlightedItem is not null || highlightedItem is not null || hoveringAreaType == HoveringAreaType.PlannerDayHeader)
                UpdateTooltipPosition(tooltipX, tooltipY, isTooltipPositionLeftSide, isTooltipPositionTopSide);
        }

        if (hoveringAreaType == HoveringAreaType.PlannerDayHeader)
            SetHighlightedDate(hoveredDate);
        else
            SetHighlightedDate(null);

        // Nothing was highlighted and nothing is under the pointer, so only the flag is set.
        if (_highlightedItem is null && highlightedItem is null)
        {
            _highlightDisabled = true;
            return;
        }

        // Leaving an item, or moving straight onto another one, clears the highlight at once
        // instead of waiting for the debounce.
        if (highlightedItem is null || (_highlightedItem is not null && _highlightedItem.RenderItem.Id != highlightedItem.RenderItem.Id))
        {
            _highlightDisabled = true;
            ClearHighlightedItem();
            return;
        }

        // Moving across dates within the same item updates the highlight directly and does not
        // restart the tooltip delay.
        if (_highlightedItem is not null && highlightedItem is not null && _highlightedItem.RenderItem.Id == highlightedItem.RenderItem.Id)
        {
            if (_highlightedItem.Date != highlightedItem.Date)
            {
                _highlightedItem = highlightedItem;
                StateHasChanged();
            }

            return;
        }

        // Reached only when nothing is highlighted yet and an item is under the pointer. The
        // subject delays the highlight by TooltipDelayMilliseconds.
        _highlightDisabled = false;
        _highlightedItemSubject.OnNext(highlightedItem);
    }

    /// <summary>
    /// Starts the interaction for the active mode. Split clicks are handled before drag, and
    /// selection is considered only when drag is off.
    /// </summary>
    protected override void OnMouseDown(float x, float y)
    {
        if (!_isPlannerInitialized || _contextMenuItem is not null || this.Disabled)
            return;

        // A press in pan mode only records the anchor point. UpdatePan measures movement from
        // here.
        if (IsPanModeEnabled())
        {
            _panData = new PanData
            {
                LastMouse = new Point((int)x, (int)y),
                PendingHorizontalDelta = 0
            };
            return;
        }

        GetRenderItemByCoordinates(x, y, out var renderItem, out var hoveredDate, out var hoveredRowIndex, out var hoveringAreaType);

        // A split click that places or removes a mark uses up the press, so no drag starts from
        // it.
        if (IsSplitModeEnabled())
        {
            var dateAtMouse = _currentPeriod.Start?.AddDays((int)Math.Round((x - _leftColumnWidth) / _plannerActiveConfiguration.Get().CellWidth));
            if (HandleSplitClick(renderItem as RenderItemElementBase<TItem>, dateAtMouse, (int)x))
                return;
        }

        if (IsDragEnabled())
        {
            if (_dragAttachedItem is null && renderItem is RenderItemElementBase<TItem> itemElement)
            {
                if (!itemElement.Item.IsItemDraggable())
                    return;

                // Once a mark is placed, only the item being split can be picked up.
                if (IsSplitModeEnabled() && _splitMarkData.IsPlaced && !EqualityComparer<TItemIdentifier>.Default.Equals(_splitMarkData.RenderItem.Item.Id, itemElement.Item.Id))
                    return;

                if (!itemElement.Item.IsItemDraggable())
                    return;

                // ClickOffset keeps the grab point fixed inside the bar so it does not jump.
                // SplitPartPeriod picks the half under the pointer. For an item from day 1 to day
                // 10 split at day 5, pressing on day 3 drags 1–5 and pressing on day 7 drags 5–10.
                // A null hoveredDate compares false and picks the second part.
                _dragAttachedItem = new DragItemData
                {
                    RenderItem = itemElement,
                    ClickOffset = new Point((int)x - itemElement.VisibleArea.X, (int)y - itemElement.VisibleArea.Y),

                    SplitPartPeriod = !IsSplitModeEnabled() || !_splitMarkData.IsPlaced
                        ? null
                        : hoveredDate < _splitMarkData.Date
                            ? new DateRange
                            {
                                Start = itemElement.Item.Period.Start,
                                End = _splitMarkData.Date
                            }
                            : new DateRange
                            {
                                Start = _splitMarkData.Date,
                                End = itemElement.Item.Period.End
                            }
                };

                UpdateDragItemPosition(x, y, hoveringAreaType);
                StateHasChanged();
            }

            // In drag mode a press never starts a selection, even on empty cells.
            return;
        }

        if (IsSelectionEnabled())
        {
            if (renderItem is not null && !Configuration.Selection.AllowSelectionOverItems)
                return;

            if (hoveringAreaType == HoveringAreaType.PlannerRow || hoveringAreaType == HoveringAreaType.PlannerTotalCounterHeader)
            {
                var headerRowsCount = GetHeaderRowsCount();
                // Row indexes count the header rows first, so those are subtracted to index
                // _visibleRows. A header index yields a null row, and that null is what the filter
                // receives.
                var palannerRow = hoveredRowIndex >= headerRowsCount
                    ? _visibleRows[hoveredRowIndex.Value - headerRowsCount]
                    : null;

                if (Configuration.Selection.FilterSelection is not null && !Configuration.Selection.FilterSelection.Invoke(palannerRow))
                    return;

                if (hoveredDate is null || hoveredRowIndex is null)
                    return;

                // These fields anchor the selection that OnMouseMove extends. It begins as a
                // single cell.
                _selectionRowIndex = hoveredRowIndex;
                _selectionStartDate = hoveredDate;
                SetSelectionArea(hoveredDate.Value, hoveredDate.Value, hoveredRowIndex.Value);
                return;
            }
        }
    }

    /// <summary>
    /// Commits the interaction begun in OnMouseDown and clears its transient state.
    /// </summary>
    protected override void OnMouseUp(float x, float y)
    {
        if (!_isPlannerInitialized || _contextMenuItem is not null || this.Disabled)
            return;

        if (IsPanModeEnabled())
        {
            _panData = null;
            return;
        }

        GetRenderItemByCoordinates(x, y, out var renderItem, out var hoveredDate, out var hoveredRowIndex, out var hoveringAreaType);

        if (IsDragEnabled())
        {
            if (_dragAttachedItem is not null)
            {
                // A null row index is treated as 0. ElementAtOrDefault returns null when the index
                // is out of range, so releasing outside the planner rows gives a null row id.
                var rowIdentifier = _visibleRows.ElementAtOrDefault((hoveredRowIndex ?? 0) - GetHeaderRowsCount())?.RowId;

                // A drop raises OnDragItemEnd only when the target row id differs from the item's
                // row, a null target included. Otherwise the item is just released.
                if (!EqualityComparer<TRowIdentifier?>.Default.Equals(rowIdentifier, _dragAttachedItem.RenderItem.Item.RowIdentifier))
                {
                    var period = _dragAttachedItem.RenderItem.Item.Period;
                    // With a split mark placed, only the dragged part's period is reported.
                    if(IsSplitModeEnabled() && _splitMarkData.IsPlaced)
                        period = _dragAttachedItem.SplitPartPeriod;

                    OnDragItemEnd.InvokeAsync(new HexePlannerDragEndEventArguments<TRowIdentifier, TItem>
                    {
                        Item = _dragAttachedItem.RenderItem.Item,
                        Period = period,
                        EndRowIdentifier = _visibleRows.ElementAtOrDefault((hoveredRowIndex ?? 0) - GetHeaderRowsCount())?.RowId
                    }).AndForget();

                    // The split mark is cleared only after a move has been reported.
                    ClearSplitMark();
                }

                // The floating copy is removed whether or not an event was raised.
                _dragAttachedItem = null;
                StateHasChanged();
            }

            return;
        }

        if (IsSelectionEnabled())
        {
            // Releasing on an item when that is not allowed, or without an anchor, cancels the
            // selection.
            if ((!Configuration.Selection.AllowSelectionOverItems && renderItem is not null) || _selectionStartDate is null || _selectionRowIndex is null)
            {
                ClearSelection();
                return;
            }

            var headerRowsCount = GetHeaderRowsCount();
            // Start and end are ordered so that dragging left or right gives the same range. If
            // hoveredDate is null, the comparison is false, so Start becomes null and End is the
            // anchor date.
            var period = new DateRange
            {
                Start = _selectionStartDate < hoveredDate ? _selectionStartDate : hoveredDate,
                End = _selectionStartDate < hoveredDate ? hoveredDate : _selectionStartDate
            };

            // When items are drawn with an offset, the end moves one day later, so a selection
            // from day 3 to day 5 reports day 3 to day 6.
            if (Configuration.Selection.OffsetSelection && _plannerActiveConfiguration.Get().ItemOffset > 0)
            {
                period = period with
                {
                    End = period.End?.AddDays(1)
                };
            }

            var selectedRow = hoveredRowIndex >= headerRowsCount
                ? _visibleRows[hoveredRowIndex.Value - headerRowsCount]
                : null;

            // The event carries the items already grouped for the selected row. A row without an
            // id gets an empty array.
            OnPeriodSelection.InvokeAsync(new HexePlannerSelection<TRowIdentifier, TItem>
            {
                Period = period,
                Row = selectedRow,
                Items = selectedRow?.RowId is null
                    ? []
                    : _renderItemsByRow.GetValueOrDefault(selectedRow.RowId.Value, [])
                        .Select(item => item.Item)
                        .ToArray()
            }).AndForget();

            ClearSelection();
        }
    }

    /// <summary>
    /// Unlike the other handlers, this one does not check Disabled. A drag in progress is dropped
    /// without raising OnDragItemEnd.
    /// </summary>
    protected override void OnMouseLeave()
    {
        if (!_isPlannerInitialized || _contextMenuItem is not null)
            return;

        if (IsDragEnabled() && _dragAttachedItem is not null)
        {
            _dragAttachedItem = null;
            StateHasChanged();
        }

        // Leaving during a pan only ends the pan and keeps the highlight and selection.
        if (IsPanModeEnabled())
        {
            _panData = null;
            return;
        }

        ClearHighlight();
        ClearSelection();

        _highlightDisabled = true;
        // Sending null through the subject also clears any highlight whose delay has not yet run
        // out.
        _highlightedItemSubject.OnNext(null);
    }

    /// <summary>
    /// Hook called first in Configuration_OnChangeAsync, before the tooltip subscription is
    /// rebuilt.
    /// </summary>
    protected virtual void OnPlannerConfigurationChanged()
    { }

    /// <summary>
    /// Grid identifier for drag item element 
    /// </summary>
    protected string GetDragItemId() => this.SvgId + "-drag-item";

    /// <summary>
    /// A null Configuration makes the first test return false. Pan mode disables drag, and split
    /// mode allows it only once a mark is placed.
    /// </summary>
    protected bool IsDragEnabled()
    {
        if (!this.Configuration?.Drag.IsEnabled ?? true)
            return false;

        if (IsPanModeEnabled())
            return false;

        if (IsSplitModeEnabled() && !_splitMarkData.IsPlaced)
            return false;

        return true;
    }

    /// <summary>
    /// All three mode checks return false when Configuration is null. Selection is also off
    /// whenever pan is on.
    /// </summary>
    protected bool IsSplitModeEnabled() => this.Configuration?.Split.IsEnabled ?? false;
    protected bool IsPanModeEnabled() => this.Configuration?.Pan.IsEnabled ?? false;
    protected bool IsSelectionEnabled() => (this.Configuration?.Selection.IsEnabled ?? false) && !IsPanModeEnabled();

    /// <summary>
    /// Moves the drag copy, snapped to the grid, through a CSS transform. A null area type compares
    /// false and does not stop the update.
    /// </summary>
    private void UpdateDragItemPosition(float mouseX, float mouseY, HoveringAreaType? hoveringAreaType)
    {
        if (_dragAttachedItem is null || hoveringAreaType < HoveringAreaType.PlannerDayHeader)
            return;

        double newX = mouseX - _dragAttachedItem.ClickOffset.X;
        double newY = mouseY - _dragAttachedItem.ClickOffset.Y;

        var configuration = _plannerActiveConfiguration.Get();
        // With vertical-only drag, X stays fixed. For the later split part, X is the split date
        // plus the same gap the bar had from its item's start date.
        if (this.Configuration.Drag.OnlyVerticalDrag)
        {
            if (_dragAttachedItem.SplitPartPeriod?.Start is not null && _dragAttachedItem.SplitPartPeriod.Start != _dragAttachedItem.RenderItem.Item.Period.Start)
            {
                var startBarOffsetX = _dragAttachedItem.RenderItem.VisibleArea.X;
                var itemStartX = GetDateXPosition(_dragAttachedItem.RenderItem.Item.Period.Start.Value);
                var offsetToAdd = startBarOffsetX - itemStartX;

                newX = GetDateXPosition(_dragAttachedItem.SplitPartPeriod.Start.Value) + offsetToAdd;
            }
            else
            {
                newX = _dragAttachedItem.RenderItem.VisibleArea.X;
            }
        }
        else
        {
            // X snaps to the nearest column. With _leftColumnWidth 200 and CellWidth 40, newX 287
            // gives 87/40 = 2.175, which rounds to 2, so the result is 280 plus the item offset
            // plus 2.
            newX = _leftColumnWidth + Math.Round((newX - _leftColumnWidth) / configuration.CellWidth) * configuration.CellWidth + GetItemHorizontalOffset() + 2;
        }

        if (this.Configuration.Drag.OnlyHorizontalDrag)
        {
            newY = _dragAttachedItem.RenderItem.VisibleArea.Y;
        }
        else
        {
            int dateTotalHeightOffset = GetHeaderRowsCount() * 40;
            newY = dateTotalHeightOffset + Math.Round((newY - dateTotalHeightOffset) / configuration.CellHeight) * configuration.CellHeight + 2;

            var rowIndex = (int)((newY - _headerRowsHeight) / configuration.CellHeight);
            var visibleRow = _visibleRows.ElementAtOrDefault(rowIndex);

            // When the snapped row is a header row, or has no visible row while its index is below
            // _numberOfRows, the copy stays where it was.
            if (visibleRow is HexePlannerHeaderRow<TRowIdentifier> || (visibleRow is null && rowIndex - _numberOfRows < 0))
                return;
        }

        var newPosition = new Point((int)newX, (int)newY);

        // The DOM style is written directly and no re-render is requested. The write happens only
        // when the snapped position changed.
        if (newPosition != _dragAttachedItem.Position)
        {
            _dragAttachedItem.Position = newPosition;
            HexeJsInterops.Dom.SetPropertyValue(this.GetDragItemId(), "style", $"transform: translate({newPosition.X}px, {newPosition.Y}px)");
        }
    }

    /// <summary>
    /// Vertical movement scrolls the element pixel for pixel. Horizontal movement builds up until
    /// it covers a whole cell and then shifts the dates. Dragging left gives a positive delta,
    /// which moves the view forward.
    /// </summary>
    private void UpdatePan(float mouseX, float mouseY)
    {
        if (_panData is null)
            return;

        var deltaY = _panData.LastMouse.Y - (int)mouseY;
        
        if (deltaY != 0)
            HexeJsInterops.Dom.ScrollBy(deltaY, _plannerScrollableElementId);

        var deltaX = _panData.LastMouse.X - (int)mouseX;
        _panData.PendingHorizontalDelta += deltaX;

        var cellWidth = _plannerActiveConfiguration.Get().CellWidth;

        if (cellWidth > 0 && Math.Abs(_panData.PendingHorizontalDelta) >= cellWidth)
        {
            // The integer cast truncates toward zero and the remainder is kept. With CellWidth 40,
            // a pending 95 moves 2 days and leaves 15, and a pending -50 moves -1 day and leaves
            // -10.
            int daysToOffset = (int)(_panData.PendingHorizontalDelta / cellWidth);
            _panData.PendingHorizontalDelta -= daysToOffset * cellWidth;
            OffsetDate(daysToOffset).AndForget(); 
        }

        _panData.LastMouse = new Point((int)mouseX, (int)mouseY);
    }

    /// <summary>
    /// The old subscription is disposed before the new one is made, so only one debounce pipeline
    /// feeds HighlightHighlightedItemAsync. The delay is read from the configuration at that
    /// moment.
    /// </summary>
    private async void Configuration_OnChangeAsync()
    {
        OnPlannerConfigurationChanged();

        _highlightedItemSubscription?.Dispose();
        _highlightedItemSubscription = _highlightedItemSubject
            .Debounce(TimeSpan.FromMilliseconds(Configuration.TooltipDelayMilliseconds))
            .Subscribe(async (item) =>
            {
                await HighlightHighlightedItemAsync(item);
            });

        UpdateRenderSize();
        NotifyVerticalViewChange();
    }

    /// <summary>
    /// Returns true when the click was used by split handling. The caller then skips drag and
    /// selection.
    /// </summary>
    private bool HandleSplitClick(RenderItemElementBase<TItem> renderItem, DateOnly? date, int mouseX)
    {
        // Uscire dalla divisione se il mouse non è su una riga o non c'è una data valida
        if (renderItem is null || date is null)
        {
            if (_splitMarkData.IsPlaced)
            {
                ClearSplitMark();
                return true;
            }
            return false;
        }

        if (_splitMarkData.IsPlaced && EqualityComparer<TItemIdentifier>.Default.Equals(_splitMarkData.RenderItem.Item.Id, renderItem.Item.Id))
        {
            // A click within HEADER_GROUP_ROW_MARGIN pixels of the placed mark removes it. A click
            // elsewhere on the same item returns false so that a drag can start.
            if(_splitMarkData.Date.HasValue && Math.Abs(mouseX - GetDateXPosition(_splitMarkData.Date.Value)) <= HEADER_GROUP_ROW_MARGIN)
            {
                ClearSplitMark();
                return true;
            }

            return false; 
        }

        // Items without both a start and an end cannot be split.
        if (!renderItem.Item.Period.HasBothValues)
            return false;

        // A click on the item's start or end date, or outside it, is used up but places no mark.
        if (date.Value <= renderItem.Item.Period.Start.Value || date.Value >= renderItem.Item.Period.End.Value)
            return true;

        _splitMarkData.RenderItem = renderItem;
        _splitMarkData.Date = date.Value;
        _splitMarkData.IsPlaced = true;

        StateHasChanged();
        return true;
    }

    /// <summary>
    /// Resets all three split fields together. IsDragEnabled reads IsPlaced, so drag turns off
    /// again while split mode stays on.
    /// </summary>
    private void ClearSplitMark()
    {
        _splitMarkData.RenderItem = null;
        _splitMarkData.Date = null;
        _splitMarkData.IsPlaced = false;

        StateHasChanged();
    }
}
