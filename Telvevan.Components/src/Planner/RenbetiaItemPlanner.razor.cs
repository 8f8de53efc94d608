/*
 * Draws planner items as arrow-shaped SVG bars. BuildItems places each item from the items
 * provider in a row or footer row, picks its fill and contrasting text colors, and stores a
 * RenderItemElement keyed by item id. RenderItems then turns those stored elements into SVG groups
 * with paths, clip paths, labels, an optional split mark and a drag ghost. Arrow outlines depend
 * only on visible width, the two overflow flags and the active planner configuration, so
 * ArrowRightCommand and GeneratePolygonPath build them once and share them through
 * _elementPathCache, which is emptied whenever the configuration changes. Rendering reads that
 * cache by each element's PathKey, so BuildItems must have run since the last configuration
 * change.
 */
using System.Drawing;
using System.Text;
using CommunityToolkit.HighPerformance;
using Telvevan.Common.Helpers;
using Telvevan.Common.Models;
using Telvevan.MVVM.Filters;
using Telvevan.Components.Filters;
using Telvevan.Components.Icons;
using Telvevan.Components.Services.Sidenav;
using Telvevan.Components.Services.Window;
using Telvevan.Components.Shared;
using Telvevan.Components.Resources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Localization;
using System.Buffers.Text;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using CommunityToolkit.HighPerformance.Buffers;

namespace Telvevan.Components.Planner;

/// <summary>
/// Generic planner that renders items as right-pointing arrows; the DynamicallyAccessedMembers
/// attribute tells the trimmer to keep every member of the sidenav content component type.
/// </summary>
public class RenbetiaItemPlanner<TItem, TItemIdentifier, TRowIdentifier, TRowFilters, [System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All)] TRowFiltersSidenavContentComponent>
            : HexePlannerComponentBase<TItem, TItemIdentifier, TRowIdentifier, TRowFilters, TRowFiltersSidenavContentComponent>
            where TItem : HexePlannerItemBase<TItemIdentifier, TRowIdentifier>
            where TRowIdentifier : struct
            where TRowFilters : class, ICloneableFilters<TRowFilters>, IDisplayableFilters
            where TRowFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TRowFilters>
{
    /// <summary>
    /// Maps a background color string to the contrasting text color ColorHelper picks for it, so
    /// each distinct color is computed once; nothing in this class clears it, so entries persist
    /// across builds and configuration changes.
    /// </summary>
    private readonly Dictionary<string, string> _backgroundToForegroundColorCache = [];
    /// <summary>
    /// Arrow outlines shared by all items with the same visible width and overflow flags. The key
    /// holds neither arrow length, smoothing radius nor height, which come from the planner
    /// configuration, so the cache is cleared in OnPlannerConfigurationChanged.
    /// </summary>
    private readonly Dictionary<RenderItemElementPathKey, RenderItemElementPath> _elementPathCache = [];
    
    /// <summary>
    /// Scratch buffer used by both ArrowRightCommand and GeneratePolygonPath; each clears it on
    /// entry and returns ToString, so a returned string stays valid after the next call reuses the
    /// buffer.
    /// </summary>
    private readonly StringBuilder _pathBuilder = new();

    public RenbetiaItemPlanner(IHexeWindowService windowService,
        IWebAssemblyHostEnvironment environment,
        IClientApplicationConfiguration applicationConfiguration,
        IStringLocalizer<Translations> stringLocalizer,
        IDisplayableFiltersInformationBuilder displayableFiltersInformationBuilder,
        IHexeSidenavService sidenavService,
        IHexeIconProvider iconProvider) : base(windowService, environment, applicationConfiguration, stringLocalizer, displayableFiltersInformationBuilder, sidenavService, iconProvider)
    {
    }

    /// <summary>
    /// Rebuilds _renderItems for the period. Footer rows are assigned first over the whole item
    /// array; then each item gets a Y coordinate from its row or footer row, horizontal
    /// coordinates, colors and a cached outline whose polygon is shifted into absolute coordinates.
    /// Items with an unknown row, no footer row or hidden coordinates are skipped, and a repeated
    /// item id overwrites the earlier entry.
    /// </summary>
    protected override void BuildItems(DateRange period)
    {
        var plannerConfiguration = _plannerActiveConfiguration.Get();
        var itemHorizontalOffset = GetItemHorizontalOffset();
        var rowIdentifierToRowYCoordinates = GetRowYCoordinatesByRowId();

        // Materialized once because the items are walked twice, by ComputeFooterRowAssignment and
        // by the loop below.
        var itemsToRender = ItemsProvider.GetItems(period, _currentSearchText.Get()).ToArray();
        ComputeFooterRowAssignment(itemsToRender);

        foreach ( var item in itemsToRender )
        {
            int rowYCoordinate;
            
            // Items with a row identifier go in that row; a row missing from the lookup skips the
            // item instead of failing.
            if ( item.RowIdentifier is { } rid )
            {
                if ( !rowIdentifierToRowYCoordinates.TryGetValue(rid, out var regularRowYCoordinate) )
                    continue;

                rowYCoordinate = regularRowYCoordinate;
            }
            else if ( TryGetFooterRow(item.Id, out var footerRowIndex) )
            {
                rowYCoordinate = GetFooterRowYCoordinate(footerRowIndex);
            }
            else
            {
                continue;
            }

            var horizontalCoordinates = GetItemHorizontalCoordinates(item.Period);

            if ( IsItemHidden(horizontalCoordinates) )
                continue;

            // Gray from the current theme palette stands in when the item supplies no primary
            // color.
            var primaryColor = item.GetPrimaryColor(_applicationConfiguration, plannerConfiguration.ActiveVisualization) ?? RenbetiaTheme.CURRENT.Palette.Gray;
            var itemColor = item.GetForegroundColor(_applicationConfiguration);

            // An explicit foreground color from the item wins; otherwise the contrast color is
            // read from the cache or computed by ColorHelper from the primary color with black and
            // white as candidates. On a miss TryGetValue sets itemColor to null, which the
            // assignment below replaces.
            if ( string.IsNullOrEmpty(itemColor) && !_backgroundToForegroundColorCache.TryGetValue(primaryColor, out itemColor) )
            {
                itemColor = ColorHelper.GetForegroundColorFromBackground(primaryColor, "#000000", "#ffffff");
                _backgroundToForegroundColorCache[primaryColor] = itemColor;
            }
            
            var secondaryColor = item.GetSecondaryColor(_applicationConfiguration, plannerConfiguration.ActiveVisualization);
            // Defaults to the primary text color, which stays when the secondary color is empty or
            // equal to the primary one; otherwise a cached or computed contrast color for the
            // secondary background replaces it, even when the item supplied its own foreground
            // color.
            var secondaryColorItemColor = itemColor;
            
            if ( secondaryColor != primaryColor && !string.IsNullOrEmpty(secondaryColor) 
                                                && !_backgroundToForegroundColorCache.TryGetValue(secondaryColor, out secondaryColorItemColor) )
            {
                secondaryColorItemColor = ColorHelper.GetForegroundColorFromBackground(secondaryColor, "#000000", "#ffffff");
                _backgroundToForegroundColorCache[secondaryColor] = secondaryColorItemColor;
            }

            // Only the visible rectangle's width and height shape the cached outline; its X and Y
            // position the item.
            var (rectangleArea, rectangleVisibleArea) = GetRenderItemAreas(horizontalCoordinates, itemHorizontalOffset, plannerConfiguration.ArrowLength, rowYCoordinate, plannerConfiguration.CellHeight);

            // Paths are shared across items with the same key, so their polygon sits at the origin
            // and is offset by the visible area's X and Y below; a vertex (0, 0) with a visible
            // area at (120, 40) becomes (120, 40).
            var path = GetOrAddPathFromCache(horizontalCoordinates, rectangleVisibleArea, out var pathKey);
            
            _renderItems[item.Id] = new RenderItemElement<TItem>()
            {
                Item = item,
                OverflowStart = horizontalCoordinates.OverflowStart,
                OverflowEnd = horizontalCoordinates.OverflowEnd,
                BackgroundColor = primaryColor,
                ForegroundColor = itemColor,
                SecondaryColor = secondaryColor,
                SecondaryForegroundColor = secondaryColorItemColor,
                Area = rectangleArea,
                VisibleArea = rectangleVisibleArea,
                PathKey = pathKey,
                RenderItemPolygon = path.Polygon
                    .Select(point => new PointF(point.X + rectangleVisibleArea.X, point.Y + rectangleVisibleArea.Y))
                    .ToArray()
            };
        }
    }

    /// <summary>
    /// Arrow length, smoothing radius and cell height are baked into cached paths but absent from
    /// their key, so without this the old shapes would be reused after a configuration change.
    /// </summary>
    protected override void OnPlannerConfigurationChanged()
    {
        _elementPathCache.Clear();
    }

    /// <summary>
    /// Returns the outline for the drag ghost, or null when nothing is dragged or the split part is
    /// outside the viewport. An unsplit drag reuses the path cached for its render item, which
    /// needs that key still in the cache; a split part gets a path for its own period.
    /// </summary>
    private RenderItemElementPath? GetDragItemPath()
    {
        if ( _dragAttachedItem == null )
        {
            return null;
        }

        if ( _dragAttachedItem.SplitPartPeriod is null )
        {
            return _elementPathCache[_dragAttachedItem.RenderItem.PathKey];
        }
        
        var horizontalCoordinates = GetItemHorizontalCoordinates(_dragAttachedItem.SplitPartPeriod);

        if ( IsItemHidden(horizontalCoordinates) )
            return null;

        var plannerConfiguration = _plannerActiveConfiguration.Get();
        var itemHorizontalOffset = GetItemHorizontalOffset();

        // A row Y of 0 is enough because only the width and height of the visible area feed the
        // path, which is drawn at the origin.
        var (_, rectangleVisibleArea) = GetRenderItemAreas(horizontalCoordinates, itemHorizontalOffset, plannerConfiguration.ArrowLength, 0, plannerConfiguration.CellHeight);

        return GetOrAddPathFromCache(horizontalCoordinates, rectangleVisibleArea, out _);
    }

    /// <summary>
    /// Builds the key from visible width and the two overflow flags and, on a miss, generates the
    /// smoothed outline, an inset clipping outline and the raw polygon once for that key. Height is
    /// not part of the key, so visible areas that differ only in height share one entry.
    /// </summary>
    private RenderItemElementPath GetOrAddPathFromCache(HorizontalCoordinates itemHorizontalCoordinates, Rectangle renderItemVisibleArea, out RenderItemElementPathKey pathKey)
    {
        pathKey = new RenderItemElementPathKey()
        {
            Length = renderItemVisibleArea.Width, 
            TruncateLeft = itemHorizontalCoordinates.OverflowStart, 
            TruncateRight = itemHorizontalCoordinates.OverflowEnd
        };
        
        if ( !_elementPathCache.ContainsKey(pathKey) )
        {
            var plannerConfiguration = _plannerActiveConfiguration.Get();

            var svgElementRenderPath = ArrowRightCommand(0, 
                0, 
                renderItemVisibleArea.Width, 
                renderItemVisibleArea.Height, 
                plannerConfiguration.ArrowLength, 
                plannerConfiguration.ArrowSmoothRadius, 
                itemHorizontalCoordinates.OverflowStart, 
                itemHorizontalCoordinates.OverflowEnd,
                out var polygon
            );

            // The clip polygon moves vertices in the left half 3 pixels right and the rest 5
            // pixels left, giving text a margin inside the arrow; with width 100, top-left (0, 0)
            // becomes (3, 0) and a right apex at (100, 10) becomes (95, 10).
            var halfWidth = (float)renderItemVisibleArea.Width / 2;
            var polygonClip = new List<PointF>();
            
            polygonClip.AddRange(polygon.Select(point => new PointF(point.X < halfWidth ? point.X + 3 : point.X - 5, point.Y)));

            // GeneratePolygonPath clears the shared builder, which is harmless here because
            // ArrowRightCommand has already returned its string.
            _elementPathCache[pathKey] = new RenderItemElementPath
            {
                SvgElementRenderPath = svgElementRenderPath,
                SvgElementClippingPath = GeneratePolygonPath(polygonClip),
                Polygon = polygon.ToArray()
            };
        }

        return _elementPathCache[pathKey];
    }

    /// <summary>
    /// Generates SVG path of right arrow with optional truncated sides. When overflowStart/End is true the respective side of falling triangle not rendered.
    /// </summary>
    /// <param name="x1">X start coordinate.</param>
    /// <param name="y1">Y start coordinate.</param>
    /// <param name="x2">X end coordinate.</param>
    /// <param name="y2">Y end coordinate.</param>
    /// <param name="arrowLength">Right falling triangle arrow length.</param>
    /// <param name="smoothRadius">Apex smoothing radius in pixels.</param>
    /// <param name="truncateLeft">Whether the left triangle side is not rendered.</param>
    /// <param name="truncateRight">Whether the right triangle side is not rendered.</param>
    /// <param name="polygon">Unsmoothed vertices of the arrow.</param>
    /// <returns>SVG path string of straight right falling triangle arrow.</returns>
    internal string ArrowRightCommand(float x1, float y1, float x2, float y2, float arrowLength, float smoothRadius, bool truncateLeft, bool truncateRight, out List<PointF> polygon)
    {
        // Cap radius so the control-point pull never exceeds half the arrow width
        smoothRadius = Math.Min(smoothRadius, arrowLength / 2f);

        // After the cap, an arrowLength of 0 or less also makes smoothRadius 0 or less, so a flat
        // rectangle always takes the unsmoothed branch below; a radius of 4 with arrow length 6
        // becomes 3.
        float arrowHeight = y2 - y1;
        // Left width stays arrowLength even when truncateLeft is set; it only affects leftApex,
        // which is then left out of both the polygon and the smoothed path.
        float leftTriangleWidth = arrowLength;
        float rightTriangleWidth = arrowLength;
        
        // A truncated right end is squared off by moving both right corners out to x2.
        if ( truncateRight )
        {
            rightTriangleWidth = 0;
        }

        // Without an arrow both ends are flat, leaving a four-vertex rectangle.
        if ( arrowLength <= 0 )
        {
            leftTriangleWidth = 0;
            rightTriangleWidth = 0;
            truncateLeft = true;
            truncateRight = true;
        }
        
        // Logical (unsmoothed) vertices – 6-point polygon
        var topRightCorner = new PointF(x2 - rightTriangleWidth, y1);
        // The right apex points outward at mid-height, while leftApex sits arrowLength inside x1
        // and cuts a notch into the left end.
        var rightApex = new PointF(x2, y1 + arrowHeight / 2);
        var bottomRightCorner = new PointF(x2 - rightTriangleWidth, y2);
        var bottomLeftCorner = new PointF(x1, y2);
        var leftApex = new PointF(x1 + leftTriangleWidth, y1 + arrowHeight / 2);
        var topLeftCorner = new PointF(x1, y1);

        // Vertices run clockwise in SVG's downward-Y space, starting at top-right, and number 4 to
        // 6 depending on which apexes are kept; this list is returned unsmoothed.
        polygon =  [ topRightCorner ];

        if ( !truncateRight )
        {
            polygon.Add(rightApex);
        }
        
        polygon.Add(bottomRightCorner);
        polygon.Add(bottomLeftCorner);
        
        if ( !truncateLeft )
        {
            polygon.Add(leftApex);
        }
        
        polygon.Add(topLeftCorner);
 
        // With no radius the outline is the plain polygon with sharp corners.
        if ( smoothRadius <= 0 )
            return GeneratePolygonPath(polygon);

        // Compute the incoming angle at each slanted apex
        var angle = Math.Atan(arrowLength / ((double)arrowHeight / 2));
        // angle is the slant's tilt from vertical, atan(arrowLength / half height), and
        // remainingPathAngle is its tilt from horizontal; with arrowLength 10 and height 20 both
        // are π/4. In SVG's downward-Y frame remainingPathAngle is the direction from the
        // top-right corner down to the right apex.
        var remainingPathAngle = Math.PI / 2 - angle;
        // Cleared only after the early return, because GeneratePolygonPath clears the builder
        // itself.
        _pathBuilder.Clear();

        // Helper: returns a point pulled radius pixels from the given vertex along the given angle
        PointF Arc(double angle, PointF apex) =>
            new PointF(
                (float)(apex.X + smoothRadius * Math.Cos(angle)),
                (float)(apex.Y + smoothRadius * Math.Sin(angle))
            );

        // Helper: appends L(start) + Q(apex, end), apex is the original vertex used as control point
        void AppendSmoothedCurve(PointF startPoint, PointF apex, PointF endPoint)
        {
            // Each corner is a straight line to a point smoothRadius before the vertex, then a
            // quadratic Bézier with the vertex as control point, so the curve rounds the corner
            // without passing through it.
            _pathBuilder.Append($"L {FormatPoint(startPoint)} ");
            _pathBuilder.Append($"Q {FormatPoint(apex)} {FormatPoint(endPoint)} ");
        }

        // ------------------------------------------------------------------
        // Traverse polygon clockwise: TL → TR → R → BR → BL → L
        // ------------------------------------------------------------------

        // Start from top-left corner (arc goes toward the top edge = angle 0)
        var topLeftOut = Arc(0, topLeftCorner);
        // topLeftOut lies smoothRadius right of the top-left corner and is also where the last
        // curve ends, so the outline closes exactly where it starts.
        _pathBuilder.Append($"M {FormatPoint(topLeftOut)} ");

        // Direction of the top-right corner's outgoing edge: down the slant toward the right apex,
        // or straight down (π/2) when the right end is truncated and that edge is vertical.
        var rightApexFallbackFactor = remainingPathAngle;
        
        if ( truncateRight )
        {
            rightApexFallbackFactor = Math.PI / 2;
        }
        
        // Top-right corner
        var topRightArcStart = new PointF(topRightCorner.X - smoothRadius, topRightCorner.Y);
        var topRightArcEnd = Arc(rightApexFallbackFactor, topRightCorner);
        AppendSmoothedCurve(topRightArcStart, topRightCorner, topRightArcEnd);

        // Right apex
        if ( !truncateRight )
        {
            // The start point lies up-left along the edge back to the top-right corner, and the
            // end point lies down-left along the edge to the bottom-right corner; with angle π/4
            // these are -3π/4 and 3π/4.
            var angleRadian = -(Math.PI / 2 + angle);
            var angleRadianEnd = Math.PI / 2 + angle;

            var rightApexCurveStart = Arc(angleRadian, rightApex);
            var rightApexCurveEnd = Arc(angleRadianEnd, rightApex);

            AppendSmoothedCurve(rightApexCurveStart, rightApex, rightApexCurveEnd);
        }

        // Bottom-right corner
        var bottomRightFallbackFactor = -remainingPathAngle;
        
        // The bottom-right corner is reached from the apex above-right, so its curve starts up
        // that slant (-remainingPathAngle), or straight up (-π/2) on a truncated end, and ends
        // smoothRadius to the left along the bottom edge.
        if ( truncateRight )
        {
            bottomRightFallbackFactor = -Math.PI / 2;
        }

        var bottomRightArcEnd = new PointF(bottomRightCorner.X - smoothRadius, bottomRightCorner.Y);
        var bottomRightArcStart = Arc(bottomRightFallbackFactor, bottomRightCorner);
        AppendSmoothedCurve(bottomRightArcStart, bottomRightCorner, bottomRightArcEnd);
        
        // Bottom-left corner
        var bottomLeftFallbackFactor = -remainingPathAngle;
        
        // The bottom-left corner leaves up the lower slant toward leftApex, or straight up when
        // the left end is flat.
        if ( truncateLeft )
        {
            bottomLeftFallbackFactor = -Math.PI / 2;
        }
        
        var bottomLeftArcStart = new PointF(x1 + smoothRadius, y2);
        var bottomLeftArcEnd = Arc(bottomLeftFallbackFactor, bottomLeftCorner);
        AppendSmoothedCurve(bottomLeftArcStart, bottomLeftCorner, bottomLeftArcEnd);

        // Left apex
        if ( !truncateLeft )
        {
            // The start lies down-left toward the bottom-left corner and the end up-left toward
            // the top-left corner, mirroring the right apex with the notch opening to the left.
            var bottomLeftCurveStart = Arc(Math.PI / 2 + angle, leftApex);
            var bottomLeftCurveEnd = Arc(-(Math.PI / 2 + angle), leftApex);
            AppendSmoothedCurve(bottomLeftCurveStart, leftApex, bottomLeftCurveEnd);
        }
        
        // Top-left corner
        var topLeftFallbackFactor = remainingPathAngle;
        
        // The last curve comes in along the upper slant from leftApex, down-right of the corner,
        // or straight down on a flat end, and closes at topLeftOut.
        if ( truncateLeft )
        {
            topLeftFallbackFactor = Math.PI / 2;
        }

        var topLeftArcStart = Arc(topLeftFallbackFactor, topLeftCorner);
        AppendSmoothedCurve(topLeftArcStart, topLeftCorner, topLeftOut);

        // Z closes the subpath; the last Q already ends on the starting point.
        _pathBuilder.Append(" Z");
        return _pathBuilder.ToString();
    }

    /// <summary>
    /// Generates SVG path of polygon.
    /// </summary>
    /// <param name="polygon">collection of vertices of polygon</param>
    /// <returns>SVG path string of polygon.</returns>
    internal string GeneratePolygonPath(IEnumerable<PointF> polygon)
    {
        // Resets the shared builder, so any earlier ArrowRightCommand result must already be a
        // string.
        _pathBuilder.Clear();
        // Under the SVG path grammar, coordinate pairs after the single M are implicit line-to
        // commands; an empty sequence yields a path with no coordinates.
        _pathBuilder.Append("M ");

        foreach ( var point in polygon )
        {
            _pathBuilder.Append(FormatPoint(point)).Append(' ');
        }
        
        _pathBuilder.Append(" Z");
        return _pathBuilder.ToString();
    }

    /// <summary>
    /// Emits one SVG group per stored render item, then the drag ghost last so it paints above all
    /// items. Items are drawn at the origin inside a translated group, so the position-independent
    /// cached paths can be reused; each cache lookup needs the element's PathKey, which holds when
    /// BuildItems has run since the last configuration change.
    /// </summary>
    private protected override RenderFragment RenderItems => builder =>
    {
        var plannerConfiguration = _plannerActiveConfiguration.Get();
        var splitView = _isSingleLineMode.Get();
        // While a context menu item is set the group gets no class; otherwise it is marked
        // draggable or only clickable.
        var dragGroupClass = _contextMenuItem is null
            ? IsDragEnabled() ? "draggable-item-group" : "clickable-item-group"
            : null;

        foreach ( var item in _renderItems.Values )
        {
            // Primary-text offset: past arrow only when segment starts at the item's left edge
            var primaryTextXOffset = !item.OverflowStart ? plannerConfiguration.ArrowLength : 0;
            // Text is centred at half the usable height in single-line mode and at a quarter in
            // two-line mode; with CellHeight 40 that gives 18 or 9.
            var primaryTextYOffset = (int)Math.Round((plannerConfiguration.CellHeight - 4) / (splitView ? 2f : 4f));

            var dragDisabled = IsDragEnabled() && !item.Item.IsItemDraggable() ? "drag-disabled" : null;
            // Items are muted only while some items are linked and this one is not highlighted.
            var dimmed = !item.IsHighlighted && _linkedItems.Count > 0 ? "muted" : null;

            builder.OpenElement(0, "g");
            builder.AddAttribute(1, "class", dragGroupClass);
            builder.AddAttribute(2, "transform", $"translate({item.VisibleArea.X}, {item.VisibleArea.Y})");
            // Keying by item id lets Blazor's diff match groups across renders even when
            // _renderItems changes order.
            builder.SetKey(item.Item.Id);

            // clip-in uses the inset polygon to keep labels off the arrow edges, and clip-out uses
            // the full outline to cut the secondary color band to the arrow shape; both ids
            // include the item id so they stay unique on the page.
            builder.OpenElement(3, "defs");
            builder.OpenElement(4, "clipPath");
            builder.AddAttribute(5, "id", $"clip-in-{item.Id}");
            builder.OpenElement(6, "path");
            builder.AddAttribute(7, "d", _elementPathCache[item.PathKey].SvgElementClippingPath);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(8, "clipPath");
            builder.AddAttribute(9, "id", $"clip-out-{item.Id}");
            builder.OpenElement(10, "path");
            builder.AddAttribute(11, "d", _elementPathCache[item.PathKey].SvgElementRenderPath);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(12, "path");
            builder.AddAttribute(13, "d", _elementPathCache[item.PathKey].SvgElementRenderPath);
            builder.AddAttribute(14, "class", $"render-item {dragDisabled} {dimmed} {(item.IsHighlighted ? "highlighted" : null)}");
            builder.AddAttribute(15, "fill", item.BackgroundColor);
            builder.CloseElement();

            // A secondary color fills the lower half of the visible area, clipped to the arrow, so
            // the item shows two horizontal bands.
            if ( !string.IsNullOrEmpty(item.SecondaryColor) )
            {
                builder.OpenElement(16, "rect");
                builder.AddAttribute(17, "x", "0");
                builder.AddAttribute(18, "y", item.VisibleArea.Height / 2);
                builder.AddAttribute(19, "width", item.VisibleArea.Width);
                builder.AddAttribute(20, "height", item.VisibleArea.Height / 2);
                builder.AddAttribute(21, "fill", item.SecondaryColor);
                builder.AddAttribute(22, "class", $"render-item-secondary-color {dragDisabled} {dimmed}");
                builder.AddAttribute(23, "clip-path", $"url(#clip-out-{item.Id})");
                builder.CloseElement();
            }

            builder.OpenElement(24, "text");
            builder.AddAttribute(25, "x", primaryTextXOffset + 5);
            builder.AddAttribute(26, "y", primaryTextYOffset + (splitView ? 0 : 1));
            builder.AddAttribute(27, "dominant-baseline", "middle");
            builder.AddAttribute(28, "class", "render-item-primary-text");
            // Appends a two-digit hex alpha to the color, which forms an eight-digit hex color
            // when the foreground is a six-digit hex value such as the black and white passed to
            // ColorHelper.
            builder.AddAttribute(29, "style", $"fill: {item.ForegroundColor}E9");
            builder.AddAttribute(30, "clip-path", $"url(#clip-in-{item.Id})");
            builder.AddContent(31, item.Item.GetPrimaryText(_applicationConfiguration, plannerConfiguration.ActiveVisualization));
            builder.CloseElement();

            // The second line appears only in two-line mode, half a cell below the first.
            if ( !splitView )
            {
                builder.OpenElement(32, "text");
                builder.AddAttribute(33, "x", primaryTextXOffset + 5);
                builder.AddAttribute(34, "y", primaryTextYOffset + (_halfCellHeight - 2));
                builder.AddAttribute(35, "dominant-baseline", "middle");
                builder.AddAttribute(36, "class", "render-item-secondary-text");
                builder.AddAttribute(37, "style", $"fill: {item.SecondaryForegroundColor}C4");
                builder.AddAttribute(38, "clip-path", $"url(#clip-in-{item.Id})");
                builder.AddContent(39, item.Item.GetSecondaryText(_applicationConfiguration, plannerConfiguration.ActiveVisualization));
                builder.CloseElement();
            }

            // The item group closes before the split mark, so the mark below is not translated and
            // uses absolute coordinates from VisibleArea.
            builder.CloseElement();

            // The split mark is drawn only on the item whose id matches the mark's render item,
            // and only when a date is set.
            if ( _splitMarkData.Date is not null && _splitMarkData.RenderItem != null &&
                 EqualityComparer<TItemIdentifier>.Default.Equals(_splitMarkData.RenderItem.Item.Id, item.Item.Id) )
            {
                var posX = GetDateXPosition(_splitMarkData.Date.Value);

                builder.OpenElement(40, "g");
                builder.AddAttribute(41, "class", _splitMarkData.IsPlaced ? "split-mark-placed" : "split-mark-unplaced");

                // A vertical line spans the item height at the split date's X; pointer-events none
                // keeps it from catching clicks on the item.
                builder.OpenElement(42, "line");
                builder.AddAttribute(43, "class", "split-mark-line");
                builder.AddAttribute(44, "x1", posX);
                builder.AddAttribute(45, "y1", item.VisibleArea.Y);
                builder.AddAttribute(46, "x2", posX);
                builder.AddAttribute(47, "y2", item.VisibleArea.Y + item.VisibleArea.Height);
                builder.AddAttribute(48, "stroke-width", "2");
                builder.AddAttribute(49, "pointer-events", "none");
                builder.CloseElement();

                builder.OpenElement(50, "circle");
                builder.AddAttribute(51, "r", "5");
                builder.AddAttribute(52, "cx", posX);
                builder.AddAttribute(53, "cy", item.VisibleArea.Y + item.VisibleArea.Height / 2);
                builder.AddAttribute(54, "fill", item.BackgroundColor);
                builder.CloseElement();

                // The icon sits 9 pixels left of and below the circle centre.
                builder.OpenComponent<HexeSvgIcon>(55);
                builder.AddComponentParameter(56, "X", (double)(posX - 9));
                builder.AddComponentParameter(57, "Y", (double)(item.VisibleArea.Y + item.VisibleArea.Height / 2 + 9));
                builder.AddComponentParameter(58, "Icon", new HexeIconName(HexeWellKnownIconType.ArrowRight));
                builder.AddComponentParameter(59, "Size", HexeIconSizeType.ExtraSmall);
                builder.CloseComponent();

                if ( _splitMarkData.IsPlaced )
                {
                    // A placed mark gets a 20-pixel-wide transparent band centred on the line and
                    // spanning the item height.
                    builder.OpenElement(60, "rect");
                    builder.AddAttribute(61, "x", posX - 10);
                    builder.AddAttribute(62, "y", item.VisibleArea.Y);
                    builder.AddAttribute(63, "width", "20");
                    builder.AddAttribute(64, "height", item.VisibleArea.Height);
                    builder.AddAttribute(65, "fill", "transparent");
                    builder.CloseElement();
                }

                builder.CloseElement();
            }
        }
        
        if ( _dragAttachedItem is not null )
        {
            // The ghost text skips the arrow notch unless the dragged element starts overflowed,
            // matching the offset used for normal items.
            var width = _dragAttachedItem.RenderItem.OverflowStart ? 0 : plannerConfiguration.ArrowLength;
            // The path is null when the split part is hidden, and then both d attributes get a
            // null value.
            var path = GetDragItemPath();

            builder.OpenElement(66, "g");
            builder.AddAttribute(67, "id", GetDragItemId());
            builder.AddAttribute(68, "class", "drag-item-ghost");
            // The ghost is positioned by a CSS transform from the drag position and reuses the
            // dragged element's colors and primary text.
            builder.AddAttribute(69, "style", $"transform: translate({_dragAttachedItem.Position.X}px, {_dragAttachedItem.Position.Y}px)");

            builder.OpenElement(70, "defs");
            builder.OpenElement(71, "clipPath");
            builder.AddAttribute(72, "id", $"clip-drag-{_dragAttachedItem.RenderItem.Id}");
            builder.OpenElement(73, "path");
            builder.AddAttribute(74, "d", path?.SvgElementClippingPath);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(75, "path");
            builder.AddAttribute(76, "d", path?.SvgElementRenderPath);
            builder.AddAttribute(77, "fill", _dragAttachedItem.RenderItem.BackgroundColor);
            builder.AddAttribute(78, "fill-opacity", "0.5");
            builder.CloseElement();

            builder.OpenElement(79, "text");
            builder.AddAttribute(80, "x", width + 5);
            builder.AddAttribute(81, "y", _halfCellHeight + 2);
            builder.AddAttribute(82, "class", "render-item-primary-text");
            builder.AddAttribute(83, "style", $"fill: {_dragAttachedItem.RenderItem.ForegroundColor}E9");
            builder.AddAttribute(84, "clip-path", $"url(#clip-drag-{_dragAttachedItem.RenderItem.Id})");
            builder.AddContent(85, _dragAttachedItem.RenderItem.Item.GetPrimaryText(_applicationConfiguration, plannerConfiguration.ActiveVisualization));
            builder.CloseElement();

            builder.CloseElement();
        }
    };
    
    /// <summary>
    /// Cached outline for one path key: the smoothed SVG outline, the inset clip path for text and
    /// the unsmoothed polygon, all relative to the origin.
    /// </summary>
    private class RenderItemElementPath
    {
        public required string SvgElementRenderPath { get; init; }
        public required string SvgElementClippingPath { get; init; }
        
        public required PointF[] Polygon { get; init; }
    }
}
