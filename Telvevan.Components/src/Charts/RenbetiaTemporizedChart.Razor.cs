/*
 * Builds the chart's markup from state that the other part of the class prepares. The markup has a
 * legend row (skeleton placeholders while loading), a toolbar of icon actions, and one SVG. The
 * SVG holds axis labels, grid and zero lines, the clipped series shapes, hover highlights,
 * annotations and axis lines. An HTML tooltip and a loading overlay follow. Geometry comes from
 * _viewportSize, the axis label arrays and the RenderSeries objects from GetCurrentRenderSeries,
 * enumerated up to three times per render and reusing cached objects after the first pass. Hover
 * fields (_highlightedXIndex, _highlightedSeries, _tooltipPositionX) decide what the highlight and
 * tooltip sections show.
 */
using Telvevan.Components.Shared;
using Telvevan.Components.Buttons;
using Telvevan.Components.Icons;
using Telvevan.Components.Interops;
using Telvevan.Components.Progress;
using Telvevan.Components.Skeleton;
using Telvevan.Components.Tooltips;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Drawing;
using System.Numerics;
#nullable enable

namespace Telvevan.Components.Charts
{
    public partial class RenbetiaTemporizedChart
    {
        /// <summary>
        /// Each builder call's first integer is a sequence number that Blazor's diffing matches
        /// between renders, so every call site keeps its own constant value and must not be reused
        /// or reordered. Every OpenElement or OpenComponent is closed in the same branch it was
        /// opened in, so the nesting stays balanced whichever conditions hold.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "renbetia-chart");
            // The wrapper stays fully transparent while _isSizesInitialized is false. Content laid
            // out with sizes that have not been measured yet is therefore not visible; it still
            // takes its place in the layout.
            __builder.AddAttribute(2, "style", "opacity: " + (_isSizesInitialized ? 1 : 0) + ";");
            __builder.OpenElement(3, "div");

            // The real legend needs Data and is hidden while loading; the skeleton branch below
            // stands in for it during loading.
            if (Options.ShowLegend && Data != null && !IsLoading)
            {
                __builder.OpenElement(4, "div");
                __builder.AddAttribute(5, "class", "renbetia-chart-legend");

                // The two arrow buttons only appear when _isLegendOverflowing is set. They call
                // ScrollLeftLegend and ScrollRightLegend, and the scrollable strip between them
                // carries _legendId as its element id.
                if (_isLegendOverflowing)
                {
                    __builder.OpenComponent<HexeIconButton>(6);
                    __builder.AddComponentParameter(7, "Icon", new HexeIconName(HexeWellKnownIconType.ArrowLeft));
                    __builder.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create(this, ScrollLeftLegend));
                    __builder.CloseComponent();
                }

                __builder.OpenElement(9, "div");
                __builder.AddAttribute(10, "id", _legendId);
                __builder.AddAttribute(11, "class", "legend-scrollable-content");

                // Every series in Data gets a legend item, hidden ones included; hidden ones only
                // receive the hidden-series class. SetKey on the series Id keeps each item tied to
                // its series when the list order changes, so Ids must be unique within Data.
                foreach (var serie in Data)
                {
                    __builder.OpenElement(12, "div");
                    __builder.AddAttribute(13, "class", "legend-item " + (serie.IsHidden ? "hidden-series" : null));
                    __builder.SetKey(serie.Id);
                    __builder.OpenElement(14, "div");
                    __builder.AddAttribute(15, "class", "legend-item-content renbetia-ripple");
                    // Clicking an item goes through ToggleSeriesVisibility. That method refuses to
                    // hide the last visible series and otherwise rebuilds limits, caches and
                    // labels through OnDataChanged.
                    __builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleSeriesVisibility(serie)));
                    __builder.OpenElement(17, "div");
                    __builder.AddAttribute(18, "class", "color-marker");
                    __builder.AddAttribute(19, "style", "background-color: " + serie.Color);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(20, "\r\n\r\n                                ");
                    __builder.OpenElement(21, "span");
                    __builder.AddAttribute(22, "class", "series-name");
                    __builder.AddContent(23, serie.Name);
                    __builder.CloseElement();
                    __builder.CloseElement();

                    // The optional per-item action button's lambda captures this iteration's
                    // serie, so each button passes its own series to LegendAction.Action.
                    if (LegendAction != null)
                    {
                        __builder.OpenComponent<HexeIconButton>(24);
                        __builder.AddComponentParameter(25, "Icon", LegendAction.Icon);
                        __builder.AddComponentParameter(26, "Class", "legend-item-action");
                        __builder.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create(this, () => LegendAction.Action.Invoke(serie)));
                        __builder.CloseComponent();
                    }

                    __builder.CloseElement();
                }

                __builder.CloseElement();

                if (_isLegendOverflowing)
                {
                    __builder.OpenComponent<HexeIconButton>(28);
                    __builder.AddComponentParameter(29, "Icon", new HexeIconName(HexeWellKnownIconType.ArrowRight));
                    __builder.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create(this, ScrollRightLegend));
                    __builder.CloseComponent();
                }

                __builder.CloseElement();
            }

            // While loading, three fixed-size skeleton blocks stand in for legend items.
            if (Options.ShowLegend && IsLoading)
            {
                __builder.OpenElement(31, "div");
                __builder.AddAttribute(32, "class", "renbetia-chart-legend");
                __builder.OpenElement(33, "div");
                __builder.AddAttribute(34, "class", "legend-scrollable-content pt-4");
                __builder.OpenComponent<HexeSkeleton>(35);
                __builder.AddComponentParameter(36, "Height", "32px");
                __builder.AddComponentParameter(37, "Width", "200px");
                __builder.CloseComponent();
                __builder.AddMarkupContent(38, "\r\n                    ");
                __builder.OpenComponent<HexeSkeleton>(39);
                __builder.AddComponentParameter(40, "Height", "32px");
                __builder.AddComponentParameter(41, "Width", "200px");
                __builder.CloseComponent();
                __builder.AddMarkupContent(42, "\r\n                    ");
                __builder.OpenComponent<HexeSkeleton>(43);
                __builder.AddComponentParameter(44, "Height", "32px");
                __builder.AddComponentParameter(45, "Width", "200px");
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.OpenElement(46, "div");
            __builder.AddAttribute(47, "class", "renbetia-chart-toolbar");
            // The toolbar content is wrapped in a CascadingValue named IsLoading, so components
            // inside it can read the loading flag by that name.
            __builder.OpenComponent<CascadingValue<bool>>(48);
            __builder.AddComponentParameter(49, "Name", "IsLoading");
            __builder.AddComponentParameter(50, "Value", IsLoading);
            __builder.AddComponentParameter(51, "ChildContent", (RenderFragment)(toolbarBuilder =>
            {
                // _toolbarActions is filled once in OnInitialized, and only for the callbacks that
                // have delegates. An empty list leaves the toolbar empty.
                foreach (var action in _toolbarActions)
                {
                    toolbarBuilder.OpenComponent<HexeTooltip>(52);
                    toolbarBuilder.AddComponentParameter(53, "Text", action.Description);
                    toolbarBuilder.AddAttribute(54, "ChildContent", (RenderFragment)(tooltipBuilder =>
                    {
                        tooltipBuilder.OpenComponent<HexeIconButton>(55);
                        tooltipBuilder.AddComponentParameter(56, "Icon", action.Icon);
                        tooltipBuilder.AddComponentParameter(57, "OnClick", EventCallback.Factory.Create(this, action.Action));
                        // IsDisabled is evaluated at every render, so the zoom and scroll buttons
                        // follow the current _xAxisLimits. An action without the delegate is
                        // always enabled.
                        tooltipBuilder.AddComponentParameter(58, "Disabled", action.IsDisabled?.Invoke() ?? false);
                        tooltipBuilder.CloseComponent();
                    }));
                    toolbarBuilder.CloseComponent();
                }
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(59, "\r\n\r\n    ");

            __builder.OpenElement(60, "svg");
            __builder.AddAttribute(61, "id", SvgId);
            __builder.AddAttribute(62, "xmlns", "http://www.w3.org/2000/svg");
            // The viewBox spans the outer viewport size starting at 0,0, so the pixel values held
            // in _viewportSize and the render model are used directly as SVG user units.
            __builder.AddAttribute(63, "viewBox", "0 0 " + FormatNumber(_viewportSize.OuterWidth) + " " + FormatNumber(_viewportSize.OuterHeight));
            __builder.AddAttribute(64, "style", "opacity: " + (_isSizesInitialized ? 1 : 0) + ";");

            // Axis labels, grid lines and the zero line are skipped while loading or when HideAxis
            // is set. _xAxisLabels and _yAxisLabels are also empty while loading, because
            // OnDataChanged only fills them when not loading.
            if (!IsLoading && !Options.PlotOptions.HideAxis)
            {
                foreach (var xAxisLabel in _xAxisLabels)
                {
                    __builder.OpenElement(65, "text");
                    __builder.AddAttribute(66, "x", FormatNumber(xAxisLabel.Position.X));
                    __builder.AddAttribute(67, "y", FormatNumber(xAxisLabel.Position.Y));
                    __builder.AddAttribute(68, "class", "axis-label");
                    __builder.AddAttribute(69, "text-anchor", xAxisLabel.TextAnchor);
                    // AxisLabels does not override equality, so keys compare by reference.
                    // OnDataChanged builds new label objects each time, so labeled text elements
                    // are recreated rather than patched after a rebuild.
                    __builder.SetKey(xAxisLabel);
                    __builder.AddContent(70, xAxisLabel.Label);
                    __builder.CloseElement();
                }

                // The first y label emitted is the bottom row, at the same height as the x-axis
                // line drawn later. It therefore gets no dashed grid line; every following label
                // does.
                var isFirstRow = true;

                foreach (var yAxisLabel in _yAxisLabels)
                {
                    __builder.OpenElement(71, "text");
                    __builder.AddAttribute(72, "x", FormatNumber(yAxisLabel.Position.X));
                    __builder.AddAttribute(73, "y", FormatNumber(yAxisLabel.Position.Y));
                    __builder.AddAttribute(74, "class", "axis-label");
                    __builder.AddAttribute(75, "text-anchor", yAxisLabel.TextAnchor);
                    __builder.SetKey(yAxisLabel);
                    __builder.AddContent(76, yAxisLabel.Label);
                    __builder.CloseElement();

                    if (!isFirstRow)
                    {
                        __builder.OpenElement(77, "line");
                        __builder.AddAttribute(78, "x1", FormatNumber(_viewportSize.MarginLeft));
                        __builder.AddAttribute(79, "x2", FormatNumber(_viewportSize.InnerWidth + _viewportSize.MarginLeft));
                        __builder.AddAttribute(80, "y1", FormatNumber(yAxisLabel.Position.Y));
                        __builder.AddAttribute(81, "y2", FormatNumber(yAxisLabel.Position.Y));
                        __builder.AddAttribute(82, "class", "line-axis grid");
                        __builder.AddAttribute(83, "stroke-width", "1");
                        __builder.AddAttribute(84, "stroke-dasharray", "4");
                        __builder.CloseElement();
                    }

                    isFirstRow = false;
                }

                // The zero line uses the left axis limits and falls back to the right ones.
                // OnDataChanged always stores non-null left limits, because it requests them with
                // defaultIfEmpty.
                var zeroAxisLimits = _yAxisLimits.GetValueOrDefault(HexeChartYAxisSide.Left) ?? _yAxisLimits.GetValueOrDefault(HexeChartYAxisSide.Right);

                // The line is drawn only when zero lies at or above the axis minimum. Example:
                // left limits −50..100 put it at GetYPoint(0, Left), inside the plot; limits
                // 20..100 draw no zero line.
                if (zeroAxisLimits != null && zeroAxisLimits.Min <= 0)
                {
                    var zeroAxisSide = _yAxisLimits.GetValueOrDefault(HexeChartYAxisSide.Left) != null ? HexeChartYAxisSide.Left : HexeChartYAxisSide.Right;

                    __builder.OpenElement(85, "line");
                    __builder.AddAttribute(86, "x1", FormatNumber(_viewportSize.MarginLeft));
                    __builder.AddAttribute(87, "x2", FormatNumber(_viewportSize.InnerWidth + _viewportSize.MarginLeft));
                    __builder.AddAttribute(88, "y1", FormatNumber(GetYPoint(0, zeroAxisSide)));
                    __builder.AddAttribute(89, "y2", FormatNumber(GetYPoint(0, zeroAxisSide)));
                    __builder.AddAttribute(90, "class", "line-axis zero");
                    __builder.AddAttribute(91, "stroke-width", "1");
                    __builder.CloseElement();
                }
            }

            // The clip id is built from the truncated inner size, so it changes whenever the plot
            // area size changes. Example: an inner height of 300.7 and width of 812.2 give
            // "300-812".
            var canvasClipId = (int)_viewportSize.InnerHeight + "-" + (int)_viewportSize.InnerWidth;

            __builder.OpenElement(92, "defs");
            __builder.OpenElement(93, "clipPath");
            __builder.AddAttribute(94, "id", "cut-off-canvas-" + canvasClipId);
            __builder.OpenElement(95, "rect");
            // The clip rectangle extends one unit beyond the plot area on every side, so shapes
            // lying exactly on the plot edges are not cut.
            __builder.AddAttribute(96, "x", FormatNumber(_viewportSize.MarginLeft - 1));
            __builder.AddAttribute(97, "y", FormatNumber(_viewportSize.MarginTop - 1));
            __builder.AddAttribute(98, "height", FormatNumber(_viewportSize.InnerHeight + 2));
            __builder.AddAttribute(99, "width", FormatNumber(_viewportSize.InnerWidth + 2));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(100, "\r\n\r\n        ");

            __builder.OpenElement(101, "g");
            __builder.AddAttribute(102, "clip-path", "url(#cut-off-canvas-" + canvasClipId + ")");

            // Series shapes are drawn in the order GetCurrentRenderSeries yields them: grouped by
            // render type, bar groups sorted by name, and line or area groups from brightest to
            // darkest color. Later shapes paint over earlier ones.
            foreach (var renderSeries in GetCurrentRenderSeries())
            {
                if (renderSeries is RenderBarSeries barSeries)
                {
                    // Each bar series defines a striped pattern whose id contains the series Id.
                    // Forecast bars below use it as their fill instead of a solid color.
                    __builder.OpenElement(103, "pattern");
                    __builder.AddAttribute(104, "id", "diagonal-patter-" + renderSeries.Series?.Id);
                    __builder.AddAttribute(105, "patternUnits", "userSpaceOnUse");
                    __builder.AddAttribute(106, "width", "6");
                    __builder.AddAttribute(107, "height", "6");
                    __builder.AddAttribute(108, "patternTransform", "rotate(45 0 0)");
                    __builder.OpenElement(109, "line");
                    __builder.AddAttribute(110, "x1", "0");
                    __builder.AddAttribute(111, "y1", "0");
                    __builder.AddAttribute(112, "x2", "0");
                    __builder.AddAttribute(113, "y2", "6");
                    __builder.AddAttribute(114, "style", "stroke: " + renderSeries.Series?.Color + "; stroke-width:5");
                    __builder.CloseElement();
                    __builder.CloseElement();

                    // Bars is never null here, because GetBarRenders creates every RenderBarSeries
                    // with an empty list before RenderBars fills it.
                    foreach (var bar in barSeries.Bars!)
                    {
                        __builder.OpenElement(115, "path");
                        __builder.AddAttribute(116, "class", "bar-chart-series");
                        __builder.AddAttribute(117, "d", bar.Path);
                        // Forecast bars use the striped pattern. Current and compare bars use the
                        // bar's own Fill, which RenderBars desaturates for compare bars.
                        __builder.AddAttribute(118, "fill", barSeries.Type != RenderSeriesType.Forecast ? bar.Fill : $"url(#diagonal-patter-{renderSeries.Series?.Id})");
                        __builder.AddAttribute(119, "stroke", RenbetiaTheme.CURRENT.Palette.SectionBackground);
                        // With stacked series a 2-unit stroke in the section background color
                        // separates adjacent stacked segments; otherwise bars have no stroke.
                        __builder.AddAttribute(120, "stroke-width", Options.PlotOptions.StakedSeries ? 2 : 0);
                        __builder.CloseElement();
                    }

                    continue;
                }

                if (renderSeries is RenderLineSeries lineSeries)
                {
                    // Line is set by RenderFromPointSeries before GetLineRenders yields the
                    // series, so it is present for every line series reaching this point.
                    var line = lineSeries.Line!;

                    // An area is drawn in three parts. A clip path is built from the line's closed
                    // MaskPath. A vertical gradient is rotated so it runs top to bottom. A
                    // rectangle from MaxY down to the plot bottom is then filled with the gradient
                    // and clipped, so the color only shows between the line and its baseline.
                    if (line.HasArea)
                    {
                        __builder.OpenElement(121, "defs");
                        __builder.OpenElement(122, "clipPath");
                        __builder.AddAttribute(123, "id", "cut-off-" + line.Id);
                        __builder.OpenElement(124, "path");
                        __builder.AddAttribute(125, "class", "chart-series-mask");
                        __builder.AddAttribute(126, "d", line.MaskPath);
                        __builder.CloseElement();
                        __builder.CloseElement();
                        __builder.AddMarkupContent(127, "\r\n\r\n                            ");
                        __builder.OpenElement(128, "defs");
                        __builder.OpenElement(129, "linearGradient");
                        __builder.AddAttribute(130, "id", "gradient-" + line.Id);
                        __builder.AddAttribute(131, "gradientTransform", "rotate(90)");
                        __builder.OpenElement(132, "stop");
                        __builder.AddAttribute(133, "offset", "0%");
                        // Both gradient stops are the Fill color string with a two-character
                        // suffix appended, so Fill has to stay a color string that still parses
                        // with those suffixes added.
                        __builder.AddAttribute(134, "stop-color", line.Fill + "50");
                        __builder.CloseElement();
                        __builder.AddMarkupContent(135, "\r\n                                    ");
                        __builder.OpenElement(136, "stop");
                        __builder.AddAttribute(137, "offset", "100%");
                        __builder.AddAttribute(138, "stop-color", line.Fill + "05");
                        __builder.CloseElement();
                        __builder.CloseElement();
                        __builder.CloseElement();
                        __builder.CloseElement();

                        __builder.OpenElement(139, "rect");
                        __builder.AddAttribute(140, "class", "chart-series-gradient " + (renderSeries.Series?.IsHidden ?? false ? "hidden-series" : null));
                        __builder.AddAttribute(141, "x", FormatNumber(_viewportSize.MarginLeft));
                        __builder.AddAttribute(142, "y", FormatNumber(line.MaxY));
                        __builder.AddAttribute(143, "width", FormatNumber(_viewportSize.InnerWidth));
                        // The height runs from MaxY to the bottom of the plot area and is clamped
                        // at zero. A MaxY lower on screen than the bottom edge therefore yields an
                        // empty rectangle instead of a negative height.
                        __builder.AddAttribute(144, "height", FormatNumber(Math.Max(0, _viewportSize.MarginTop + _viewportSize.InnerHeight - line.MaxY)));
                        __builder.AddAttribute(145, "fill", "url('#gradient-" + line.Id + "')");
                        __builder.AddAttribute(146, "clip-path", "url(#cut-off-" + line.Id + ")");
                        __builder.CloseElement();
                    }

                    __builder.OpenElement(147, "path");
                    __builder.AddAttribute(148, "class", "line-chart-series " + (renderSeries.Series?.IsHidden ?? false ? "hidden-series" : null));
                    __builder.AddAttribute(149, "d", line.Path);
                    __builder.AddAttribute(150, "fill", "#FFF0");
                    __builder.AddAttribute(151, "stroke", line.Stroke);
                    __builder.AddAttribute(152, "stroke-width", Options.PlotOptions.Line.StrokeWidth);
                    // Forecast lines get a dash pattern of 5; current and compare lines are solid.
                    __builder.AddAttribute(153, "stroke-dasharray", renderSeries.Type == RenderSeriesType.Forecast ? 5 : 0);
                    __builder.CloseElement();

                    if (Options.PlotOptions.Line.ShowPoints)
                    {
                        foreach (var linePoint in line.Points)
                        {
                            __builder.OpenElement(154, "circle");
                            __builder.AddAttribute(155, "cx", FormatNumber(linePoint.Position.X));
                            __builder.AddAttribute(156, "cy", FormatNumber(linePoint.Position.Y));
                            // Point radius scales with the line width. Example: a stroke width of
                            // 2 gives circles of radius 3 with a 2-unit white outline.
                            __builder.AddAttribute(157, "r", FormatNumber(Options.PlotOptions.Line.StrokeWidth * 1.5f));
                            __builder.AddAttribute(158, "fill", line.Stroke);
                            __builder.AddAttribute(159, "stroke", RenbetiaTheme.CURRENT.Palette.White);
                            __builder.AddAttribute(160, "stroke-width", "2");
                            __builder.CloseElement();
                        }
                    }
                }
            }

            __builder.CloseElement();

            // Highlights need a hovered x index. OnMouseLeave clears it, and nothing is
            // highlighted while loading.
            if (!IsLoading && _highlightedXIndex.HasValue)
            {
                // With centered bar slots the whole slot is shaded. Otherwise a vertical line
                // marks the hovered date.
                if (_centerLabels)
                {
                    __builder.OpenElement(161, "rect");
                    // _tooltipPositionX is already at the slot's center when labels are centered
                    // (see OnMouseMove). Example: margin 40, unit 80 and index 2 give X = 240, so
                    // the band spans 200 to 280.
                    __builder.AddAttribute(162, "x", FormatNumber(_tooltipPositionX - _widthUnit / 2));
                    __builder.AddAttribute(163, "y", FormatNumber(_viewportSize.MarginTop));
                    __builder.AddAttribute(164, "width", FormatNumber(_widthUnit));
                    __builder.AddAttribute(165, "height", FormatNumber(_viewportSize.InnerHeight));
                    __builder.AddAttribute(166, "fill", "#00000015");
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(167, "line");
                    __builder.AddAttribute(168, "x1", FormatNumber(_tooltipPositionX));
                    __builder.AddAttribute(169, "x2", FormatNumber(_tooltipPositionX));
                    __builder.AddAttribute(170, "y1", FormatNumber(_viewportSize.InnerHeight + _viewportSize.MarginTop));
                    __builder.AddAttribute(171, "y2", FormatNumber(_viewportSize.MarginTop));
                    __builder.AddAttribute(172, "class", "tooltip-line");
                    __builder.AddAttribute(173, "stroke-width", "2");
                    __builder.CloseElement();
                }

                // GetCurrentRenderSeries is enumerated again here; with the caches filled by the
                // drawing pass above, it yields the same objects.
                foreach (var renderSeries in GetCurrentRenderSeries())
                {
                    // A series that is missing counts as hidden and is skipped.
                    if (renderSeries.Series?.IsHidden ?? true)
                    {
                        continue;
                    }

                    // Without a shared tooltip, only the series under the pointer is highlighted.
                    // With no highlighted series, nothing is highlighted.
                    if (!Options.TooltipOptions.SharedTooltip && (_highlightedSeries == null || renderSeries.Series?.Id != _highlightedSeries.Id))
                    {
                        continue;
                    }

                    // The result is null when no x index is set or the series has no point at that
                    // index, for example a forecast series before its StartIndexOffset.
                    var highlightedPoint = GetHighlightedRenderPoint(renderSeries);

                    if (highlightedPoint == null)
                    {
                        continue;
                    }

                    if (highlightedPoint is RenderBar highlightedBar)
                    {
                        __builder.OpenElement(174, "rect");
                        __builder.AddAttribute(175, "x", FormatNumber(highlightedBar.Area.X));
                        // The rectangle is normalized so a negative Area height still draws
                        // downward from its top edge with a positive height.
                        __builder.AddAttribute(176, "y", FormatNumber(highlightedBar.Area.Y + Math.Min(0, highlightedBar.Area.Height)));
                        __builder.AddAttribute(177, "height", FormatNumber(Math.Abs(highlightedBar.Area.Height)));
                        __builder.AddAttribute(178, "width", FormatNumber(highlightedBar.Area.Width));
                        __builder.AddAttribute(179, "fill", "#FFFFFF80");
                        __builder.CloseElement();
                    }
                    else
                    {
                        // Lines and areas are highlighted with a filled dot of radius 4 inside an
                        // outline ring of radius 8, both in the series color.
                        __builder.OpenElement(180, "circle");
                        __builder.AddAttribute(181, "cx", FormatNumber(highlightedPoint.Position.X));
                        __builder.AddAttribute(182, "cy", FormatNumber(highlightedPoint.Position.Y));
                        __builder.AddAttribute(183, "r", "4");
                        __builder.AddAttribute(184, "fill", renderSeries.Series.Color);
                        __builder.CloseElement();
                        __builder.OpenElement(185, "circle");
                        __builder.AddAttribute(186, "cx", FormatNumber(highlightedPoint.Position.X));
                        __builder.AddAttribute(187, "cy", FormatNumber(highlightedPoint.Position.Y));
                        __builder.AddAttribute(188, "r", "8");
                        __builder.AddAttribute(189, "fill", "transparent");
                        __builder.AddAttribute(190, "stroke", renderSeries.Series.Color);
                        __builder.AddAttribute(191, "stroke-width", "2");
                        __builder.CloseElement();
                    }
                }
            }

            // Annotations are skipped while loading. Each one sits in its own group clipped to the
            // plot area, so ranges outside the visible dates are cut off.
            if (!IsLoading)
            {
                foreach (var renderAnnotation in GetRenderAnnotations())
                {
                    var definition = renderAnnotation.AnnotationDefinition;

                    __builder.OpenElement(192, "g");
                    __builder.AddAttribute(193, "clip-path", "url(#cut-off-canvas-" + canvasClipId + ")");

                    // GetRenderAnnotations sets either Area, for two-value ranges, or LineStart
                    // and LineEnd, for single values. Only one branch draws.
                    if (renderAnnotation.Area.HasValue)
                    {
                        var area = renderAnnotation.Area.Value;

                        __builder.OpenElement(194, "rect");
                        __builder.AddAttribute(195, "x", FormatNumber(area.X));
                        __builder.AddAttribute(196, "y", FormatNumber(area.Y));
                        __builder.AddAttribute(197, "width", FormatNumber(area.Width));
                        __builder.AddAttribute(198, "height", FormatNumber(area.Height));
                        __builder.AddAttribute(199, "fill", definition.FillColor);
                        __builder.AddAttribute(200, "opacity", (object)definition.Opacity);
                        __builder.AddAttribute(201, "stroke-dasharray", (object)definition.StrokeDashArray);
                        __builder.AddAttribute(202, "stroke", definition.StrokeColor);
                        __builder.AddAttribute(203, "stroke-width", FormatNumber(definition.StrokeWidth ?? 0));
                        __builder.CloseElement();
                    }
                    else if (renderAnnotation.LineStart.HasValue && renderAnnotation.LineEnd.HasValue)
                    {
                        __builder.OpenElement(204, "line");
                        __builder.AddAttribute(205, "x1", FormatNumber(renderAnnotation.LineStart.Value.X));
                        __builder.AddAttribute(206, "x2", FormatNumber(renderAnnotation.LineEnd.Value.X));
                        __builder.AddAttribute(207, "y1", FormatNumber(renderAnnotation.LineStart.Value.Y));
                        __builder.AddAttribute(208, "y2", FormatNumber(renderAnnotation.LineEnd.Value.Y));
                        __builder.AddAttribute(209, "fill", definition.FillColor);
                        __builder.AddAttribute(210, "opacity", (object)definition.Opacity);
                        __builder.AddAttribute(211, "stroke-dasharray", (object)definition.StrokeDashArray);
                        __builder.AddAttribute(212, "stroke", definition.StrokeColor);
                        __builder.AddAttribute(213, "stroke-width", FormatNumber(definition.StrokeWidth ?? 0));
                        __builder.CloseElement();
                    }

                    // A label box and text are emitted for every annotation. For an empty label
                    // the measured length is 0, so the box is only the 6 units of padding on its
                    // long side.
                    __builder.OpenElement(214, "rect");
                    __builder.AddAttribute(215, "x", FormatNumber(renderAnnotation.LabelContainer.X));
                    __builder.AddAttribute(216, "y", FormatNumber(renderAnnotation.LabelContainer.Y));
                    __builder.AddAttribute(217, "width", FormatNumber(renderAnnotation.LabelContainer.Width));
                    __builder.AddAttribute(218, "height", FormatNumber(renderAnnotation.LabelContainer.Height));
                    __builder.AddAttribute(219, "fill", definition.LabelBackgroundColor);
                    __builder.AddAttribute(220, "opacity", (object)definition.Opacity);
                    __builder.AddAttribute(221, "stroke", definition.StrokeColor);
                    __builder.AddAttribute(222, "stroke-width", FormatNumber(definition.StrokeWidth ?? 0));
                    __builder.CloseElement();
                    __builder.AddMarkupContent(223, "\r\n\r\n                    ");
                    __builder.OpenElement(224, "text");
                    __builder.AddAttribute(225, "x", FormatNumber(renderAnnotation.LabelPosition.X));
                    __builder.AddAttribute(226, "y", FormatNumber(renderAnnotation.LabelPosition.Y));
                    // Vertical labels use end anchoring and are rotated by −90° around their own
                    // anchor. The text therefore ends at LabelPosition and extends downward from
                    // it, reading bottom to top inside the tall LabelContainer.
                    __builder.AddAttribute(227, "text-anchor", renderAnnotation.IsVertical ? "end" : null);
                    __builder.AddAttribute(228, "alignment-baseline", "after-edge");
                    __builder.AddAttribute(229, "font-size", "12px");
                    __builder.AddAttribute(230, "fill", definition.LabelColor);
                    __builder.AddAttribute(231, "transform", renderAnnotation.IsVertical ? $"rotate(-90 {FormatNumber(renderAnnotation.LabelPosition.X)} {FormatNumber(renderAnnotation.LabelPosition.Y)})" : null);
                    __builder.AddContent(232, definition.Label);
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                if (!Options.PlotOptions.HideAxis)
                {
                    // The bottom x-axis line is drawn after series and annotations, so it paints
                    // over shapes touching the bottom edge.
                    __builder.OpenElement(233, "g");
                    __builder.OpenElement(234, "line");
                    __builder.AddAttribute(235, "x1", FormatNumber(_viewportSize.MarginLeft));
                    __builder.AddAttribute(236, "x2", FormatNumber(_viewportSize.InnerWidth + _viewportSize.MarginLeft));
                    __builder.AddAttribute(237, "y1", FormatNumber(_viewportSize.InnerHeight + _viewportSize.MarginTop));
                    __builder.AddAttribute(238, "y2", FormatNumber(_viewportSize.InnerHeight + _viewportSize.MarginTop));
                    __builder.AddAttribute(239, "class", "line-axis");
                    __builder.AddAttribute(240, "stroke-width", "1");
                    __builder.CloseElement();
                    __builder.AddMarkupContent(241, "\r\n\r\n                    ");
                    __builder.OpenElement(242, "line");
                    __builder.AddAttribute(243, "x1", FormatNumber(_viewportSize.MarginLeft));
                    __builder.AddAttribute(244, "x2", FormatNumber(_viewportSize.MarginLeft));
                    __builder.AddAttribute(245, "y1", FormatNumber(_viewportSize.InnerHeight + _viewportSize.MarginTop));
                    __builder.AddAttribute(246, "y2", FormatNumber(_viewportSize.MarginTop));
                    __builder.AddAttribute(247, "class", "line-axis");
                    __builder.AddAttribute(248, "stroke-width", "0");
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
            }

            __builder.CloseElement();
            __builder.AddMarkupContent(249, "\r\n\r\n    ");

            // The element with _tooltipElementId is always emitted, whether or not a tooltip is
            // shown. Only its inner content depends on hover state.
            __builder.OpenElement(250, "div");
            __builder.AddAttribute(251, "id", _tooltipElementId);
            __builder.AddAttribute(252, "class", "renbetia-chart-tooltip-container");

            // A tooltip appears only if some series is visible and the hover state matches the
            // mode. A non-shared tooltip needs a series under the pointer; a shared tooltip needs
            // only a hovered x index.
            if (GetData().Any() && (!Options.TooltipOptions.SharedTooltip && _highlightedSeries != null || Options.TooltipOptions.SharedTooltip && _highlightedXIndex.HasValue))
            {
                __builder.OpenElement(253, "div");
                __builder.AddAttribute(254, "class", "renbetia-chart-tooltip");

                var isFirstItem = true;
                var hasForecast = false;
                // Totals are kept per y-axis side, because values on different sides may have
                // different units.
                var totals = new Dictionary<HexeChartYAxisSide, decimal?>();

                foreach (var renderSeries in GetCurrentRenderSeries())
                {
                    // Tooltip rows come only from Current series; their forecast and compare
                    // values are looked up below by date or index rather than read from the
                    // Forecast or Compare render series.
                    if (renderSeries.Type != RenderSeriesType.Current || (renderSeries.Series?.IsHidden ?? true))
                    {
                        continue;
                    }

                    if (!Options.TooltipOptions.SharedTooltip && (_highlightedSeries == null || renderSeries.Series?.Id != _highlightedSeries.Id))
                    {
                        continue;
                    }

                    var point = GetHighlightedRenderPoint(renderSeries);

                    // The row is skipped when the series has no point at the hovered index, or
                    // when the point has no SeriesPoint to show.
                    if (point == null || point.SeriesPoint == null)
                    {
                        continue;
                    }

                    var series = renderSeries.Series!;
                    // The date text is chosen in order: TooltipOptions.FormatDate called with
                    // false, then the FormatDate parameter, then the fixed "dd MMMM yyyy" pattern.
                    var pointDate = Options.TooltipOptions.FormatDate?.Invoke(false, point.SeriesPoint.Date) ?? FormatDate?.Invoke(point.SeriesPoint.Date) ?? point.SeriesPoint.Date.ToString("dd MMMM yyyy");
                    // Compare values are matched by position, not date. With no hovered index the
                    // lifted comparison is false, so no compare values show.
                    var hasComparePoint = series.ComparePoints != null && _highlightedXIndex < series.ComparePoints.Length;

                    if (Options.TooltipOptions.SharedTooltip)
                    {
                        // In shared mode the first qualifying series also emits the date title, so
                        // the title appears once at the top.
                        if (isFirstItem)
                        {
                            isFirstItem = false;

                            __builder.OpenElement(255, "div");
                            __builder.AddAttribute(256, "class", "tooltip-item");
                            __builder.OpenElement(257, "span");
                            __builder.AddAttribute(258, "class", "tooltip-title");
                            __builder.AddContent(259, pointDate);
                            __builder.CloseElement();
                            __builder.CloseElement();
                        }

                        __builder.OpenElement(260, "div");
                        __builder.AddAttribute(261, "class", "tooltip-item");
                        __builder.OpenElement(262, "div");
                        __builder.AddAttribute(263, "class", "d-flex align-center");
                        __builder.OpenElement(264, "div");
                        __builder.AddAttribute(265, "class", "color-marker");
                        __builder.AddAttribute(266, "style", "background-color: " + series.Color);
                        __builder.CloseElement();
                        __builder.AddMarkupContent(267, "\r\n\r\n                                    ");
                        __builder.OpenElement(268, "span");
                        __builder.AddAttribute(269, "class", "series-name mr-8");
                        __builder.AddContent(270, series.Name);
                        __builder.AddContent(271, " ");
                        __builder.AddContent(272, series.Group);
                        __builder.CloseElement();
                        __builder.CloseElement();

                        HexeChartTemporizedPoint? forecastPoint = null;

                        // The forecast value is the forecast point whose date equals the actual
                        // point's date. No match leaves forecastPoint null and shows the plain
                        // value.
                        if (series.ForecastPoints != null && _highlightedXIndex.HasValue && series.ForecastPoints.Length != 0)
                        {
                            forecastPoint = Array.Find(series.ForecastPoints, candidate => candidate.Date == point.SeriesPoint.Date);
                        }

                        // When a forecast exists, the actual value is shown in parentheses,
                        // followed by the forecast value with an asterisk. hasForecast makes the
                        // footnote explaining the asterisk appear at the end.
                        if (forecastPoint != null)
                        {
                            hasForecast = true;

                            __builder.OpenElement(273, "div");
                            __builder.AddAttribute(274, "class", "renbetia-typography-nowrap");
                            __builder.OpenElement(275, "span");
                            __builder.AddAttribute(276, "class", "series-value forecast");
                            __builder.AddMarkupContent(277, "\r\n                                            (");
                            __builder.AddContent(278, FormatValue?.Invoke(series, series.YSide, point.SeriesPoint.Value) ?? point.SeriesPoint.Value.ToString("0.00"));
                            __builder.AddMarkupContent(279, ")\r\n                                        ");
                            __builder.CloseElement();
                            __builder.AddMarkupContent(280, "\r\n\r\n                                        ");
                            __builder.OpenElement(281, "span");
                            __builder.AddAttribute(282, "class", "series-value ml-4");
                            __builder.AddContent(283, FormatValue?.Invoke(series, series.YSide, forecastPoint.Value) ?? forecastPoint.Value.ToString("0.00"));
                            __builder.AddMarkupContent(284, "*\r\n                                        ");
                            __builder.CloseElement();
                            __builder.CloseElement();
                        }
                        else
                        {
                            __builder.OpenElement(285, "span");
                            __builder.AddAttribute(286, "class", "series-value");
                            __builder.AddContent(287, FormatValue?.Invoke(series, series.YSide, point.SeriesPoint.Value) ?? point.SeriesPoint.Value.ToString("0.00"));
                            __builder.CloseElement();
                        }

                        __builder.CloseElement();

                        // The growth tag compares the forecast value when one exists, otherwise
                        // the actual value, against the compare value at the hovered index. The
                        // compare value is shown beside it.
                        if (hasComparePoint)
                        {
                            var compareValue = series.ComparePoints![_highlightedXIndex!.Value].Value;
                            var growPercentage = ChartHelper.CalculateGrowPercentage(forecastPoint?.Value ?? point.SeriesPoint.Value, compareValue, series.LowerIsBetter, out var isGain);

                            __builder.OpenElement(288, "div");
                            __builder.AddAttribute(289, "class", "tooltip-item justify-space-between align-center");
                            __builder.OpenElement(290, "div");
                            __builder.AddAttribute(291, "class", "d-flex align-center");
                            __builder.AddMarkupContent(292, "<div class=\"color-marker\"></div>\r\n                                        ");
                            __builder.OpenElement(293, "span");
                            __builder.AddAttribute(294, "class", "compare-tag ml-12 " + (isGain ? "gain" : "loss"));
                            // The three-section format shows a sign for positive and negative
                            // values and none for zero. The escaped % is a literal and does not
                            // scale by 100. Examples: 12.3 → "+12.30%", −4 → "-4.00%", 0 →
                            // "0.00%".
                            __builder.AddContent(295, growPercentage.ToString("+0.00\\%;-0.00\\%;0.00\\%"));
                            __builder.CloseElement();
                            __builder.CloseElement();
                            __builder.AddMarkupContent(296, "\r\n\r\n\r\n                                    ");
                            __builder.OpenElement(297, "div");
                            __builder.AddAttribute(298, "class", "series-value compare");
                            __builder.AddContent(299, FormatValue?.Invoke(series, series.YSide, compareValue) ?? compareValue.ToString("0.00"));
                            __builder.CloseElement();
                            __builder.CloseElement();
                        }

                        // Totals add the actual point value, not the forecast value, for the
                        // series' own axis side. Totals are only collected in shared mode.
                        if (Options.TooltipOptions.ShowTotals)
                        {
                            totals[series.YSide] = totals.GetValueOrDefault(series.YSide, 0M) + point.SeriesPoint.Value;
                        }
                    }
                    else
                    {
                        // Single-series mode lays out up to three sections, in order: expected
                        // (forecast), actual, and compared-to.
                        var forecastPoint = series.ForecastPoints?.FirstOrDefault(candidate => candidate.Date == point.SeriesPoint.Date);

                        __builder.OpenElement(300, "div");
                        __builder.AddAttribute(301, "class", "d-flex flex-column");
                        __builder.OpenElement(302, "span");
                        __builder.AddAttribute(303, "class", "series-name");
                        __builder.AddContent(304, series.Name);
                        __builder.AddContent(305, " ");
                        __builder.AddContent(306, series.Group);
                        __builder.CloseElement();
                        __builder.AddMarkupContent(307, "\r\n\r\n                                ");
                        __builder.OpenElement(308, "span");
                        __builder.AddAttribute(309, "class", "series-date ml-8");
                        __builder.AddContent(310, pointDate);
                        __builder.CloseElement();
                        __builder.CloseElement();

                        if (forecastPoint != null)
                        {
                            __builder.OpenElement(311, "div");
                            __builder.AddAttribute(312, "class", "single-series-tooltip-section mb-4");
                            __builder.OpenElement(313, "div");
                            __builder.AddAttribute(314, "class", "series-color-indicator");
                            // The striped indicator marks the expected section, matching the
                            // striped forecast bars.
                            __builder.AddAttribute(315, "style", "background: repeating-linear-gradient(\r\n                                                        45deg,\r\n                                                        " + series.Color + "55,\r\n                                                        " + series.Color + "55 5px,\r\n                                                        " + series.Color + " 5px,\r\n                                                        " + series.Color + " 10px\r\n                                                    );");
                            __builder.CloseElement();
                            __builder.AddMarkupContent(316, "\r\n\r\n                                    ");
                            __builder.OpenElement(317, "div");
                            __builder.AddAttribute(318, "class", "series-values-container");
                            __builder.OpenElement(319, "span");
                            __builder.AddAttribute(320, "class", "tooltip-subtitle");
                            __builder.AddContent(321, (string)_stringLocalizer["Expected"]);
                            __builder.AddContent(322, ":");
                            __builder.CloseElement();
                            __builder.AddMarkupContent(323, "\r\n\r\n                                        ");
                            __builder.OpenElement(324, "span");
                            __builder.AddAttribute(325, "class", "series-value");
                            __builder.AddContent(326, FormatValue?.Invoke(series, series.YSide, forecastPoint.Value) ?? forecastPoint.Value.ToString("0.00"));
                            __builder.CloseElement();

                            // The growth tag sits in the expected section when a forecast exists.
                            // The actual section shows one only without a forecast, so at most one
                            // growth tag appears.
                            if (hasComparePoint)
                            {
                                var growPercentage = ChartHelper.CalculateGrowPercentage(forecastPoint.Value, series.ComparePoints![_highlightedXIndex!.Value].Value, series.LowerIsBetter, out var isGain);

                                __builder.OpenElement(327, "span");
                                __builder.AddAttribute(328, "class", "compare-tag " + (isGain ? "gain" : "loss"));
                                // Unlike the shared tooltip, positive values get no plus sign here
                                // and the % follows a space. Example: 12.3 → "12.30 %".
                                __builder.AddContent(329, growPercentage.ToString("0.00 \\%"));
                                __builder.CloseElement();
                            }

                            __builder.CloseElement();
                            __builder.CloseElement();
                        }

                        __builder.OpenElement(330, "div");
                        __builder.AddAttribute(331, "class", "single-series-tooltip-section");
                        __builder.OpenElement(332, "div");
                        __builder.AddAttribute(333, "class", "series-color-indicator");
                        __builder.AddAttribute(334, "style", "background-color: " + series.Color + ";");
                        __builder.CloseElement();
                        __builder.AddMarkupContent(335, "\r\n\r\n                                ");
                        __builder.OpenElement(336, "div");
                        __builder.AddAttribute(337, "class", "series-values-container");

                        if (forecastPoint != null)
                        {
                            __builder.OpenElement(338, "span");
                            __builder.AddAttribute(339, "class", "tooltip-subtitle");
                            __builder.AddContent(340, (string)_stringLocalizer["Actual"]);
                            __builder.AddContent(341, ":");
                            __builder.CloseElement();
                        }

                        __builder.OpenElement(342, "div");
                        __builder.AddAttribute(343, "class", "series-value");
                        __builder.AddContent(344, FormatValue?.Invoke(series, series.YSide, point.SeriesPoint.Value) ?? point.SeriesPoint.Value.ToString("0.00"));
                        __builder.CloseElement();

                        if (forecastPoint == null && hasComparePoint)
                        {
                            var growPercentage = ChartHelper.CalculateGrowPercentage(point.SeriesPoint.Value, series.ComparePoints![_highlightedXIndex!.Value].Value, series.LowerIsBetter, out var isGain);

                            __builder.OpenElement(345, "span");
                            __builder.AddAttribute(346, "class", "compare-tag " + (isGain ? "gain" : "loss"));
                            __builder.AddContent(347, growPercentage.ToString("0.00 \\%"));
                            __builder.CloseElement();
                        }

                        __builder.CloseElement();
                        __builder.CloseElement();

                        // The compare section shows ComparePeriodDescription and the compare value
                        // at the hovered index.
                        if (hasComparePoint)
                        {
                            var compareValue = series.ComparePoints![_highlightedXIndex!.Value].Value;

                            __builder.OpenElement(348, "div");
                            __builder.AddAttribute(349, "class", "single-series-tooltip-section mt-4");
                            __builder.OpenElement(350, "div");
                            __builder.AddAttribute(351, "class", "series-color-indicator");
                            __builder.AddAttribute(352, "style", "background-color: " + series.Color + ";\r\n                                                filter: grayscale(0.5);");
                            __builder.CloseElement();
                            __builder.AddMarkupContent(353, "\r\n\r\n                                    ");
                            __builder.OpenElement(354, "div");
                            __builder.AddAttribute(355, "class", "series-values-container");
                            __builder.OpenElement(356, "span");
                            __builder.AddAttribute(357, "class", "tooltip-subtitle compare-label");
                            __builder.AddContent(358, (string)_stringLocalizer["ComparedTo"]);
                            __builder.AddContent(359, ":");
                            __builder.CloseElement();
                            __builder.AddMarkupContent(360, "\r\n\r\n                                        ");
                            __builder.OpenElement(361, "span");
                            __builder.AddAttribute(362, "class", "series-date");
                            __builder.OpenElement(363, "b");
                            __builder.AddContent(364, ComparePeriodDescription);
                            __builder.CloseElement();
                            __builder.CloseElement();
                            __builder.AddMarkupContent(365, "\r\n\r\n                                        ");
                            __builder.OpenElement(366, "span");
                            __builder.AddAttribute(367, "class", "series-value");
                            __builder.AddContent(368, FormatValue?.Invoke(series, series.YSide, compareValue) ?? compareValue.ToString("0.00"));
                            __builder.CloseElement();
                            __builder.CloseElement();
                            __builder.CloseElement();
                        }
                    }
                }

                // One total row is added per y-axis side that received values. total.Value is
                // always set, because each entry was created by addition.
                if (Options.TooltipOptions.ShowTotals)
                {
                    foreach (var total in totals)
                    {
                        var totalValue = total.Value!.Value;

                        __builder.OpenElement(369, "div");
                        __builder.AddAttribute(370, "class", "tooltip-item");
                        __builder.OpenElement(371, "div");
                        __builder.AddAttribute(372, "class", "d-flex align-center");
                        __builder.AddMarkupContent(373, "<div class=\"color-marker\"></div>\r\n                                    ");
                        __builder.OpenElement(374, "span");
                        __builder.AddAttribute(375, "class", "series-name");
                        __builder.AddContent(376, (string)_stringLocalizer["Total"]);
                        __builder.CloseElement();
                        __builder.CloseElement();
                        __builder.AddMarkupContent(377, "\r\n\r\n                                ");
                        __builder.OpenElement(378, "div");
                        __builder.AddAttribute(379, "class", "series-value");
                        __builder.AddContent(380, FormatValue?.Invoke(null!, total.Key, totalValue) ?? totalValue.ToString("0.00"));
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                }

                if (hasForecast)
                {
                    __builder.OpenElement(381, "div");
                    __builder.AddAttribute(382, "class", "ml-8");
                    __builder.OpenElement(383, "span");
                    __builder.AddContent(384, "* ");
                    __builder.AddContent(385, (string)_stringLocalizer["Expected"]);
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                __builder.CloseElement();
            }

            __builder.CloseElement();

            // The overlay with a spinner is shown for as long as IsLoading is true.
            if (IsLoading)
            {
                __builder.OpenElement(386, "div");
                __builder.AddAttribute(387, "class", "renbetia-loading-overlay visible");
                __builder.OpenComponent<HexeProgressCircular>(388);
                __builder.AddComponentParameter(389, "Color", ProgressColor.Primary);
                __builder.AddComponentParameter(390, "IsIndeterminate", true);
                __builder.AddComponentParameter(391, "Size", 56);
                __builder.CloseComponent();
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }

        /// <summary>
        /// One drawable series derived from a source series. Type tells whether it draws the actual
        /// points, the forecast points or the compare points, and the three variants share the same
        /// Series reference.
        /// </summary>
        private abstract class RenderSeries
        {
            public HexeChartTemporizedSeries? Series { get; set; }
            public RenderSeriesType Type { get; set; }
            /// <summary>
            /// The x index at which this series' first render point sits. Forecast series set it
            /// from the position in Points of the first forecast date; Current and Compare series
            /// leave it at 0.
            /// </summary>
            public int StartIndexOffset { get; set; }
            public abstract RenderPoint? GetRenderPoint(int index);
        }

        private class RenderLineSeries : RenderSeries
        {
            /// <summary>
            /// An index below StartIndexOffset returns null. Higher indices are shifted by the
            /// offset and read from Points, and indices past the end return null. Example: offset 5
            /// and index 7 read Points[2].
            /// </summary>
            public override RenderPoint? GetRenderPoint(int index)
            {
                if (index < StartIndexOffset)
                {
                    return null;
                }
                return Points?.ElementAtOrDefault(index - StartIndexOffset);
            }
            /// <summary>
            /// Points holds the points registered for index lookups. Line.Points holds the points
            /// the path was drawn through and may start with an extra point prepended for
            /// forecasts.
            /// </summary>
            public List<RenderPoint>? Points { get; set; }
            public RenderLine? Line { get; set; }
        }

        private class RenderBarSeries : RenderSeries
        {
            public override RenderPoint? GetRenderPoint(int index)
            {
                if (index < StartIndexOffset)
                {
                    return null;
                }
                return Bars?.ElementAtOrDefault(index - StartIndexOffset);
            }
            public List<RenderBar>? Bars { get; set; }
        }

        private class RenderPoint
        {
            /// <summary>
            /// Position is in SVG user units, with Y growing downward, as GetYPoint returns it.
            /// </summary>
            public required Vector2 Position { get; set; }
            public HexeChartTemporizedPoint? SeriesPoint { get; set; }
        }

        /// <summary>
        /// Geometry of one drawn line or area. Each instance gets a new Id, so the clip path and
        /// gradient ids built from it do not collide between series.
        /// </summary>
        private class RenderLine
        {
            public string Id { get; } = Guid.NewGuid().ToString();
            public required string Fill { get; set; }
            public required string Stroke { get; set; }
            public required string Path { get; set; }
            public required List<RenderPoint> Points { get; set; }
            public bool HasArea { get; set; }
            public string? MaskPath { get; set; }
            /// <summary>
            /// Top edge of the area gradient rectangle. GetLineRenders sets it slightly above the
            /// highest point, so the clip path shapes the fill.
            /// </summary>
            public float MaxY { get; set; }
        }

        /// <summary>
        /// Position holds the bar's right edge and value end; Area is the hover and click hit box;
        /// Path is the drawn outline.
        /// </summary>
        private class RenderBar : RenderPoint
        {
            public required string Fill { get; set; }
            public RectangleF Area { get; set; }
            public string? Path { get; set; }
        }

        /// <summary>
        /// Gap is the number of distinct dates for the x axis and the value span mapped onto the
        /// plot height for the y axis. Values is only filled for the x axis.
        /// </summary>
        private class AxisLimits<T>
        {
            public required T Max { get; set; }
            public required T Min { get; set; }
            public required decimal Gap { get; set; }
            public T[] Values { get; set; } = [];
        }

        /// <summary>
        /// Label text with its SVG anchor point and the text-anchor value applied to it.
        /// </summary>
        private class AxisLabels
        {
            public Vector2 Position { get; set; }
            public required string Label { get; set; }
            public string? TextAnchor { get; set; }
        }

        /// <summary>
        /// Current draws the actual points, Forecast the forecast points and Compare the compare
        /// points of the same source series.
        /// </summary>
        private enum RenderSeriesType
        {
            Current, Compare, Forecast
        }

        /// <summary>
        /// An annotation converted to SVG geometry. Either Area or LineStart with LineEnd is set,
        /// alongside the label box and label position.
        /// </summary>
        private class RenderAnnotation
        {
            public required HexeChartAnnotationBase AnnotationDefinition { get; set; }
            public bool IsVertical { get; set; }
            public Vector2 LabelPosition { get; set; }
            public RectangleF LabelContainer { get; set; }

            public RectangleF? Area { get; set; }

            public Vector2? LineStart { get; set; }
            public Vector2? LineEnd { get; set; }
        }
    }
}
