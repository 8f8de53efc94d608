using System.Drawing;
using System.Runtime.CompilerServices;
using Telvevan.Common.Models;
using Telvevan.Components.Charts;
using Telvevan.MVVM.Filters;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Planner;

/// <summary>
/// Defines the base class for the Hexe planner component.
/// </summary>
/// <typeparam name="TItem">Type of the item handled by the planner.</typeparam>
/// <typeparam name="TItemIdentifier">Type of item identifier.</typeparam>
/// <typeparam name="TRowIdentifier">Type of row identifier.</typeparam>
/// <typeparam name="TRowFilters">Type of filters for rows.</typeparam>
/// <typeparam name="TRowFiltersSidenavContentComponent">Type of filters sidenav content component.</typeparam>
public partial class HexePlannerComponentBase<TItem, TItemIdentifier, TRowIdentifier,
    TRowFilters, TRowFiltersSidenavContentComponent> where TRowIdentifier : struct
    where TRowFilters : class, ICloneableFilters<TRowFilters>, IDisplayableFilters where TRowFiltersSidenavContentComponent : Filters.RenbetiaFiltersSidenavContentComponentBase<TRowFilters>
    where TItem : HexePlannerItemBase<TItemIdentifier, TRowIdentifier>
{
    #region Private methods

    /// <summary>
    /// Builds the indexes of disabled periods to render.
    /// </summary>
    /// <param name="period">Period for which disabled areas are requested.</param>
    private void BuildDisabledPeriods(DateRange period)
    {
        // Rows without a RowId are not in this map. Every visible row must already be in the Y
        // cache, otherwise the dictionary lookup throws.
        var rowsYCoordinates = GetRowYCoordinatesByRowId();
        foreach (var disabledPeriod in ItemsProvider.GetDisabledAreas(period))
        {
            var horizontalCoordinates =
                GetItemHorizontalCoordinates(disabledPeriod.Period.ToDateRange(), endDateIncluded: true);

            // A period entirely outside the displayed columns produces no render entries.
            if (IsItemHidden(horizontalCoordinates))
            {
                continue;
            }

            var disabledAreas = GetDisabledAreas(rowsYCoordinates, disabledPeriod.IsRowInArea);
            // Each contiguous vertical segment of one disabled period gets its own SegmentIndex,
            // so several segments of the same period do not overwrite each other in the
            // dictionary.
            foreach (var (index, disabledArea) in disabledAreas.Index())
            {
                var renderDisabledPeriodItem = new RenderItemDisabledPeriod<TRowIdentifier>
                {
                    RenderAreaId = new RenderAreaId
                    {
                        DisabledPeriodId = disabledPeriod.DisabledPeriodId,
                        SegmentIndex = index
                    },
                    DisabledPeriod = disabledPeriod
                };

                var (area, visibleArea) = GetRenderItemAreas(
                    horizontalCoordinates,
                    0,
                    0,
                    disabledArea.Y,
                    disabledArea.Height,
                    2,
                    2);

                renderDisabledPeriodItem.Area = area;
                renderDisabledPeriodItem.VisibleArea = visibleArea;

                _renderDisabledPeriod[renderDisabledPeriodItem.RenderAreaId] = renderDisabledPeriodItem;
            }
        }
    }

    /// <summary>
    /// Builds the rendered planner groups computed data.
    /// </summary>
    /// <param name="period">Period for which group data is requested.</param>
    private void BuildGroupsData(DateRange period)
    {
        var groupsData = ItemsProvider.GetGroupsData(period);
        var groups = groupsData.GroupBy(counter => counter.HeaderRowId);
        foreach (var group in groups)
        {
            // A null HeaderRowId is stored under the default key. Data for a date that already
            // exists in a group replaces the earlier entry.
            var itemGroupKey = group.Key ?? default;
            if (!_renderGroupsData.TryGetValue(itemGroupKey, out var renderGroupData))
            {
                renderGroupData = [];
                _renderGroupsData[itemGroupKey] = renderGroupData;
            }
            foreach (var plannerGroupData in group)
            {
                renderGroupData[plannerGroupData.Date] = plannerGroupData;
            }
        }
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Formats a point value.
    /// </summary>
    /// <param name="point">Value to format.</param>
    /// <returns>String representation of the point.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected static string FormatPoint(PointF point)
    {
        return ChartHelper.FormatNumber(point.X) + " " + ChartHelper.FormatNumber(point.Y);
    }

    /// <summary>
    /// Gets the area occupied by an item.
    /// </summary>
    /// <param name="itemHorizontalCoordinates">Item horizontal coordinates.</param>
    /// <param name="horizontalOffset">Offset of the item as horizontal coordinate.</param>
    /// <param name="overlapWidth">The amount of width to overlap (from both sides).</param>
    /// <param name="y">The Y position (in pixels) of the item.</param>
    /// <param name="height">The height (in pixels) of the item.</param>
    /// <param name="verticalMargin">Top and bottom margin.</param>
    /// <param name="horizontalMargin">Left and right margin.</param>
    /// <returns>The area occupied by an item.</returns>
    private protected static (Rectangle Area, Rectangle VisibleArea) GetRenderItemAreas(
        HorizontalCoordinates itemHorizontalCoordinates,
        int horizontalOffset,
        int overlapWidth,
        int y,
        int height,
        int verticalMargin = 2,
        int horizontalMargin = 2)
    {
        // Margins shrink the box on both sides. For example, y 40, height 30 and margin 2 give y
        // 42 and height 26. XStart 180, width 80 and offset 0 give x 182 and width 76.
        y += verticalMargin;
        height -= verticalMargin * 2;

        var area = new Rectangle(
            itemHorizontalCoordinates.XStart + horizontalOffset + horizontalMargin,
            y,
            itemHorizontalCoordinates.Width - horizontalMargin * 2 + overlapWidth,
            height);

        // The visible rectangle starts from the clamped coordinates. The offset and margin are
        // only applied on a side that is not clipped, so a cut-off edge stays flush with the grid
        // border.
        var visibleArea = new Rectangle(
            itemHorizontalCoordinates.LimitedXStart
            + (itemHorizontalCoordinates.OverflowStart ? 0 : horizontalOffset + horizontalMargin),
            y,
            itemHorizontalCoordinates.LimitedWidth
            + (itemHorizontalCoordinates.OverflowStart ? horizontalOffset : 0)
            + (itemHorizontalCoordinates.OverflowEnd ? 0 : overlapWidth)
            - horizontalMargin
            - (itemHorizontalCoordinates.OverflowEnd ? horizontalOffset : horizontalMargin),
            height);

        return (area, visibleArea);
    }

    /// <summary>
    /// Gets a dictionary containing the Y coordinates of each visible row by its identifier.
    /// </summary>
    /// <returns>A dictionary containing the Y coordinates of each visible row by its identifier.</returns>
    protected Dictionary<TRowIdentifier, int> GetRowYCoordinatesByRowId()
    {
        // This depends on UpdateRowYCoordinatesCache having run for the current _visibleRows.
        return _visibleRows
            .Where(plannerRow => plannerRow.RowId != null)
            .ToDictionary(row => row.RowId!.Value, row => _rowYCoordinatesCache[row.PlannerRowId]);
    }

    /// <summary>
    /// Gets if the specified item coordinates are hidden regarding the current start date index and number of columns.
    /// </summary>
    /// <param name="horizontalCoordinates">Item horizontal coordinates.</param>
    /// <returns>true if the specified item coordinates are hidden; false otherwise.</returns>
    protected bool IsItemHidden(HorizontalCoordinates horizontalCoordinates)
    {
        // The item is hidden when it starts at or after the last visible column or ends before the
        // first one. EndPosition is the exclusive end computed above.
        return horizontalCoordinates.StartPosition >= _numberOfDayColumns || horizontalCoordinates.EndPosition < 0;
    }

    /// <summary>
    /// Gets the X coordinates of an item.
    /// </summary>
    /// <param name="itemPeriod">Period of the item.</param>
    /// <param name="startPositionOffset">Offset for the horizontal start position.</param>
    /// <param name="endDateIncluded">If the date end of the period should be considered inclusive.</param>
    /// <returns>Returns the X coordinates of an item.</returns>
    protected HorizontalCoordinates GetItemHorizontalCoordinates(DateRange itemPeriod, int startPositionOffset = 0, bool endDateIncluded = false)
    {
        var workingConfiguration = _plannerActiveConfiguration.Get();
        // Both ends of the period must be set; a null Start or End throws here. Positions are day
        // indexes relative to the first displayed date and can be negative or past the last
        // column.
        int startPosition = itemPeriod.Start!.Value.DayNumber - _startDate.Get().DayNumber;
        int endPosition = itemPeriod.End!.Value.DayNumber - _startDate.Get().DayNumber;
        // The end position is normally exclusive. A single-day item (start equals end) or an
        // inclusive period is widened by one column. For example, with start date +2, end +4, a
        // 100 px left column and 40 px cells, XStart is 180 and XEnd is 260, or 300 when the end
        // date is included.
        if (startPosition == endPosition || endDateIncluded)
        {
            endPosition++;
        }

        return new HorizontalCoordinates
        {
            StartPosition = startPosition,
            EndPosition = endPosition,
            XStart = _leftColumnWidth + startPosition * workingConfiguration.CellWidth + startPositionOffset,
            XEnd = _leftColumnWidth + endPosition * workingConfiguration.CellWidth,
            LimitedXStart = _leftColumnWidth + Math.Max(0, startPosition) * workingConfiguration.CellWidth + startPositionOffset,
            LimitedXEnd = _leftColumnWidth + Math.Min(endPosition, _numberOfDayColumns) * workingConfiguration.CellWidth,
            OverflowStart = startPosition < 0,
            OverflowEnd = endPosition > _numberOfDayColumns
        };
    }

    /// <summary>
    /// Gets the item horizontal offset to render.
    /// </summary>
    /// <returns>The item horizontal offset to render.</returns>
    protected int GetItemHorizontalOffset()
    {
        return _plannerActiveConfiguration.Get().ItemOffset + 2;
    }

    /// <summary>
    /// Computes the Y coordinate of a footer row by its index.
    /// </summary>
    /// <param name="rowIndex">Zero-based index of the footer row.</param>
    /// <returns>The Y coordinate of the footer row.</returns>
    protected int GetFooterRowYCoordinate(int rowIndex)
    {
        // Footer rows are drawn below all body rows. For example, a header of 50, 10 rows, a cell
        // height of 30 and footer index 1 give 50 + 11 * 30 = 380.
        return _headerRowsHeight + (_numberOfRows + rowIndex) * _plannerActiveConfiguration.Get().CellHeight;
    }

    /// <summary>
    /// Attempts to retrieve the footer row index assigned to an item.
    /// </summary>
    /// <param name="itemId">Identifier of the item without row.</param>
    /// <param name="rowIndex">Index of the footer row assigned to the item, if one exists.</param>
    /// <returns>True if the item has been assigned a footer row; otherwise, false.</returns>
    protected bool TryGetFooterRow(TItemIdentifier itemId, out int rowIndex)
    {
        return _footerRowByItemId.TryGetValue(itemId, out rowIndex);
    }

    /// <summary>
    /// Computes the footer row assignment of the items without row identifier.
    /// </summary>
    /// <param name="items">Items currently displayed by the planner.</param>
    protected void ComputeFooterRowAssignment(IEnumerable<TItem> items)
    {
        // The assignment is rebuilt from scratch on every call, so indexes from an earlier item
        // set never remain.
        _footerRowByItemId.Clear();

        int rowCount = GetStickyFooterRowsCount();
        // With zero or negative footer rows, the map stays empty, so no row-less item is placed.
        if (rowCount <= 0)
        {
            return;
        }

        // Footer items are packed first-fit in start order. Each one takes the lowest footer row
        // whose last end is not after its start, so the end date counts as free for reuse.
        var footerItems = items
            .Where(item => item.RowIdentifier == null && item.Period.Start != null && item.Period.End != null)
            .OrderBy(item => item.Period.Start)
            .ThenBy(item => item.Period.End);

        DateOnly?[] rowLastEnd = new DateOnly?[rowCount];
        foreach (var item in footerItems)
        {
            DateOnly start = item.Period.Start!.Value;
            DateOnly end = item.Period.End!.Value;

            int assignedRow = -1;
            for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                if (rowLastEnd[rowIndex] == null || rowLastEnd[rowIndex] <= start)
                {
                    assignedRow = rowIndex;
                    break;
                }
            }

            // When every footer row is occupied, the item gets no footer row.
            // UpdateRenderItemsByRow then leaves it out of every row and footer index.
            if (assignedRow < 0)
            {
                continue;
            }

            _footerRowByItemId[item.Id] = assignedRow;
            rowLastEnd[assignedRow] = end;
        }
    }

    /// <summary>
    /// Refreshes the index grouping rendered items by planner row.
    /// </summary>
    protected void UpdateRenderItemsByRow()
    {
        // Both indexes are rebuilt from _renderItems on each call. Items that have a row go by
        // RowIdentifier, and items without a row go only through their footer assignment.
        _renderItemsByRow.Clear();
        _renderItemsByFooterRow.Clear();
        var workingDictionary = new Dictionary<TRowIdentifier, List<RenderItemElementBase<TItem>>>();
        var footerDictionary = new Dictionary<int, List<RenderItemElementBase<TItem>>>();
        foreach (var renderItem in _renderItems.Values)
        {
            if (renderItem.Item.RowIdentifier != null)
            {
                if (!workingDictionary.TryGetValue(renderItem.Item.RowIdentifier.Value, out var itemsList))
                {
                    itemsList = [];
                    workingDictionary[renderItem.Item.RowIdentifier.Value] = itemsList;
                }
                itemsList.Add(renderItem);
            }
            else if (_footerRowByItemId.TryGetValue(renderItem.Item.Id, out int footerRowIndex))
            {
                if (!footerDictionary.TryGetValue(footerRowIndex, out var itemsList))
                {
                    itemsList = [];
                    footerDictionary[footerRowIndex] = itemsList;
                }
                itemsList.Add(renderItem);
            }
        }
        foreach (var pair in workingDictionary)
        {
            // The grouped lists are copied into arrays for the stored index.
            _renderItemsByRow[pair.Key] = [.. pair.Value];
        }
        foreach (var pair in footerDictionary)
        {
            _renderItemsByFooterRow[pair.Key] = [.. pair.Value];
        }
    }

    /// <summary>
    /// Refresh the Y coordinate cache for rows according to working flat rows.
    /// </summary>
    private void UpdateRowYCoordinatesCache()
    {
        // The cache is cleared first so rows that are no longer visible do not keep stale
        // coordinates.
        _rowYCoordinatesCache.Clear();
        EnumerateVisibleRowYCoordinate((row, yCoordinate) => _rowYCoordinatesCache[row.PlannerRowId] = yCoordinate);
    }

    /// <summary>
    /// Enumerates visibles rows along with their Y coordinates.
    /// </summary>
    /// <param name="action">Action to execute against each visible row.</param>
    private void EnumerateVisibleRowYCoordinate(Action<HexePlannerRow<TRowIdentifier>, int> action)
    {
        var workingConfiguration = _plannerActiveConfiguration.Get();
        // Every visible row has the same height, CellHeight, and rows are stacked in _visibleRows
        // order starting below the header.
        int y = _headerRowsHeight;
        foreach (var group in _visibleRows)
        {
            action(group, y);
            y += workingConfiguration.CellHeight;
        }
    }

    /// <summary>
    /// Helper method to compute disabled areas coordinates for the specific row identifier (rowY).
    /// </summary>
    /// <param name="rowY">Dictionary that contains the Y offset for each row identifier.</param>
    /// <param name="isRowInArea">A method used to determine if specified row is in or out of a disabled area.</param>
    /// <returns>A list of computed disabled areas.</returns>
    private List<DisabledArea> GetDisabledAreas(Dictionary<TRowIdentifier, int> rowY, Func<HexePlannerRow<TRowIdentifier>, bool> isRowInArea)
    {
        var disabledAreas = new List<DisabledArea>();

        int lastY = 0;

        // The run start is shared with the local function, so the state carries from one row to
        // the next within this call only.
        TRowIdentifier? rowStartId = default;
        void Action(HexePlannerRow<TRowIdentifier> row, int yCoordinate)
        {
            // Rows without a RowId are skipped entirely. They neither open nor close a disabled
            // run and do not move lastY.
            if (!(row.RowId is { } rowId))
            {
                return;
            }

            lastY = yCoordinate;
            var isInDisabledArea = isRowInArea(row);
            switch (isInDisabledArea)
            {
                // A run of consecutive in-area rows starts at the first matching row and is closed
                // by the first following row that is outside the area.
                case false when rowStartId != null:
                    ComplementDisabledAreas();
                    break;
                case true when rowStartId == null:
                    rowStartId = rowId;
                    break;
            }
        }

        // Closes the open run: its area goes from the top of its first row (rowY) down to lastY,
        // the top of the row that ended it.
        void ComplementDisabledAreas()
        {
            if (rowStartId is not { } startRowId)
            {
                return;
            }

            disabledAreas.Add(new DisabledArea
            {
                StartRowId = startRowId,
                Y = rowY[startRowId],
                Height = lastY - rowY[startRowId]
            });
            rowStartId = null;
        }

        EnumerateVisibleRowYCoordinate(Action);

        // lastY holds the top of the last identified row. Adding one cell height moves it to that
        // row's bottom so that a run reaching the last row is also closed.
        lastY += _plannerActiveConfiguration.Get().CellHeight;
        ComplementDisabledAreas();
        return disabledAreas;
    }

    #endregion
}
