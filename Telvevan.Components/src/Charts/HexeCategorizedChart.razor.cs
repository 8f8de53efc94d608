/*
 * Draws a categorized bar chart as SVG, with one horizontal slot per item in Data and an optional
 * second, desaturated bar beside it for the compare value. Whenever Data or the viewport size
 * changes, OnDataChanged recomputes the slot width, the Y-axis limits and both label lists, and
 * clears the bar cache. BuildRenderTree then reads those fields and pulls bars lazily from
 * GetCurrentRenderSeries, which fills the cache as it yields. Mouse moves map the cursor to a slot
 * index and, when the tooltip is not shared, to the hovered bar. Both drive the highlight overlays
 * and the tooltip. A custom SetParametersAsync detects Data changes by reference and count and
 * routes them to OnDataChanged.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Progress;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;
using Telvevan.Common.Helpers;
using Telvevan.Validation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.ComponentModel;
using System.Drawing;
using System.Numerics;
using System.Linq;

namespace Telvevan.Components.Charts;

/// <summary>
/// Bar chart whose layout state is all precomputed in fields, so rendering only reads them. While
/// IsLoading is set, it shows 30 placeholder bars and a spinner in place of the data.
/// </summary>
[OptimizeRender]
[OptimizeSetParameters]
public class HexeCategorizedChart : HexeCategorizedChartComponentBase
{
    [Parameter, EditorRequired]
    public List<HexeChartCategorizedSeries> Data
    {
        get; set;
    } = [];

    /// <summary>
    /// Render results keyed by (series Id, isComparison). An entry is reused until OnDataChanged
    /// clears the cache, so repeated renders and hit tests return the same geometry without
    /// recomputing it.
    /// </summary>
    private readonly Dictionary<(Guid, bool), RenderBarSeries> _cacheBars = [];
    private readonly List<AxisLabels> _xAxisLabels = [];
    private readonly List<AxisLabels> _yAxisLabels = [];
    /// <summary>
    /// Slot under the cursor, or null when the pointer is outside the chart. Together with
    /// _highlightedPoint, it decides whether a mouse move needs a re-render.
    /// </summary>
    private int? _highlightedXIndex;
    private RenderBarSeries? _highlightedPoint;
    /// <summary>
    /// Set to false while parameters are being tracked and back to true once the base
    /// SetParametersAsync returns. A SetParametersAsync call made in between therefore skips
    /// tracking.
    /// </summary>
    private bool _trackParameterChanges = true;
    private float _tooltipPositionX;
    /// <summary>
    /// Width of one category slot in viewport units, equal to the inner width divided by
    /// _xAxisElements.
    /// </summary>
    private float _widthUnit;
    private int _xAxisElements;
    private AxisLimits<decimal> _yAxisLimits;
    /// <summary>
    /// Count of the Data list when it was last accepted. Together with the reference check, it
    /// detects an in-place change of the list's length.
    /// </summary>
    private int? _oldDataCount;

    /// <summary>
    /// Number of placeholder slots shown while loading.
    /// </summary>
    private const int LOADING_POINTS = 30;
    private const float MARGIN_TOP_PERCENTAGE = 0f;
    private const float MARGIN_BOTTOM = 30f;
    private const float MARGIN_LEFT_PERCENTAGE = 0.07f;
    private const float MARGIN_RIGHT_PERCENTAGE = 0.05f;
    private const double GRID_ROW_COUNT = 6d;

    public HexeCategorizedChart(
        IClientApplicationConfiguration applicationConfiguration,
        IStringLocalizer<Translations> stringLocalizer) : base(applicationConfiguration, stringLocalizer, 0f, 0f, 0f, 0f) { }

    /// <summary>
    /// Receives the old Data value, which it ignores, and recomputes all layout from the current
    /// Data.
    /// </summary>
    [ObserveParameterChange(nameof(Data))]
    private void OnDataChanged(List<HexeChartCategorizedSeries> data)
    {
        OnDataChanged();
    }

    protected override void OnInitialized()
    {
        // Layout is computed once at start-up so that the first render has labels, limits and a
        // slot width.
        base.OnInitialized();
        OnDataChanged();
    }

    /// <summary>
    /// Rebuilds the margins from scratch on each resize. While loading, only the top and bottom
    /// margins are set. With visible axes, all four are set to leave room for labels. With
    /// HideAxis, all four stay at their reset values.
    /// </summary>
    public override void OnSizeChanged()
    {
        _marginTopConfiguration.Reset();
        _marginBottomConfiguration.Reset();
        _marginLeftConfiguration.Reset();
        _marginRightConfiguration.Reset();

        if (IsLoading)
        {
            _marginTopConfiguration.SetPercentageMargin(MARGIN_TOP_PERCENTAGE);
            _marginBottomConfiguration.SetValueMargin(MARGIN_BOTTOM);
        }
        else if (!Options.PlotOptions.HideAxis)
        {
            _marginTopConfiguration.SetPercentageMargin(MARGIN_TOP_PERCENTAGE);
            _marginBottomConfiguration.SetValueMargin(MARGIN_BOTTOM);
            _marginLeftConfiguration.SetPercentageMargin(MARGIN_LEFT_PERCENTAGE);
            _marginRightConfiguration.SetPercentageMargin(MARGIN_RIGHT_PERCENTAGE);
        }

        // OnDataChanged runs after the base call because the slot width and label positions are
        // derived from _viewportSize.
        base.OnSizeChanged();
        OnDataChanged();
    }

    protected override void OnMouseMove(float x, float y)
    {
        // With no slots there is nothing to hit test, and dividing by the slot width would give no
        // meaningful index.
        if (IsLoading || _xAxisElements == 0)
            return;

        x -= _viewportSize.MarginLeft;

        // Converts the X offset inside the plot area to a slot index clamped to the valid range.
        // For example, with MarginLeft 50 and a slot width of 40, a cursor at x=175 gives
        // floor(125/40)=3.
        int xIndex = Math.Min(_xAxisElements - 1, Math.Max(0, (int)Math.Floor(x / _widthUnit)));

        RenderBarSeries? point = null;
        // Per-bar hit testing runs only for a non-shared tooltip. A shared tooltip describes the
        // whole slot, so the bar under the cursor is not needed.
        if (!Options.TooltipOptions.SharedTooltip)
        {
            // The left margin is added back because bar areas are stored in full viewport
            // coordinates.
            PointF cursorPoint = new(x + _viewportSize.MarginLeft, y);
            point = GetCurrentRenderSeries().Where(serie => serie.Area.Contains(cursorPoint)).FirstOrDefault();
        }

        // Skips re-rendering while the cursor stays in the same slot over the same bar (or over no
        // bar). Bars are compared by their Position vector.
        if (xIndex == _highlightedXIndex && point?.Position == _highlightedPoint?.Position)
            return;

        _highlightedXIndex = xIndex;
        // Centers the tooltip on the slot. In the example above, 50 + 40*3 + 20 gives x = 190.
        _tooltipPositionX = _viewportSize.MarginLeft + _widthUnit * xIndex + _widthUnit / 2;

        // Flips the tooltip to the other side once its anchor passes the horizontal midpoint,
        // keeping it inside the chart.
        bool flip = _tooltipPositionX > _viewportSize.OuterWidth / 2f;
        UpdateTooltipPosition(_tooltipPositionX, _viewportSize.MarginTop + 40, flip, false);

        _highlightedPoint = point;
        ForceStateHasChanged();
    }

    protected override void OnMouseLeave()
    {
        _highlightedXIndex = null;
        _highlightedPoint = null;
        ForceStateHasChanged();
    }

    /// <summary>
    /// Recomputes every layout value the renderer reads. The order matters: the slot count must
    /// exist before the slot width, the width before the X labels, and the Y limits before the Y
    /// labels.
    /// </summary>
    private void OnDataChanged()
    {
        // Cached bars hold absolute coordinates, so they become stale whenever the width or the Y
        // scale changes.
        _cacheBars.Clear();
        List<HexeChartCategorizedSeries> seriesPoints = Data ?? [];

        // While loading, the placeholder count sets the slot count, whatever Data holds.
        _xAxisElements = IsLoading ? LOADING_POINTS : seriesPoints.Count;
        _yAxisLimits = GetYAxisLimits(seriesPoints);

        _widthUnit = _viewportSize.InnerWidth / _xAxisElements;

        // The label iterators are lazy, so AddRange materializes them here against the values just
        // computed.
        _xAxisLabels.Clear();
        _xAxisLabels.AddRange(GetXAxisLabels());

        _yAxisLabels.Clear();
        _yAxisLabels.AddRange(GetYAxisLabels());

        RequireRender();
    }

    /// <summary>
    /// Supplies the tooltip with the hovered bar's series. With a shared tooltip, it uses instead
    /// the Data item at the highlighted slot, even when the cursor is between bars.
    /// </summary>
    protected override HexeChartCategorizedSeries? GetChartCategorizedSeries()
    {
        HexeChartCategorizedSeries? point = _highlightedPoint?.Series;

        if (Options.TooltipOptions.SharedTooltip && _highlightedXIndex.HasValue)
            point = Data[_highlightedXIndex.Value];

        return point;
    }

    /// <summary>
    /// While loading, the limits are fixed at 0 to 1 so that the random placeholder heights, which
    /// lie in that range, fill the plot.
    /// </summary>
    private AxisLimits<decimal> GetYAxisLimits(List<HexeChartCategorizedSeries> seriesPoints)
    {
        if (IsLoading)
            return new AxisLimits<decimal>
            {
                Gap = 1,
                Max = 1,
                Min = 0,
            };

        // Collects the main values, plus any compare values that are present when compare bars are
        // shown, so the scale fits both bars.
        var values = seriesPoints.Select(point => point.Value);

        if (Options.PlotOptions.ShowCompareSeries)
            values = values.Concat(seriesPoints.Where(point => point.CompareValue.HasValue).Select(point => point.CompareValue!.Value));

        // With no values, DefaultIfEmpty makes both max and min 0. The top is padded by
        // ChartPaddingY; for example, values 10 and 40 with padding 0.1 give max 44.
        decimal maxValue = values.DefaultIfEmpty().Max() * (1 + (decimal)Options.PlotOptions.ChartPaddingY);

        decimal minValue = values.DefaultIfEmpty().Min();

        // A zero-based axis stretches the range to include 0, so bars grow from a visible
        // baseline; with the same values, min becomes 0. Otherwise the minimum is padded downward
        // instead, so 10 becomes 9.
        if (Options.PlotOptions.ZeroBased)
        {
            minValue = Math.Min(minValue, 0);
            maxValue = Math.Max(maxValue, 0);
        }
        else
        {
            minValue -= Math.Abs(minValue * (decimal)Options.PlotOptions.ChartPaddingY);
        }

        decimal gap = Math.Abs(maxValue - minValue);

        // CalculateNiceScale takes min and max by reference and may round them. Its return value
        // becomes the Gap used by GetYPoint.
        gap = ChartHelper.CalculateNiceScale(ref minValue, ref maxValue, GRID_ROW_COUNT);

        return new AxisLimits<decimal>
        {
            Min = minValue,
            Max = maxValue,
            Gap = gap
        };
    }

    /// <summary>
    /// Yields one label per slot, centered under it. Each name is shortened to the slot width less
    /// 8 units so that neighboring labels do not overlap.
    /// </summary>
    private IEnumerable<AxisLabels> GetXAxisLabels()
    {
        if (IsLoading)
            yield break;

        for (int i = 0; i < _xAxisElements; i++)
        {
            string label = ShrinkLabel(
                Data![i].Name!,
                _widthUnit - 8f,
                Options.PlotOptions.SeriesLabelSeparator,
                SvgId,
                "1em");

            yield return new AxisLabels
            {
                Label = label,
                Position = new Vector2
                {
                    X = _viewportSize.MarginLeft + _widthUnit * i + _widthUnit / 2,
                    Y = _viewportSize.OuterHeight - 12
                },
            };
        }
    }

    /// <summary>
    /// Yields the interior grid labels for rows 1 to 5 only, so no label is drawn at the minimum or
    /// at the top. For example, limits 0 to 60 give a step of 10 and labels 10 through 50.
    /// </summary>
    private IEnumerable<AxisLabels> GetYAxisLabels()
    {
        if (IsLoading)
            yield break;

        int rowCount = (int)GRID_ROW_COUNT;
        float rowHeight = _viewportSize.InnerHeight / rowCount;

        decimal labelsGap = (_yAxisLimits.Max - _yAxisLimits.Min) / rowCount;

        for (int i = 1; i < rowCount; i++)
        {
            decimal value = _yAxisLimits.Min + labelsGap * i;

            yield return new AxisLabels
            {
                Label = FormatValue?.Invoke(null!, value)
                    ?? value.ToString("0.00"),
                Position = new Vector2
                {
                    X = 0,
                    Y = _viewportSize.InnerHeight + _viewportSize.MarginTop - rowHeight * i
                }
            };
        }
    }

    /// <summary>
    /// While loading, builds 30 gray placeholder series with random heights. Each index gets its
    /// own Guid, so the cache keeps the heights steady between renders until OnDataChanged clears
    /// it.
    /// </summary>
    private IEnumerable<RenderBarSeries> GetCurrentRenderSeries()
    {
        if (IsLoading)
        {
            return GetBarRenders(
                [.. Enumerable.Range(0, LOADING_POINTS).Select(point => new HexeChartCategorizedSeries
                {
                    Id = new Guid($"{new string('0', LOADING_POINTS)}{point:00}"),
                    Color = RenbetiaTheme.CURRENT.Palette.GrayLight4,
                    Name = $"loading {point}",
                    Value = (decimal)Random.Shared.NextDouble()
                }
                )]);
        }

        return GetBarRenders(Data!);
    }

    /// <summary>
    /// Lazily yields each series' main bar, then its compare bar if there is one, creating and
    /// caching bars on first use. Items with the same Name share one X slot through serieIndex.
    /// </summary>
    private IEnumerable<RenderBarSeries> GetBarRenders(List<HexeChartCategorizedSeries> series)
    {
        float columnCount = 1;
        bool showCompareSeries = Options.PlotOptions.ShowCompareSeries && !IsLoading;
        if (showCompareSeries)
            columnCount = 2;

        // Splits the slot into one or two columns and scales them by Bar.Width, then centers the
        // group. For example, a slot of 40 with two columns and Bar.Width 0.8 gives bars 16 wide
        // and an offset of 4.
        float singleColumnWidth = _widthUnit / columnCount * Options.PlotOptions.Bar.Width;
        float centeredBarOffset = (_widthUnit - singleColumnWidth * columnCount) / 2;

        List<string> serieIndex = [];
        int seriesPointIndex = 0;
        while (seriesPointIndex < series.Count)
        {
            HexeChartCategorizedSeries currentSeries = series[seriesPointIndex];

            // A cached main bar means the whole item was already built. Its compare bar is yielded
            // only if one was cached.
            if (_cacheBars.TryGetValue((currentSeries.Id, false), out RenderBarSeries mainSerie))
            {
                yield return mainSerie;
                if (showCompareSeries)
                {
                    if (_cacheBars.TryGetValue((currentSeries.Id, true), out RenderBarSeries compareSerie))
                        yield return compareSerie;
                }
            }
            else
            {
                int absoluteXIndex = serieIndex.FindIndex(serie => serie == currentSeries.Name);
                if (absoluteXIndex < 0)
                {
                    absoluteXIndex = serieIndex.Count();
                    serieIndex.Add(currentSeries.Name);
                }

                yield return _cacheBars[(currentSeries.Id, false)] =
                    RenderBar(columnCount, singleColumnWidth, centeredBarOffset, currentSeries, absoluteXIndex, false);

                if (showCompareSeries)
                {
                    // Items without a compare value get no compare bar, leaving the second column
                    // empty.
                    if (currentSeries.CompareValue.HasValue)
                        yield return _cacheBars[(currentSeries.Id, true)] =
                            RenderBar(columnCount, singleColumnWidth, centeredBarOffset, currentSeries, absoluteXIndex, true);
                }
            }

            seriesPointIndex++;
        }
    }

    /// <summary>
    /// Builds one bar from the zero baseline up (or down) to the value. The compare bar sits one
    /// column width to the right and uses a color with its saturation changed by -0.6.
    /// </summary>
    private RenderBarSeries RenderBar(
     float columnCount,
     float singleColumnWidth,
     float centeredBarOffset,
     HexeChartCategorizedSeries currentSeries,
     int absoluteX,
     bool isComparison)
    {
        decimal seriesValue = isComparison
            ? currentSeries.CompareValue!.Value
            : currentSeries.Value;

        // In the 40/16/4 example, the compare bar in slot 2 starts at 80 + 4 + 16 = 100 inside the
        // plot area.
        float xPoint = absoluteX * _widthUnit + centeredBarOffset + singleColumnWidth * (isComparison ? 1 : 0);

        decimal yBarStart = 0;

        float yPoint = GetYPoint(yBarStart);

        float xStartPoint = _viewportSize.MarginLeft + xPoint;

        string serieColor = currentSeries.Color;
        if (isComparison)
            serieColor = ColorHelper.VaryColorSaturation(serieColor, -0.6);

        RenderBarSeries result = new()
        {
            Series = currentSeries,
            Fill = serieColor,
            Position = new Vector2
            {
                X = xStartPoint + (float)singleColumnWidth - (columnCount == 1 ? 0 : Options.PlotOptions.Bar.Gap),

                Y = GetYPoint(yBarStart + seriesValue)
            },
            SeriesValue = seriesValue,
            IsComparison = isComparison,
        };

        // The area spans between the bar end and the zero baseline. It is used for mouse hit
        // testing and for the highlight overlay.
        result.Area = new RectangleF(xStartPoint, Math.Min(result.Position.Y, yPoint), result.Position.X - xStartPoint, Math.Abs(yPoint - result.Position.Y));

        // The SVG path runs from the left edge at the baseline to the stored top-right corner.
        result.Path = ChartHelper.BarCommand(xStartPoint, yPoint, result.Position.X, result.Position.Y);

        return result;
    }

    /// <summary>
    /// Maps a data value to an SVG Y coordinate, where larger values sit higher on screen. For
    /// example, with InnerHeight 300, MarginTop 0, Min 0 and Gap 100, a value of 50 gives 300 -
    /// 3*50 = 150.
    /// </summary>
    private float GetYPoint(decimal value)
    {
        return
            _viewportSize.InnerHeight
            + _viewportSize.MarginTop
            - (_viewportSize.InnerHeight / (float)_yAxisLimits.Gap)
            * (float)(value - _yAxisLimits.Min);
    }

    /// <summary>
    /// Applies and diffs the parameters itself, forces a render on the first pass or when something
    /// changed, runs the change observers, and then calls the base.
    /// </summary>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task>? invokeObserveParameterChangeMethodsTasks = null;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object?>>? changedParameters = null;
            int renderRelevantChangeCount = 0;

            SetParametersAndTrackChanges(parameters, ref changedParameters, ref renderRelevantChangeCount);

            if (!IsInitialized || renderRelevantChangeCount > 0)
            {
                RequireRender();
            }

            InvokeObserveParameterChangeMethods(changedParameters, ref invokeObserveParameterChangeMethodsTasks);
        }

        await base.SetParametersAsync(parameters);

        _trackParameterChanges = true;

        // Waits for the observer tasks only if they have not already completed or been canceled,
        // then re-renders. A task that already failed is awaited too, so its exception surfaces
        // here.
        if (invokeObserveParameterChangeMethodsTasks is not null)
        {
            Task waitTask = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);

            if (waitTask.Status != TaskStatus.RanToCompletion && waitTask.Status != TaskStatus.Canceled)
            {
                await waitTask;
                StateHasChanged();
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        // Each level in the override chain stores its changes under its own index in the shared
        // dictionary. InvokeObserveParameterChangeMethods computes the same index to read them
        // back.
        int currentIndex = (previousIndex ?? -1) + 1;
        _trackParameterChanges = false;

        base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, currentIndex);

        Dictionary<string, object?>? resultChanges = null;
        foreach (ParameterValue parameterValue in parameters)
        {
            switch (parameterValue.Name)
            {
                case nameof(Data):
                    {
                        List<HexeChartCategorizedSeries>? value = (List<HexeChartCategorizedSeries>?)parameterValue.Value;
                        // Nothing changes when both the old and new values are null.
                        if (Data is not null || value is not null)
                        {
                            // List equality is by reference here, so the same list object with the
                            // same count is treated as unchanged. An in-place edit that keeps the
                            // count is not detected.
                            if (Data?.Equals(parameterValue.Value) == true && _oldDataCount == value?.Count)
                                break;

                            List<HexeChartCategorizedSeries>? oldValue = Data;
                            Data = value;
                            _oldDataCount = value?.Count;

                            resultChanges ??= [];
                            // Records the previous list and counts a render-relevant change for
                            // the caller.
                            resultChanges[nameof(Data)] = oldValue;
                            renderRelevantChangeCount++;
                        }
                        break;
                    }
            }
        }

        if (resultChanges is not null)
        {
            (changes ??= [])[currentIndex] = resultChanges;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
    {
        int currentIndex = (previousIndex ?? -1) + 1;

        base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, currentIndex);
        Dictionary<string, object?>? changedParameters = null;
        // Reads back only the entry stored at this level's index. If it holds Data, the layout is
        // rebuilt.
        changes?.TryGetValue(currentIndex, out changedParameters);

        if (changedParameters is not null && changedParameters.TryGetValue(nameof(Data), out object? value) )
        {
            this.OnDataChanged((List<HexeChartCategorizedSeries>)value!);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
{
  
__builder.OpenElement(0, "div");
__builder.AddAttribute(1, "class", "hexe-chart");
// Keeps the chart invisible until sizes are initialized, so an unmeasured layout is never seen.
__builder.AddAttribute(2, "style", $"opacity: {((_isSizesInitialized==true?(1):(0)))}");
__builder.OpenElement(3, "svg");
__builder.AddAttribute(4, "id", (string)(SvgId));
__builder.AddAttribute(5, "xmlns", "http://www.w3.org/2000/svg");
__builder.AddAttribute(6, "viewBox", $"0 0 {HexeChartComponentBase.FormatNumber(_viewportSize.OuterWidth)} {HexeChartComponentBase.FormatNumber(_viewportSize.OuterHeight)}");
  

                // Labels, grid lines and the zero line are drawn only for loaded data with axes
                // shown.
                if (!IsLoading && !Options.PlotOptions.HideAxis)
                {
                    foreach (var label in _xAxisLabels)
                    {
                        

__builder.OpenElement(7, "text");
__builder.AddAttribute(8, "x", (string)(HexeChartComponentBase.FormatNumber(label.Position.X)));
__builder.AddAttribute(9, "y", (string)(HexeChartComponentBase.FormatNumber(label.Position.Y)));
__builder.AddAttribute(10, "class", "axis-label");
__builder.AddAttribute(11, "text-anchor", "middle");
// Keys each label by its object, and OnDataChanged creates new label objects on every recompute.
__builder.SetKey((object)(label));
__builder.AddContent(12, (label.Label));
__builder.CloseElement();
                        
                    }

                    bool isFirst = true;
                    foreach (var label in _yAxisLabels)
                    {
                        

__builder.OpenElement(13, "text");
__builder.AddAttribute(14, "x", (string)(HexeChartComponentBase.FormatNumber(label.Position.X)));
__builder.AddAttribute(15, "y", (string)(HexeChartComponentBase.FormatNumber(label.Position.Y)));
__builder.AddAttribute(16, "class", "axis-label");
__builder.SetKey((object)(label));
__builder.AddContent(17, (label.Label));
__builder.CloseElement();
  
                        // The first Y label gets no dashed grid line. Every later row gets one at
                        // the label's height.
                        if (!isFirst)
                        {


__builder.OpenElement(18, "line");
__builder.AddAttribute(19, "x1", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.MarginLeft)));
__builder.AddAttribute(20, "x2", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.InnerWidth + _viewportSize.MarginLeft)));
__builder.AddAttribute(21, "y1", (string)(HexeChartComponentBase.FormatNumber(label.Position.Y)));
__builder.AddAttribute(22, "y2", (string)(HexeChartComponentBase.FormatNumber(label.Position.Y)));
__builder.AddAttribute(23, "class", "line-axis grid");
__builder.AddAttribute(24, "stroke-width", "1");
__builder.AddAttribute(25, "stroke-dasharray", "4");
__builder.CloseElement();
  
                        }
                        isFirst = false;

                        // The zero baseline is drawn only when the axis minimum is at or below
                        // zero.
                        if (_yAxisLimits?.Min <= 0)
                        {


__builder.OpenElement(26, "line");
__builder.AddAttribute(27, "x1", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.MarginLeft)));
__builder.AddAttribute(28, "x2", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.InnerWidth + _viewportSize.MarginLeft)));
__builder.AddAttribute(29, "y1", (string)(HexeChartComponentBase.FormatNumber(GetYPoint(0))));
__builder.AddAttribute(30, "y2", (string)(HexeChartComponentBase.FormatNumber(GetYPoint(0))));
__builder.AddAttribute(31, "class", "line-axis zero");
__builder.AddAttribute(32, "stroke-width", "1");
__builder.CloseElement();
  
                        }
                    }
                }

                // Enumerating here fills the bar cache on the first render after each recompute.
                foreach (var point in GetCurrentRenderSeries())
                {


__builder.OpenElement(33, "path");
__builder.AddAttribute(34, "class", "bar-chart-series");
__builder.AddAttribute(35, "d", (string)(point.Path));
__builder.AddAttribute(36, "fill", (string)(point.Fill));
__builder.AddAttribute(37, "stroke", "transparent");
__builder.CloseElement();
  
                }

                // Shades the whole highlighted slot, using the tooltip anchor as its center.
                if (!IsLoading && _highlightedXIndex is not null)
                {


__builder.OpenElement(38, "rect");
__builder.AddAttribute(39, "x", (string)(HexeChartComponentBase.FormatNumber(_tooltipPositionX - _widthUnit / 2)));
__builder.AddAttribute(40, "y", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.MarginTop)));
__builder.AddAttribute(41, "width", (string)(HexeChartComponentBase.FormatNumber(_widthUnit)));
__builder.AddAttribute(42, "height", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.InnerHeight)));
__builder.AddAttribute(43, "fill", "#00000015");
__builder.CloseElement();
  
                    // Adds a second overlay on the hovered bar's hit area, but only for per-bar
                    // tooltips.
                    if (!Options.TooltipOptions.SharedTooltip && _highlightedPoint is not null)
                    {


__builder.OpenElement(44, "rect");
__builder.AddAttribute(45, "x", (string)(HexeChartComponentBase.FormatNumber(_highlightedPoint.Area.X)));
__builder.AddAttribute(46, "y", (string)(HexeChartComponentBase.FormatNumber(_highlightedPoint.Area.Y)));
__builder.AddAttribute(47, "height", (string)(HexeChartComponentBase.FormatNumber(_highlightedPoint.Area.Height)));
__builder.AddAttribute(48, "width", (string)(HexeChartComponentBase.FormatNumber(_highlightedPoint.Area.Width)));
__builder.AddAttribute(49, "fill", "#FFFFFF80");
__builder.CloseElement();
  
                    }
                }

                // Draws the bottom axis along the plot floor and a zero-width vertical axis at the
                // left margin.
                if (!IsLoading&Options.PlotOptions.HideAxis==false)
                {


__builder.OpenElement(50, "g");
__builder.OpenElement(51, "line");
__builder.AddAttribute(52, "x1", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.MarginLeft)));
__builder.AddAttribute(53, "x2", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.InnerWidth + _viewportSize.MarginLeft)));
__builder.AddAttribute(54, "y1", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.InnerHeight + _viewportSize.MarginTop)));
__builder.AddAttribute(55, "y2", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.InnerHeight + _viewportSize.MarginTop)));
__builder.AddAttribute(56, "class", "line-axis");
__builder.AddAttribute(57, "stroke-width", "1");
__builder.CloseElement();
__builder.AddMarkupContent(58, "\n\n                ");


__builder.OpenElement(59, "line");
__builder.AddAttribute(60, "x1", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.MarginLeft)));
__builder.AddAttribute(61, "x2", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.MarginLeft)));
__builder.AddAttribute(62, "y1", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.InnerHeight + _viewportSize.MarginTop)));
__builder.AddAttribute(63, "y2", (string)(HexeChartComponentBase.FormatNumber(_viewportSize.MarginTop)));
__builder.AddAttribute(64, "class", "line-axis");
__builder.AddAttribute(65, "stroke-width", "0");
__builder.CloseElement();
__builder.CloseElement();
  
                }

__builder.CloseElement();
__builder.AddMarkupContent(66, "\n\n    ");
// The tooltip fragment sits after the svg element, inside the outer div.
__builder.AddContent(67, TooltipRenderFragment);

                // While loading, an indeterminate circular progress indicator is laid over the
                // placeholder bars.
                if (IsLoading)
                {


__builder.OpenElement(68, "div");
__builder.AddAttribute(69, "class", "hexe-loading-overlay visible");
__builder.OpenComponent<Telvevan.Components.Progress.HexeProgressCircular>(70);
__builder.AddComponentParameter(71, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Progress.ProgressColor>(Telvevan.Components.Progress.ProgressColor.Primary));
__builder.AddComponentParameter(72, "IsIndeterminate", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
__builder.AddComponentParameter(73, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(56));
__builder.CloseComponent();
__builder.CloseElement();
  
                }
__builder.CloseElement();
}

    /// <summary>
    /// Y-axis range. Min and Max may be rounded by CalculateNiceScale, and Gap is the divisor
    /// GetYPoint uses to scale values.
    /// </summary>
    private class AxisLimits<T>
    {
        public required T Max
        {
            get; set;
        }

        public required T Min
        {
            get; set;
        }
        public required decimal Gap
        {
            get; set;
        }

        public List<T> Values { get; set; } = [];
    }

    /// <summary>
    /// Text and absolute SVG position for one axis label.
    /// </summary>
    private class AxisLabels
    {
        public Vector2 Position
        {
            get; set;
        }

        public required string Label
        {
            get; set;
        }
    }

    /// <summary>
    /// Cached geometry of one bar: its source series, fill, value, corner, hit-test rectangle and
    /// SVG path.
    /// </summary>
    private class RenderBarSeries
    {
        public HexeChartCategorizedSeries? Series
        {
            get; set;
        }
        /// <summary>
        /// Defines the top-right corner of the bar
        /// </summary>
        public required Vector2 Position
        {
            get; set;
        }

        public decimal SeriesValue
        {
            get; set;
        }

        public required string Fill { get; set; }

        /// <summary>
        /// Rectangle in viewport coordinates, used for mouse hit testing and the hover overlay.
        /// </summary>
        public RectangleF Area
        {
            get; set;
        }

        public string? Path
        {
            get; set;
        }

        public bool IsComparison { get; set; }
    }
}
