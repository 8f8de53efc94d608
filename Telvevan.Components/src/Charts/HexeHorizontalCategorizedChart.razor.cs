/*
 * Renders a horizontal bar chart as SVG, one row per categorized series. Each row has the name on
 * the left, the formatted value and an optional percentage-change tag on the right, and a second
 * comparison bar when compare series are shown. OnDataChanged runs on init, on a Data change and
 * on resize; it recomputes the row count, the row height and the x-axis limits, then rebuilds the
 * label lists that BuildRenderTree draws. Bar geometry is built during rendering and cached per
 * series Id and comparison flag until the next OnDataChanged. Mouse moves pick a row, and with a
 * non-shared tooltip also the bar under the cursor, for the tooltip and highlight shapes.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Progress;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using System.Drawing;
using System.Numerics;

namespace Telvevan.Components.Charts;

[OptimizeSetParameters]
[OptimizeRender]
public partial class HexeHorizontalCategorizedChart : HexeCategorizedChartComponentBase
{
    /// <summary>
    /// Fractions of the viewport passed to the base constructor as plot margins.
    /// </summary>
    private const float MARGIN_TOP_PERCENTAGE = 0.05f;
    private const float MARGIN_BOTTOM_PERCENTAGE = 0.05f;
    private const float MARGIN_LEFT_PERCENTAGE = 0.01f;
    private const float MARGIN_RIGHT_PERCENTAGE = 0.01f;
    /// <summary>
    /// Distance from a row's top to the baseline of its name and value labels, used by
    /// GetSeriesLabelYPoint.
    /// </summary>
    private const float LABEL_HEIGHT = 20f;
    private const float LABEL_MARGIN_BOTTOM = 8f;

    [Parameter]
    [EditorRequired]
    public List<HexeChartCategorizedSeries> Data { get; set; } = [];

    /// <summary>
    /// Bar render cache keyed by series Id plus whether it is the comparison bar. Only
    /// OnDataChanged clears it, so bars keep their geometry across renders until data or size
    /// changes.
    /// </summary>
    private readonly Dictionary<(Guid Id, bool IsComparison), RenderBarSeries> _cacheBars = [];
    private readonly List<AxisLabels> _yAxisLabels = [];
    private readonly List<AxisLabelsWithComparison> _yAxisValues = [];
    private readonly List<ZeroAxisLabel> _xAxisZeroValues = [];
    /// <summary>
    /// Index of the hovered row, or null when the pointer is outside; the row highlight and shared
    /// tooltip depend on it.
    /// </summary>
    private int? _highlightedIndex;
    private RenderBarSeries? _highlightedPoint;
    private float _tooltipPositionY;
    /// <summary>
    /// Height in pixels of one row, InnerHeight divided by the row count.
    /// </summary>
    private float _heightUnit;
    private int _yAxisElements;
    /// <summary>
    /// Set by OnDataChanged before any bar or zero-line position is computed, because GetXPoint
    /// reads it.
    /// </summary>
    private AxisLimits<decimal> _xAxisLimits = default!;
    /// <summary>
    /// Width reserved at the right edge for the percentage-change tag when a series has a compare
    /// value.
    /// </summary>
    private const float COMPARE_PERCENTAGE_WIDTH = 75f;
    private const float TAG_MARGIN_LEFT = 4f;
    // Corner radius of the bars and of the compare tags; grid rows as in the other charts.
    private const float BAR_RADIUS = 4f;
    private const int GRID_ROW_COUNT = 6;
    private bool _trackParameterChanges = true;
    private int? _oldDataCount = null;

    public HexeHorizontalCategorizedChart(IClientApplicationConfiguration applicationConfiguration, Microsoft.Extensions.Localization.IStringLocalizer<Resources.Translations> stringLocalizer)
        : base(applicationConfiguration, stringLocalizer, MARGIN_TOP_PERCENTAGE, MARGIN_BOTTOM_PERCENTAGE, MARGIN_LEFT_PERCENTAGE, MARGIN_RIGHT_PERCENTAGE)
    {
    }

    /// <summary>
    /// Recomputes layout whenever the Data parameter changes; the old list is not needed.
    /// </summary>
    [ObserveParameterChange(nameof(Data))]
    private void OnDataChanged(List<HexeChartCategorizedSeries> oldData) => OnDataChanged();

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Must run after base initialization so the viewport sizes used for row height are
        // available.
        OnDataChanged();
    }

    public override void OnSizeChanged()
    {
        base.OnSizeChanged();

        // Row height, label positions and bar geometry all derive from the viewport, so everything
        // is rebuilt after a resize.
        OnDataChanged();
    }

    protected override void OnMouseMove(float x, float y)
    {
        // Without rows there is no row to map to, and _heightUnit would be meaningless.
        if (IsLoading || _yAxisElements == 0) return;
        // Converts y to plot coordinates so that dividing by row height gives the row index.
        y -= _viewportSize.MarginTop;

        // Clamps the row index to [0, rows-1]. Example: _heightUnit 50 and y 120 after the margin
        // shift gives floor(2.4) = 2; y -10 gives 0.
        var selectedIndex = Math.Min(_yAxisElements - 1, Math.Max(0, (int)Math.Floor(y / _heightUnit)));

        RenderBarSeries? highlightedPoint = null;
        // With a per-bar tooltip, the hovered bar is found by hit-testing each rendered bar's Area
        // against the original, unshifted cursor point.
        if (Options.TooltipOptions.SharedTooltip == false)
        {
            var cursorPoint = new PointF(x, y + _viewportSize.MarginTop);
            highlightedPoint = GetCurrentRenderSeries().Where(serie => serie.Area.Contains(cursorPoint)).FirstOrDefault();
        }

        // Skips the re-render while the pointer stays on the same row and bar, so mouse moves
        // within a bar cost nothing.
        if (selectedIndex == _highlightedIndex && highlightedPoint?.Position == _highlightedPoint?.Position)
        {
            return;
        }

        _highlightedIndex = selectedIndex;
        // Tooltip anchor is the bottom edge of the hovered row.
        _tooltipPositionY = _viewportSize.MarginTop + (_heightUnit * (selectedIndex + 1));
        // In the lower half of the chart the tooltip flips to open downward and is anchored one
        // row higher, at the row's top edge.
        var overflowToBottom = _tooltipPositionY > _viewportSize.OuterHeight / 2;
        UpdateTooltipPosition(_viewportSize.MarginLeft + _viewportSize.InnerWidth/6, _tooltipPositionY - (overflowToBottom ? _heightUnit : 0), false, overflowToBottom);
        _highlightedPoint = highlightedPoint;

        ForceStateHasChanged();
    }

    protected override void OnMouseLeave()
    {
        _highlightedIndex = null;
        _highlightedPoint = null;
        ForceStateHasChanged();
    }

    /// <summary>
    /// Order matters: row count, axis limits and row height must be set before the label generators
    /// run, because those generators read them. The lists are filled eagerly here so
    /// BuildRenderTree just iterates stored results.
    /// </summary>
    private void OnDataChanged()
    {
        _cacheBars.Clear();

        var seriesList = Data ?? [];
        // While loading, the row count comes from the viewport height instead of the data.
        _yAxisElements = IsLoading ? this.GetLoadingSeriesCount() : seriesList.Count;
        _xAxisLimits = this.GetXAxisLimits(seriesList);
        _heightUnit = _viewportSize.InnerHeight / _yAxisElements;
        _yAxisLabels.Clear();
        _yAxisLabels.AddRange(this.GetYAxisLabels());
        _yAxisValues.Clear();
        _yAxisValues.AddRange(this.GetYAxisValues());
        _xAxisZeroValues.Clear();
        _xAxisZeroValues.AddRange(this.GetZeroValues());

        this.RequireRender();
    }

    /// <summary>
    /// Chooses the series for the tooltip: the hovered bar's series by default, or with a shared
    /// tooltip the Data entry of the hovered row.
    /// </summary>
    protected override HexeChartCategorizedSeries? GetChartCategorizedSeries()
    {
        var result = _highlightedPoint?.Series;
        if (Options.TooltipOptions.SharedTooltip && _highlightedIndex is not null)
        {
            result = Data[_highlightedIndex.Value];
        }

        return result;
    }

    /// <summary>
    /// Computes the x-axis range. The maximum is padded by ChartPaddingY and the minimum never
    /// exceeds 0. Example: values 10, 40 and -20 with padding 0.1 give max 44 and min -20, then -22
    /// after padding when not zero-based. CalculateNiceScale then adjusts both ends and returns the
    /// gap.
    /// </summary>
    private AxisLimits<decimal> GetXAxisLimits(List<HexeChartCategorizedSeries> series)
    {
        // Loading placeholders use values in [0,1), so a fixed 0..1 axis fits them.
        if (IsLoading)
            return new AxisLimits<decimal>
            {
                Gap = 1,
                Max = 1,
                Min = 0
            };

        var allValues = series.Select(point => point.Value);
        if (Options.PlotOptions.ShowCompareSeries)
        {
            allValues = allValues.Concat(series.Where(point => point.CompareValue is not null).Select(point => point.CompareValue!.Value));
        }

        // DefaultIfEmpty makes an empty series list give 0 instead of throwing, so both ends
        // become 0.
        var max = allValues.DefaultIfEmpty().Max() * (1M + (decimal)Options.PlotOptions.ChartPaddingY);
        var min = Math.Min(0, allValues.DefaultIfEmpty().Min());

        // Zero-based charts clip negative values to an axis starting at 0.
        if (Options.PlotOptions.ZeroBased)
        {
            min = Math.Max(min, 0);
        }
        else if (min < 0)
        {
            min -= Math.Abs(min * (decimal)Options.PlotOptions.ChartPaddingY);
            // Keeps 0 inside the axis when every value is negative, since bars end at 0.
            max = Math.Max(max, 0);
        }

        var diff = ChartHelper.CalculateNiceScale(ref min, ref max, GRID_ROW_COUNT);

        
        return new AxisLimits<decimal>
        {
            Min = min,
            Max = max,
            Gap = diff
        };
    }

    /// <summary>
    /// Yields one name label per row at the left margin. Names are shrunk to fit the width left
    /// after 120 pixels and the compare tag area.
    /// </summary>
    private IEnumerable<AxisLabels> GetYAxisLabels()
    {
        if (IsLoading) yield break;

        for (var i = 0; i < _yAxisElements; ++i)
        {
            var label = Data.Count >= _yAxisElements
                ? ShrinkLabel(Data[i].Name, _viewportSize.InnerWidth - 120f - COMPARE_PERCENTAGE_WIDTH, Options.PlotOptions.SeriesLabelSeparator, SvgId, "1em")
                : string.Empty;
            
            yield return new AxisLabels
            { 
                Label = label,
                Position = new Vector2 { X = _viewportSize.MarginLeft, Y = this.GetSeriesLabelYPoint(i) }
            };
        }
    }

    /// <summary>
    /// Yields the value label for each row at the right edge, shifted left by the tag width when
    /// the row has a compare value. It also yields the formatted percentage change and the rounded
    /// tag path behind it.
    /// </summary>
    private IEnumerable<AxisLabelsWithComparison> GetYAxisValues()
    {
        if (IsLoading) yield break;

        for (var i = 0; i < _yAxisElements; ++i)
        {
            var point = Data[i];
            string? compareValue = null;
            var isGain = false;
            if (point.CompareValue is not null)
            {
                // isGain is set by the helper and takes LowerIsBetter into account; it picks the
                // green or red tag colors in rendering.
                var growPercentage = ChartHelper.CalculateGrowPercentage(point.Value, point.CompareValue.Value, point.LowerIsBetter, out isGain);
                // Keeps tags short. Example: 12.34 becomes "+12.3%", while 1500 is divided by 1000
                // and shown as "+1.5k%". The format sections give positive, negative and zero
                // variants.
                if (Math.Abs(growPercentage) < 1000M)
                {
                    compareValue = growPercentage.ToString("+0.0\\%;-0.0\\%;0.0\\%");
                }
                else
                {
                    growPercentage /= 1000M;
                    compareValue = growPercentage.ToString("+0.0k\\%;-0.0k\\%");
                }
            }

            var rightLimit = _viewportSize.MarginLeft + _viewportSize.InnerWidth;
            var graphicXPosition = rightLimit - (point.CompareValue is not null ? COMPARE_PERCENTAGE_WIDTH : 0);
            var y = this.GetSeriesLabelYPoint(i);

            // The value label uses FormatValue when one is supplied, otherwise two decimals.
            yield return new AxisLabelsWithComparison
            {
                Label = FormatValue?.Invoke(point, point.Value) ?? point.Value.ToString("0.00"),
                CompareValue = compareValue,
                IsGain = isGain,
                Position = new Vector2
                {
                    X = graphicXPosition,
                    Y = y,
                },
                CompareTagPath = ChartHelper.RoundedBarCommand(graphicXPosition + TAG_MARGIN_LEFT, y - 15f, graphicXPosition + COMPARE_PERCENTAGE_WIDTH - TAG_MARGIN_LEFT, y + 6f, BAR_RADIUS)
            };
        }
    }

    /// <summary>
    /// Draws a vertical zero marker per row, only when the axis spans both sides of zero.
    /// </summary>
    private IEnumerable<ZeroAxisLabel> GetZeroValues()
    {
        if (IsLoading) yield break;
        
        this.GetRowRenderParameters(out var labelSpacer, out var rowCount, out var singleRowHeight);

        for (var i = 0; i < _yAxisElements; ++i)
        {
            if (_xAxisLimits.Min < 0 && _xAxisLimits.Max > 0)
            {
                var xPoint = this.GetXPoint(0) ;
                var yPoint = this.GetSeriesLabelYPoint(i) + LABEL_MARGIN_BOTTOM;
                // The marker runs from just under the row label down past one bar, or past two
                // bars when comparison bars are shown.
                var lineBottomPoint = yPoint +  singleRowHeight * (Options.PlotOptions.ShowCompareSeries ? 2 : 1);

                yield return new ZeroAxisLabel
                {
                    Label = "0 (zero)",
                    Position = new Vector2 { X = xPoint - 4, Y = lineBottomPoint + 16f },
                    LineStartPoint = new Vector2 { X = xPoint, Y = yPoint + 3 },
                    LineEndPoint = new Vector2 { X = xPoint, Y = lineBottomPoint }
                };
            }
        }
    }

    /// <summary>
    /// Two gray placeholder blocks per loading row, one at the left margin and one 150 pixels from
    /// the right edge, matching the 150-wide rects drawn in BuildRenderTree.
    /// </summary>
    private IEnumerable<Vector2> GetLoadingLabelsPoints()
    {
        if (IsLoading == false) yield break;

        var count = this.GetLoadingSeriesCount();

        for (var i = 0; i < count; ++i)
        {
            yield return new Vector2
            {
                X = _viewportSize.MarginLeft,
                Y = _viewportSize.MarginTop + (_heightUnit * i)
            };

            yield return new Vector2
            {
                X = _viewportSize.MarginLeft + _viewportSize.InnerWidth - 150f,
                Y = _viewportSize.MarginTop + (_heightUnit * i)
            };
        }
    }

    private IEnumerable<RenderBarSeries> GetCurrentRenderSeries()
    {
        if (IsLoading)
        {
            // Loading rows get an Id built from their two-digit index so each one caches
            // separately. Because of the cache, their random lengths stay fixed until the next
            // OnDataChanged.
            var loadPoints = Enumerable.Range(0, GetLoadingSeriesCount()).Select(point => new HexeChartCategorizedSeries
            {
                Id = new Guid(new string('0', 30) + point.ToString("00")),
                Color = RenbetiaTheme.CURRENT.Palette.GrayLight4,
                Name = "loading " + point,
                Value = (decimal)Random.Shared.NextDouble(),
                CompareValue = (decimal)Random.Shared.NextDouble()
            })
            .ToList();

            return GetBarRenders(loadPoints);
        }

        return GetBarRenders(Data);
    }

    /// <summary>
    /// Yields the main bar and, when compare series are shown and a compare value exists, the
    /// comparison bar for each series. Bars found in _cacheBars are reused.
    /// </summary>
    private IEnumerable<RenderBarSeries> GetBarRenders(List<HexeChartCategorizedSeries> seriesPoints)
    {
        this.GetRowRenderParameters(out var labelSpacer, out var rowCount, out var singleRowHeight);

        var serieIndex = new List<Guid>();
        for (var seriesPointIndex = 0; seriesPointIndex < seriesPoints.Count; ++seriesPointIndex)
        {
            var currentSeries = seriesPoints[seriesPointIndex];
            if (_cacheBars.TryGetValue((currentSeries.Id, false), out var serieBar))
            {
                yield return serieBar;

                if (Options.PlotOptions.ShowCompareSeries == false || currentSeries.CompareValue is null) continue;

                if (_cacheBars.TryGetValue((currentSeries.Id, true), out var compareSerieBar))
                {
                    yield return compareSerieBar;
                    continue;
                }
            }

            // The row index is the position of the series Id's first occurrence in this pass.
            // Example: Ids A, B, A map to rows 0, 1, 0, so a repeated Id shares a row.
            var absoluteYIndex = serieIndex.FindIndex(serie => serie == currentSeries.Id);
            if (absoluteYIndex < 0)
            {
                absoluteYIndex = serieIndex.Count;
                serieIndex.Add(currentSeries.Id);
            }

            // offsetTop is labelSpacer times rowCount, which is 28 in both modes, leaving room
            // under the row's name label.
            yield return _cacheBars[(currentSeries.Id, false)] = this.RenderBar(rowCount, singleRowHeight, (labelSpacer * rowCount), currentSeries, absoluteYIndex, false);

            if (Options.PlotOptions.ShowCompareSeries)
            {
                if (currentSeries.CompareValue is not null)
                    yield return _cacheBars[(currentSeries.Id, true)] = this.RenderBar(rowCount, singleRowHeight, (labelSpacer * rowCount), currentSeries, absoluteYIndex, true);
            }
        }
    }

    /// <summary>
    /// Builds one bar. Position.X is the right end of the bar and Position.Y its bottom edge. The
    /// comparison bar sits one bar height below the main bar within the same row.
    /// </summary>
    private RenderBarSeries RenderBar(
        float rowCount, float singleRowHeight, float offsetTop,
        HexeChartCategorizedSeries currentSeries, int absoluteY, bool isComparison
    )
    {
        var serieValue = !isComparison ? currentSeries.Value : currentSeries.CompareValue!.Value;

        // Left end of the bar: the value's own x for a negative value on a non-zero-based axis,
        // otherwise the zero line. A negative bar therefore spans from its value to 0.
        var zeroPoint = this.GetXPoint(serieValue < 0 && Options.PlotOptions.ZeroBased == false ? serieValue : 0);

        // The right end is clamped to the zero line for negative values, so negative bars end at
        // 0.
        var result = new RenderBarSeries
        {
            Series = currentSeries,
            Fill = currentSeries.Color,
            Position = new Vector2
            {
                X = this.GetXPoint(serieValue >= 0 ? serieValue : 0),
                Y = _viewportSize.MarginTop + (float)(absoluteY * _heightUnit) + offsetTop + ((isComparison ? 2 : 1) * singleRowHeight)
            },
            IsComparison = isComparison
        };

        // Hit area for per-bar tooltips and the highlight rectangle; it starts at the left margin
        // regardless of where the visible bar starts.
        result.Area = new RectangleF(
            _viewportSize.MarginLeft,
            result.Position.Y - singleRowHeight,
            result.Position.X - _viewportSize.MarginLeft,
            singleRowHeight
        );

        // The bar gap is applied only when two bars share a row.
        result.Path = ChartHelper.RoundedBarCommand(zeroPoint, result.Position.Y - singleRowHeight + (rowCount == 1 ? 0 : Options.PlotOptions.Bar.Gap), result.Position.X, result.Position.Y, BAR_RADIUS);
        // Full-width track drawn behind each bar at the same height.
        result.FullPath = ChartHelper.RoundedBarCommand(_viewportSize.MarginLeft, result.Position.Y - singleRowHeight + (rowCount == 1 ? 0 : Options.PlotOptions.Bar.Gap), _viewportSize.MarginLeft + _viewportSize.InnerWidth, result.Position.Y, BAR_RADIUS);

        return result;
    }

    /// <summary>
    /// Maps a value to an x pixel: MarginLeft + (InnerWidth / Gap) * (value - Min). Example:
    /// InnerWidth 600, Gap 300 and Min 0 put 150 at MarginLeft + 300.
    /// </summary>
    private float GetXPoint(decimal value) => (float)(_viewportSize.MarginLeft + ((_viewportSize.InnerWidth / (float)_xAxisLimits.Gap) * (float)(value - _xAxisLimits.Min)));
    /// <summary>
    /// Bar height per row. Example: _heightUnit 80 and Bar.Width 0.8 give 80*0.8-28 = 36 for a
    /// single bar, and 80/2*0.8-14 = 18 with comparison bars. The result never drops below 6.
    /// </summary>
    private void GetRowRenderParameters(out float labelSpacer, out float rowCount, out float singleRowHeight)
    {
        labelSpacer = 28;
        rowCount = 1;

        if (Options.PlotOptions.ShowCompareSeries)
            rowCount = 2;

        labelSpacer /= rowCount;
        singleRowHeight = Math.Max(6f, _heightUnit / rowCount * Options.PlotOptions.Bar.Width - labelSpacer);
    }

    private float GetSeriesLabelYPoint(int serieIndex) => _viewportSize.MarginTop + (_heightUnit * serieIndex) + LABEL_HEIGHT;
    /// <summary>
    /// Number of placeholder rows: OuterHeight / 100 with compare series, otherwise / 75. Example:
    /// a height of 400 gives 4 or 5.
    /// </summary>
    private int GetLoadingSeriesCount() => (int)Math.Floor(_viewportSize.OuterHeight / (Options.PlotOptions.ShowCompareSeries ? 100 : 75d));

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "hexe-chart");
        // The chart stays invisible until the base class reports sizes, so no layout computed from
        // zero sizes flashes on screen.
        __builder.AddAttribute(2, "style", "opacity: " + ((_isSizesInitialized) ? 1 : 0));

        __builder.OpenElement(3, "svg");
        __builder.AddAttribute(4, "id", SvgId);
        __builder.AddAttribute(5, "xmlns", "http://www.w3.org/2000/svg");
        __builder.AddAttribute(6, "viewBox", "0 0 " + FormatNumber(_viewportSize.OuterWidth) + " " + FormatNumber(_viewportSize.OuterHeight));

        #region Y axis categories (left side)
        foreach (var render in _yAxisLabels)
        {
            __builder.OpenElement(7, "text");
            __builder.AddAttribute(8, "x", FormatNumber(render.Position.X));
            __builder.AddAttribute(9, "y", FormatNumber(render.Position.Y));
            __builder.AddAttribute(10, "class", "series-label-name horizontal-chart");
            __builder.SetKey(render);
            __builder.AddContent(11, render.Label);
            __builder.CloseElement();
        }
        #endregion

        #region Y axis values (right side)
        foreach (var serie in _yAxisValues)
        {
            __builder.OpenElement(12, "text");
            __builder.AddAttribute(13, "x", FormatNumber(serie.Position.X));
            __builder.AddAttribute(14, "y", FormatNumber(serie.Position.Y));
            __builder.AddAttribute(15, "class", "series-label-value horizontal-chart");
            __builder.SetKey(serie);
            __builder.AddContent(16, serie.Label);
            __builder.CloseElement();

            if (string.IsNullOrEmpty(serie.CompareValue) == false)
            {
                __builder.OpenElement(17, "g");

                __builder.OpenElement(18, "path");
                __builder.AddAttribute(19, "d", serie.CompareTagPath);
                __builder.AddAttribute(20, "fill", serie.IsGain ? RenbetiaTheme.CURRENT.Palette.TagSuccessBackground : RenbetiaTheme.CURRENT.Palette.TagDangerBackground);
                __builder.CloseElement();
                __builder.AddMarkupContent(21, "\n\n                        ");
                __builder.OpenElement(22, "text");
                __builder.AddAttribute(23, "style", "font-weight: 600; font-size: 0.9em;");
                __builder.AddAttribute(24, "fill", serie.IsGain ? RenbetiaTheme.CURRENT.Palette.TagSuccessText : RenbetiaTheme.CURRENT.Palette.TagDangerText);
                // Centers the change text in its tag. The tag spans X+4 to X+71, and X + 2 + 35.5
                // = X + 37.5 is its midpoint.
                __builder.AddAttribute(25, "x", FormatNumber(serie.Position.X + (TAG_MARGIN_LEFT / 2) + ((COMPARE_PERCENTAGE_WIDTH - TAG_MARGIN_LEFT) / 2)));
                __builder.AddAttribute(26, "y", FormatNumber(serie.Position.Y));
                __builder.AddAttribute(27, "text-anchor", "middle");
                __builder.AddContent(28, serie.CompareValue);
                __builder.CloseElement();

                __builder.CloseElement();
            }
        }
        #endregion

        #region Y axis labels beginning loading effect
        foreach (var point in this.GetLoadingLabelsPoints())
        {
            __builder.OpenElement(29, "rect");
            __builder.AddAttribute(30, "x", FormatNumber(point.X));
            __builder.AddAttribute(31, "y", FormatNumber(point.Y));
            __builder.AddAttribute(32, "fill", RenbetiaTheme.CURRENT.Palette.GrayLight5);
            __builder.AddAttribute(33, "height", "20");
            __builder.AddAttribute(34, "width", "150");
            __builder.CloseElement();
        }
        #endregion

        // Each bar is drawn as a faint full-width track, then the value bar, then for comparison
        // bars a gray overlay on the track that sets them apart from the main bar.
        foreach (var serie in GetCurrentRenderSeries())
        {
            __builder.OpenElement(35, "path");
            __builder.AddAttribute(36, "d", serie.FullPath);
            __builder.AddAttribute(37, "fill", serie.Fill);
            __builder.AddAttribute(38, "opacity", "0.15");
            __builder.CloseElement();

            __builder.OpenElement(39, "path");
            __builder.AddAttribute(40, "class", "bar-chart-series");
            __builder.AddAttribute(41, "d", serie.Path);
            __builder.AddAttribute(42, "fill", serie.Fill);
            __builder.AddAttribute(43, "stroke", "transparent");
            __builder.CloseElement();

            if (serie.IsComparison)
            {
                __builder.OpenElement(44, "path");
                __builder.AddAttribute(45, "d", serie.FullPath);
                __builder.AddAttribute(46, "fill", _applicationConfiguration.UseDarkTheme ? "#5D5D5D80" : "#7D7D7D30");
                __builder.CloseElement();
            }
        }

        #region X axis marks " 0 - zero"
        foreach (var render in _xAxisZeroValues)
        {
            __builder.OpenElement(47, "text");
            __builder.AddAttribute(48, "x", FormatNumber(render.Position.X));
            __builder.AddAttribute(49, "y", FormatNumber(render.Position.Y));
            __builder.AddAttribute(50, "class", "series-label-name horizontal-zero-label");
            __builder.SetKey(render);
            __builder.AddContent(51, render.Label);
            __builder.CloseElement();

            __builder.AddMarkupContent(52, "\n\n                ");

            __builder.OpenElement(53, "line");
            __builder.AddAttribute(54, "x1", FormatNumber(render.LineStartPoint.X));
            __builder.AddAttribute(55, "y1", FormatNumber(render.LineStartPoint.Y));
            __builder.AddAttribute(56, "x2", FormatNumber(render.LineEndPoint.X));
            __builder.AddAttribute(57, "y2", FormatNumber(render.LineEndPoint.Y));
            __builder.AddAttribute(58, "stroke", _applicationConfiguration.UseDarkTheme ? RenbetiaTheme.CURRENT.Palette.GrayDark2 : RenbetiaTheme.CURRENT.Palette.GrayLight1);
            __builder.AddAttribute(59, "stroke-width", "2");
            __builder.CloseElement();
        }
        #endregion

        #region Tooltips points
        // Row highlight: a translucent full-width band covering the hovered row, whose top is the
        // tooltip anchor minus one row height.
        if (!IsLoading && _highlightedIndex is not null)
        {
            __builder.OpenElement(60, "rect");
            __builder.AddAttribute(61, "x", "0");
            __builder.AddAttribute(62, "y", FormatNumber(_tooltipPositionY - _heightUnit));
            __builder.AddAttribute(63, "width", FormatNumber(_viewportSize.OuterWidth));
            __builder.AddAttribute(64, "height", FormatNumber(_heightUnit));
            __builder.AddAttribute(65, "fill", "#00000015");
            __builder.CloseElement();

            // A per-bar tooltip also lightens the hovered bar's hit area.
            if (Options.TooltipOptions.SharedTooltip == false && _highlightedPoint is not null)
            {
                __builder.OpenElement(66, "rect");
                __builder.AddAttribute(67, "x", FormatNumber(_highlightedPoint.Area.X));
                __builder.AddAttribute(68, "y", FormatNumber(_highlightedPoint.Area.Y));
                __builder.AddAttribute(69, "height", FormatNumber(_highlightedPoint.Area.Height));
                __builder.AddAttribute(70, "width", FormatNumber(_highlightedPoint.Area.Width));
                __builder.AddAttribute(71, "fill", "#FFFFFF80");
                __builder.CloseElement();
            }
        }
        #endregion

        __builder.CloseElement(); // svg

        __builder.AddMarkupContent(72, "\n\n    ");

        __builder.AddContent(73, TooltipRenderFragment);

        // While loading, an indeterminate spinner overlay covers the placeholder chart.
        if (IsLoading)
        {
            __builder.OpenElement(74, "div");
            __builder.AddAttribute(75, "class", "hexe-loading-overlay visible");
            __builder.OpenComponent<HexeProgressCircular>(76);
            __builder.AddComponentParameter(77, "Color", (ProgressColor)(ProgressColor.Primary));
            __builder.AddComponentParameter(78, "IsIndeterminate", (bool)(true));
            __builder.AddComponentParameter(79, "Size", (int)(56));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        __builder.CloseElement(); // div
    }

    /// <summary>
    /// Axis range plus the gap returned by the nice-scale calculation; GetXPoint divides the inner
    /// width by Gap.
    /// </summary>
    private class AxisLimits<T>
    {
        public required T Max { get; set; }
        public required T Min { get; set; }
        public required decimal Gap { get; set; }
    }

    private class AxisLabels
    {
        public Vector2 Position { get; set; }
        public required string Label { get; set; }
    }

    private class AxisLabelsWithComparison : AxisLabels
    {
        public string? CompareValue { get; set; }
        public bool IsGain { get; set; }
        public string? CompareTagPath { get; set; }
    }

    private class ZeroAxisLabel : AxisLabels
    {
        public Vector2 LineStartPoint { get; set; }
        public Vector2 LineEndPoint { get; set; }
    }

    /// <summary>
    /// Geometry of one rendered bar: its bottom-right Position, hit-test Area, visible Path and
    /// full-width FullPath, with the series it came from.
    /// </summary>
    private class RenderBarSeries
    {
        public required Vector2 Position { get; set; }
        public HexeChartCategorizedSeries Series { get; set; } = default!;
        public required string Fill { get; set; }
        public RectangleF Area { get; set; }
        public string? Path { get; set; }
        public string? FullPath { get; set; }
        public bool IsComparison { get; set; }
    }
}
