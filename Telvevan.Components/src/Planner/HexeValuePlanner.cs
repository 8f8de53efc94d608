/*
 * Value planner: each item with a known row becomes a rectangle sized by its period and its row's
 * position, and is drawn as an SVG group. BuildItems builds the render items for a date period and
 * stores them in _renderItems by item id. The RenderItems fragment then reads them back and draws
 * a half-transparent rectangle, centred text on one or two lines, an optional secondary-color
 * corner triangle, an optional top bar and any icons. Whether a row is clickable is worked out
 * once per row and kept in _isClickableRowCache. That cache is emptied whenever the planner
 * configuration changes.
 */
using System.Diagnostics.CodeAnalysis;
using Telvevan.Common.Models;
using Telvevan.Components.Charts;
using Telvevan.Components.Filters;
using Telvevan.Components.Icons;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.Sidenav;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Filters;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Planner;

public class HexeValuePlanner
<
    TItem,
    TItemIdentifier,
    TRowIdentifier,
    TRowFilters,
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
    TRowFiltersSidenavContentComponent
> : HexePlannerComponentBase
    <TItem, TItemIdentifier, TRowIdentifier, TRowFilters, TRowFiltersSidenavContentComponent>
    where TItem : HexePlannerItemBase<TItemIdentifier, TRowIdentifier>
    where TRowIdentifier : struct
    where TRowFilters : class, ICloneableFilters<TRowFilters>, IDisplayableFilters
    where TRowFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TRowFilters>
{
    /// <summary>
    /// Keyed by row id; holds the Selection.FilterSelection result so the filter and row lookup run
    /// once per row until OnPlannerConfigurationChanged clears it.
    /// </summary>
    private readonly Dictionary<TRowIdentifier, bool> _isClickableRowCache = new();

    /// <summary>
    /// Side, in pixels, of the secondary-color triangle in the bottom-left corner of an item.
    /// </summary>
    private readonly int _barWidth = 8;

    public HexeValuePlanner(
        Services.Window.IHexeWindowService windowService,
        IWebAssemblyHostEnvironment environment,
        Shared.IClientApplicationConfiguration applicationConfiguration,
        IStringLocalizer<Translations> stringLocalizer,
        IDisplayableFiltersInformationBuilder displayableFiltersInformationBuilder,
        IHexeSidenavService sidenavService,
        IHexeIconProvider iconProvider
    )
    : base(windowService, environment, applicationConfiguration, stringLocalizer, displayableFiltersInformationBuilder, sidenavService, iconProvider)
    { }

    /// <summary>
    /// Items come from ItemsProvider for the period and current search text. An item is skipped if
    /// it has no row, its row has no y coordinate, or its horizontal coordinates are hidden.
    /// </summary>
    protected override void BuildItems(DateRange period)
    {
        // Read once so every item in this pass uses the same visualization, arrow length and cell
        // height.
        var plannerActiveConfiguration = _plannerActiveConfiguration.Get();
        var yCoordinatesByRowId = GetRowYCoordinatesByRowId();
        foreach (var item in ItemsProvider.GetItems(period, _currentSearchText.Get()))
        {
            if (!item.RowIdentifier.HasValue)
                continue;
            // An item whose row id is missing from the map has no vertical position, so it is not
            // drawn.
            if (!yCoordinatesByRowId.TryGetValue(item.RowIdentifier.Value, out int rowY))
                continue; // Ignore unexisting items
            var horizontalCoordinates = GetItemHorizontalCoordinates(item.Period);
            if (IsItemHidden(horizontalCoordinates))
                continue;
            // Background falls back to "transparent" and foreground to the theme body text as an
            // rgb(...) string. Secondary color may stay null, which later suppresses the corner
            // triangle.
            var renderItem = new RenderValueElement<TItem>
            {
                Item = item,
                OverflowStart = horizontalCoordinates.OverflowStart,
                OverflowEnd = horizontalCoordinates.OverflowEnd,
                BackgroundColor = item.GetPrimaryColor(_applicationConfiguration, plannerActiveConfiguration.ActiveVisualization) ?? "transparent",
                ForegroundColor = item.GetForegroundColor(_applicationConfiguration) ?? $"rgb({RenbetiaTheme.CURRENT.Palette.BodyTextRgb})",
                SecondaryColor = item.GetSecondaryColor(_applicationConfiguration, plannerActiveConfiguration.ActiveVisualization),
            };
            (var area, var visibleArea) = GetRenderItemAreas(horizontalCoordinates, 0, plannerActiveConfiguration.ArrowLength, rowY, plannerActiveConfiguration.CellHeight, 0, 0);
            // Areas come from the horizontal coordinates, arrow length, row y and cell height,
            // with zeros for the remaining offsets, so each item takes one cell height in its row.
            renderItem.Area = area;
            renderItem.VisibleArea = visibleArea;
            // The path key uses the visible width, with truncation on a side wherever the item
            // overflows that side of the view.
            renderItem.PathKey = new()
            {
                Length = renderItem.VisibleArea.Width,
                TruncateLeft = renderItem.OverflowStart,
                TruncateRight = renderItem.OverflowEnd,
            };
            // Here the rendered area is simply the full item area.
            renderItem.RenderItemArea = renderItem.Area;
            // Stored by item id, so a later item with the same id replaces the earlier one.
            _renderItems[renderItem.Item.Id] = renderItem;
        }
    }
    /// <summary>
    /// Cached clickability depends on Configuration.Selection, so it is dropped whenever the
    /// configuration changes.
    /// </summary>
    protected override void OnPlannerConfigurationChanged()
    {
        base.OnPlannerConfigurationChanged();
        _isClickableRowCache.Clear();
    }
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        base.BuildRenderTree(__builder);
    }
    /// <summary>
    /// Emits one SVG g element per render item, keyed by item id.
    /// </summary>
    private protected override Microsoft.AspNetCore.Components.RenderFragment RenderItems => __builder =>
    {
        var configuration = _plannerActiveConfiguration.Get();
        foreach (RenderItemElementBase<TItem> renderItem in _renderItems.Values)
        {
            if (!renderItem.Item.RowIdentifier.HasValue)
                continue;
            // Text is anchored half a cell from the visible area's top-left corner and centred by
            // text-anchor middle. For example, VisibleArea.X 100 and _halfCellWidth 40 give x 140.
            var x = _halfCellWidth + renderItem.VisibleArea.X;
            var y = _halfCellHeight + renderItem.VisibleArea.Y;
            // Whether secondary text exists chooses between the two-line and the one-line text
            // layout.
            string? secondaryText = renderItem.Item.GetSecondaryText(_applicationConfiguration, configuration.ActiveVisualization);
            if (!_isClickableRowCache.TryGetValue(renderItem.Item.RowIdentifier.Value, out var isRowClickable))
            {
                // On a cache miss, the first visible row whose RowId equals the item's row is
                // passed to the selection filter.
                var renderRow = _visibleRows
                    .Where(row => row.RowId.HasValue)
                    .FirstOrDefault(row => EqualityComparer<TRowIdentifier>.Default.Equals(row.RowId!.Value, renderItem.Item.RowIdentifier.Value));
                // With no FilterSelection every row is clickable; otherwise the filter's result
                // decides.
                isRowClickable = Configuration.Selection.FilterSelection is null || Configuration.Selection.FilterSelection.Invoke(renderRow!);
                _isClickableRowCache[renderItem.Item.RowIdentifier.Value] = isRowClickable;
            }
            __builder.OpenElement(0, "g");
            // The clickable class is set only when no context menu item is active and the row is
            // clickable. A null value leaves the attribute out.
            __builder.AddAttribute(1, "class", _contextMenuItem is null && isRowClickable ? "clickable-item-group" : null);
            // Keying by item id lets Blazor diffing match each group to the same item across
            // renders.
            __builder.SetKey(renderItem.Item.Id);
            __builder.OpenElement(2, "rect");
            __builder.AddAttribute(3, "x", ChartHelper.FormatNumber(renderItem.VisibleArea.X));
            __builder.AddAttribute(4, "y", ChartHelper.FormatNumber(renderItem.VisibleArea.Y));
            // X, Y and width use the visible area while height uses the full area.
            __builder.AddAttribute(5, "width", renderItem.VisibleArea.Width);
            // Height comes from the full area, not the visible one.
            __builder.AddAttribute(6, "height", renderItem.Area.Height);
            __builder.AddAttribute(7, "fill", renderItem.BackgroundColor ?? "transparent");
            // The fill is drawn at half opacity.
            __builder.AddAttribute(8, "fill-opacity", "0.5");
            __builder.CloseElement();

            // Primary text
            if (!string.IsNullOrEmpty(secondaryText))
            {
                // Two-line layout: the primary text at y+1 in 12.5px, then the secondary text at
                // y+16 in 10px dark gray. With y 30 they sit at 31 and 46.
                __builder.OpenElement(9, "text");
                __builder.AddAttribute(10, "x", ChartHelper.FormatNumber(x));
                __builder.AddAttribute(11, "y", ChartHelper.FormatNumber(y + 1));
                __builder.AddAttribute(12, "fill", renderItem.ForegroundColor);
                __builder.AddAttribute(13, "style", "text-anchor: middle; font-size: 12.5px");
                __builder.AddContent(14, renderItem.Item.GetPrimaryText(_applicationConfiguration, configuration.ActiveVisualization));
                __builder.CloseElement();

                // Secondary text
                __builder.AddMarkupContent(15, "\r\n\r\n                        ");
                __builder.OpenElement(16, "text");
                __builder.AddAttribute(17, "x", ChartHelper.FormatNumber(x));
                __builder.AddAttribute(18, "y", ChartHelper.FormatNumber(y + 16));
                __builder.AddAttribute(19, "fill", RenbetiaTheme.CURRENT.Palette.GrayDark3);
                __builder.AddAttribute(20, "style", "text-anchor: middle; font-size: 10px");
                __builder.AddContent(21, renderItem.Item.GetSecondaryText(_applicationConfiguration, configuration.ActiveVisualization));
                __builder.CloseElement();
            }
            else
            {
                // No secondary text
                __builder.OpenElement(22, "text");
                __builder.AddAttribute(23, "x", ChartHelper.FormatNumber(x));
                __builder.AddAttribute(24, "y", ChartHelper.FormatNumber(y + 5));
                __builder.AddAttribute(25, "fill", renderItem.ForegroundColor);
                __builder.AddAttribute(26, "style", "text-anchor: middle; font-size: 12.5px");
                __builder.AddContent(27, renderItem.Item.GetPrimaryText(_applicationConfiguration, configuration.ActiveVisualization));
                __builder.CloseElement();
            }

            // Secondary color
            if (!string.IsNullOrEmpty(renderItem.SecondaryColor))
            {
                // The points form a right triangle with legs of _barWidth. It is moved to the
                // bottom-left corner: Y 20, height 40 and _barWidth 8 put its top at 52.
                __builder.OpenElement(28, "polygon");
                __builder.AddAttribute(29, "points", $"0,{_barWidth} {_barWidth},{_barWidth} 0,0");
                __builder.AddAttribute(30, "fill", renderItem.SecondaryColor);
                __builder.AddAttribute(31, "style", $"transform: translate({renderItem.VisibleArea.X}px, {renderItem.VisibleArea.Y + renderItem.Area.Height - _barWidth}px)");
                __builder.CloseElement();
            }

            // Top bar color
            var topBarColor = renderItem.Item.GetTopBarColor(_applicationConfiguration);
            if (!string.IsNullOrEmpty(topBarColor))
            {
                // A 4px bar across the visible width at the item's top edge, drawn only when a
                // top-bar color is given.
                __builder.OpenElement(32, "rect");
                __builder.AddAttribute(33, "x", ChartHelper.FormatNumber(renderItem.VisibleArea.X));
                __builder.AddAttribute(34, "y", ChartHelper.FormatNumber(renderItem.VisibleArea.Y));
                __builder.AddAttribute(35, "width", renderItem.VisibleArea.Width);
                __builder.AddAttribute(36, "height", "4");
                __builder.AddAttribute(37, "fill", topBarColor);
                __builder.CloseElement();
            }

            // Icons
            foreach (var icon in renderItem.Item.GetIcons(_applicationConfiguration))
            {
                // End icons sit 16px left of the visible right edge, all others 2px in from the
                // left. X 100 and width 80 give 164 or 102, with y at VisibleArea.Y+18.
                var iconX = icon.Position == HexePlannerItemIconPosition.End
                    ? renderItem.VisibleArea.X + renderItem.VisibleArea.Width - 16
                    : renderItem.VisibleArea.X + 2;
                __builder.OpenComponent<HexeSvgIcon>(38);
                __builder.AddComponentParameter(39, "X", (double)iconX);
                __builder.AddComponentParameter(40, "Y", (double)(renderItem.VisibleArea.Y + 18));
                __builder.AddComponentParameter(41, "Icon", icon.Icon);
                __builder.AddComponentParameter(42, "Style", "font-size: 14px; fill: " + (icon.Color ?? RenbetiaTheme.CURRENT.Palette.GrayDark4));
                // Each icon component is keyed by its icon object.
                __builder.SetKey(icon);
                __builder.CloseComponent();
            }

            // Closes the item's g element.
            __builder.CloseElement();
        }
    };
}
