/*
 * Drives a time-series chart component. It turns the Data series into x-axis dates, per-side
 * y-axis ranges, margins and a slot width, then into cached line, area and bar geometry and
 * annotation shapes for the markup to draw. OnDataChanged is the central rebuild: it runs on
 * initialization, on Data changes, size changes and legend toggles. It clears the geometry caches
 * and recomputes limits, margins, _widthUnit and labels in that order. Mouse handlers map the
 * pointer to an x index and a nearby series for highlights, tooltips and marker clicks. Zoom and
 * scroll only compute a new date window and pass it to OnZoomed or OnScrolled.
 */
using FluentValidation;
using Telvevan.Components.Buttons;
using Telvevan.Components.Icons;
using Telvevan.Components.Interops;
using Telvevan.Components.Progress;
using Telvevan.Components.Resources;
using Telvevan.Components.Skeleton;
using Telvevan.Components.Tooltips;
using Telvevan.Common.Helpers;
using Telvevan.Components.Annotations;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Collections.Immutable;
using System.Drawing;
using System.Numerics;
using System.Text;

namespace Telvevan.Components.Charts
{
    [OptimizeRender]
    [OptimizeSetParameters]
    public partial class RenbetiaTemporizedChart : HexeChartComponentBase
    {
        /// <summary>
        /// Series to display
        /// </summary>
        [EditorRequired]
        [Parameter]
        public List<HexeChartTemporizedSeries> Data { get; set; } = [];

        /// <summary>
        /// Emit the item clicked
        /// </summary>
        [Parameter]
        public EventCallback<HexeChartSelectedData<HexeChartTemporizedSeries>> OnMarkerClick { get; set; }

        /// <summary>
        /// Emit an event when the user has updated the zoom
        /// </summary>
        [Parameter]
        public EventCallback<HexeTemporizedChartViewData> OnZoomed { get; set; }

        /// <summary>
        /// Emit an event when the user has scrolled
        /// </summary>
        [Parameter]
        public EventCallback<HexeTemporizedChartViewData> OnScrolled { get; set; }

        /// <summary>
        /// Function to format Y labels and tooltips values
        /// </summary>
        [Parameter]
        public Func<HexeChartTemporizedSeries, HexeChartYAxisSide, decimal, string> FormatValue { get; set; }

        /// <summary>
        /// Function to format X labels and tooltips dates
        /// </summary>
        [Parameter]
        public Func<DateTime, string> FormatDate { get; set; }

        /// <summary>
        /// Specific loading structures.
        /// </summary>
        [Parameter]
        public HexeChartLoadingDefinitions LoadingDefinitions { get; set; }

        /// <summary>
        /// Specific legend action. Useful for buttons.
        /// </summary>
        [Parameter]
        public HexeChartTemporizedLegendAction LegendAction { get; set; }

        /// <summary>
        /// Chart can show annotations
        /// </summary>
        [Parameter]
        public HexeChartAnnotationBase[] Annotations { get; set; } = [];

        /// <summary>
        /// Runs when the Data parameter changes and rebuilds everything derived from it. The
        /// argument is not needed, because OnDataChanged reads Data directly.
        /// </summary>
        [ObserveParameterChange(nameof(Data))]
        private void OnDataChanged(List<HexeChartTemporizedSeries> a)
        {
            OnDataChanged();
        }

        /// <summary>
        /// Cached annotation geometry is keyed by annotation Id, so a new Annotations array must
        /// drop the cache before positions are recomputed.
        /// </summary>
        [ObserveParameterChange(nameof(Annotations))]
        private void OnAnnotationsChanged(HexeChartAnnotationBase[] a)
        {
            _cacheAnnotations.Clear();
            RequireRender();
        }

        /// <summary>
        /// Limits per y-axis side. The Left entry is always non-null after OnDataChanged; the Right
        /// entry is null when no visible series uses the right side.
        /// </summary>
        private Dictionary<HexeChartYAxisSide, AxisLimits<decimal>> _yAxisLimits = [];
        private List<HexeChartIconAction> _toolbarActions = [];
        /// <summary>
        /// Render caches keyed by source series Id and variant. OnDataChanged clears them, and
        /// GetLineRenders and GetBarRenders fill them on first enumeration, so later enumerations
        /// in the same render reuse the objects.
        /// </summary>
        private Dictionary<(Guid, RenderSeriesType), RenderLineSeries> _cacheLines = [];
        private Dictionary<(Guid, RenderSeriesType), RenderBarSeries> _cacheBars = [];
        private Dictionary<Guid, RenderAnnotation> _cacheAnnotations = [];

        /// <summary>
        /// Index into _xAxisLimits.Values of the hovered date, or null when the pointer is outside
        /// the chart or left it.
        /// </summary>
        private int? _highlightedXIndex;
        private HexeChartTemporizedSeries _highlightedSeries;
        private float _tooltipPositionX;
        /// <summary>
        /// Width in SVG units of one x slot, set in OnDataChanged. Point, bar, label and annotation
        /// positions are all multiples of it.
        /// </summary>
        private float _widthUnit;
        private AxisLimits<DateTime> _xAxisLimits;
        private AxisLabels[] _xAxisLabels = [];
        private AxisLabels[] _yAxisLabels = [];
        /// <summary>
        /// Zoom-out ceiling of 36,500 days; the zoom-out button is disabled once the visible range
        /// reaches it.
        /// </summary>
        private const int ZOOM_OUT_LIMIT_DAYS = 3650 * 10;
        private const int ZOOM_IN_LIMIT_DAYS = 1;
        private const int LOADING_POINTS = 14;
        private const float MARGIN_TOP_PERCENTAGE = .02f;
        private const float MARGIN_LEFT_PERCENTAGE = .02f;
        private const float MARGIN_RIGHT_PERCENTAGE = .02f;
        private const float MARGIN_BOTTOM = 30F;
        private const double GRID_ROW_COUNT = 6D;
        /// <summary>
        /// Zooming in keeps two thirds of the current range, and zooming out divides by the same
        /// ratio, so one step in and one out roughly return to the start.
        /// </summary>
        private const decimal ZOOM_RATIO = 2M / 3;
        /// <summary>
        /// A scroll shifts the window by a quarter of the current number of dates, and by at least
        /// one day.
        /// </summary>
        private const decimal SCROLL_RATIO = .25M;
        /// <summary>
        /// True when any series in Data, hidden or not, renders as bars. Slots are then centered,
        /// and x positions add half a slot width.
        /// </summary>
        private bool _centerLabels;
        private int? _oldDataCount;
        private bool _trackParameterChanges = true;

        /// <summary>
        /// Initial margins are set here so the first layout already reserves the bottom axis band
        /// and the top gap; OnSizeChanged sets them again for each mode.
        /// </summary>
        public RenbetiaTemporizedChart(IClientApplicationConfiguration applicationConfiguration, IStringLocalizer<Translations> stringLocalizer) : base(applicationConfiguration, stringLocalizer)
        {
            _marginBottomConfiguration.SetValueMargin(MARGIN_BOTTOM);
            _marginTopConfiguration.SetPercentageMargin(MARGIN_TOP_PERCENTAGE);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Zoom buttons are added only when OnZoomed has a delegate, because they do nothing
            // but raise that callback.
            if (OnZoomed.HasDelegate)
            {
                _toolbarActions.Add(new HexeChartIconAction
                {
                    Icon = new HexeIconName(HexeWellKnownIconType.ZoomIn),
                    Description = "Zoom in",
                    Action = EventCallback.Factory.Create(this, ZoomInChart),
                    IsDisabled = () => _xAxisLimits == null || (_xAxisLimits.Max - _xAxisLimits.Min).TotalDays <= 1
                });
                _toolbarActions.Add(new HexeChartIconAction
                {
                    Icon = new HexeIconName(HexeWellKnownIconType.ZoomOut),
                    Description = "Zoom out",
                    Action = EventCallback.Factory.Create(this, ZoomOutChart),
                    IsDisabled = () => _xAxisLimits == null || (_xAxisLimits.Max - _xAxisLimits.Min).TotalDays >= ZOOM_OUT_LIMIT_DAYS
                });
            }

            // Scroll buttons are only created when a handler exists and are enabled as soon as x
            // limits have been computed.
            if (OnScrolled.HasDelegate)
            {
                _toolbarActions.Add(new HexeChartIconAction
                {
                    Icon = new HexeIconName(HexeWellKnownIconType.ArrowLeft),
                    Description = "Scroll left",
                    Action = EventCallback.Factory.Create(this, () => ScrollXAxisChart(-1)),
                    IsDisabled = () => _xAxisLimits == null
                });
                _toolbarActions.Add(new HexeChartIconAction
                {
                    Icon = new HexeIconName(HexeWellKnownIconType.ArrowRight),
                    Description = "Scroll right",
                    Action = EventCallback.Factory.Create(this, () => ScrollXAxisChart(1)),
                    IsDisabled = () => _xAxisLimits == null
                });
            }

            // Data can arrive before initialization, so limits and labels are built once here.
            OnDataChanged();
        }

        /// <summary>
        /// All four margins are reset first. Then only top and bottom margins are set while
        /// loading, all four when axes are shown, and none when axes are hidden. base.OnSizeChanged
        /// runs with these margins, and OnDataChanged may then replace the left and right margins
        /// with widths measured from the y labels.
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

            base.OnSizeChanged();
            OnDataChanged();
        }

        /// <summary>
        /// Ignores movement while loading. It also returns early when the x index and hovered
        /// series are unchanged, which avoids re-rendering on every pixel of movement.
        /// </summary>
        protected override void OnMouseMove(float x, float y)
        {
            if (IsLoading)
            {
                return;
            }

            GetMousePositionOnChart(x, y, false, out var xIndex, out var highlightedSeries);

            if (xIndex == _highlightedXIndex && highlightedSeries?.Series?.Id == _highlightedSeries?.Id)
            {
                return;
            }

            _highlightedXIndex = xIndex;
            // The tooltip X uses the same formula as points and x labels. Example: margin 40, unit
            // 100 and index 3 give 340, plus 50 with centered slots.
            _tooltipPositionX = _viewportSize.MarginLeft + _widthUnit * xIndex;

            if (_centerLabels)
            {
                _tooltipPositionX += _widthUnit / 2;
            }

            // Past the middle of the outer width the tooltip is asked to use its alternative
            // alignment, keeping it on the side with more room.
            var altAlignement = _tooltipPositionX > _viewportSize.OuterWidth / 2;

            UpdateTooltipPosition(_tooltipPositionX, _viewportSize.MarginTop + 40, altAlignement, false);

            // In shared-tooltip mode GetMousePositionOnChart does not look up a series, so
            // _highlightedSeries becomes null.
            _highlightedSeries = highlightedSeries?.Series;
            ForceStateHasChanged();
        }

        protected override void OnMouseLeave()
        {
            _highlightedXIndex = null;
            _highlightedSeries = null;
            ForceStateHasChanged();
        }

        /// <summary>
        /// Only main-button clicks raise OnMarkerClick, and only when a handler exists and the
        /// chart is not loading. getSeries is true, so a series is picked even with shared
        /// tooltips.
        /// </summary>
        protected override void OnClick(float x, float y, MouseButtonType button)
        {
            if (!OnMarkerClick.HasDelegate || IsLoading || button != MouseButtonType.Main)
            {
                return;
            }

            GetMousePositionOnChart(x, y, true, out var xIndex, out var highlightedSeries);

            if (highlightedSeries == null)
            {
                return;
            }

            var selectedData = new HexeChartSelectedData<HexeChartTemporizedSeries>
            {
                Series = highlightedSeries.Series,
                DataPointIndex = xIndex,
            };

            OnMarkerClick.InvokeAsync(selectedData);
        }

        protected override bool IsLegendVisible()
        {
            return Options.ShowLegend && !IsLoading;
        }

        /// <summary>
        /// The pointer X is made relative to the plot area, and shifted left by half a slot when
        /// slots are centered, before it is rounded to the nearest slot.
        /// </summary>
        private void GetMousePositionOnChart(float x, float y, bool getSeries, out int xIndex, out RenderSeries highlightedSeries)
        {
            x = x - _viewportSize.MarginLeft;

            if (_centerLabels)
            {
                x = x - _widthUnit / 2;
            }

            // The index is clamped to the valid range. Example: margin 40, unit 20 and x = 95 give
            // 55 / 20 = 2.75, rounded to 3; centered slots give (55 − 10) / 20 = 2.25, rounded to
            // 2. With no dates Gap is 0 and the index becomes −1, for which GetRenderPoint returns
            // null.
            xIndex = Math.Min((int)_xAxisLimits.Gap - 1, Math.Max(0, (int)Math.Round(x / _widthUnit, 0)));
            highlightedSeries = null;

            if (getSeries || !Options.TooltipOptions.SharedTooltip)
            {
                // The chosen series is the one with the lowest score. A bar whose hit box contains
                // the pointer scores 5, any other series scores the vertical distance from its
                // point to the pointer, and a series without a point there scores the pointer's y
                // itself.
                highlightedSeries = GetCurrentRenderSeries()
                    .Select(series => new { Serie = series, Point = GetHighlightedRenderPoint(series) })
                    .OrderBy(series =>
                    {
                        if (series.Point is RenderBar barPoint && barPoint.Area.Contains(new PointF(x + _viewportSize.MarginLeft, y)))
                        {
                            return 5f;
                        }

                        return Math.Abs((series.Point?.Position.Y ?? 0) - y);
                    })
                    .FirstOrDefault()
                    ?.Serie;
            }
        }

        /// <summary>
        /// Hiding is refused when the series is the only visible one, so at least one series always
        /// stays shown. Showing a hidden series is always allowed.
        /// </summary>
        private void ToggleSeriesVisibility(HexeChartTemporizedSeries series)
        {
            if (GetData().Count() == 1 && !series.IsHidden)
            {
                return;
            }

            series.IsHidden = !series.IsHidden;

            OnDataChanged();
        }

        /// <summary>
        /// Visible series only. A null Data is treated as empty.
        /// </summary>
        private IEnumerable<HexeChartTemporizedSeries> GetData()
        {
            return (Data ?? []).Where(data => !data.IsHidden);
        }

        /// <summary>
        /// The order matters. Limits come first, because GetMarginFromYAxis formats the y-axis
        /// limits. Margins then change the viewport, and _widthUnit and labels read the updated
        /// viewport. Caches are cleared so the next render rebuilds geometry with the new scales.
        /// </summary>
        private void OnDataChanged()
        {
            _centerLabels = (Data ?? []).Any(series => series.RenderType == HexeChartRenderType.Bar);

            _cacheBars.Clear();
            _cacheLines.Clear();
            _cacheAnnotations.Clear();

            _xAxisLimits = GetXAxisLimits([.. GetData()]);
            // The left side is computed with defaultIfEmpty, so it falls back to 0..1 and always
            // has limits. The right side stays null without right-side series.
            _yAxisLimits[HexeChartYAxisSide.Left] = GetYAxisLimits([.. GetData().Where(series => series.YSide == HexeChartYAxisSide.Left)], true);
            _yAxisLimits[HexeChartYAxisSide.Right] = GetYAxisLimits([.. GetData().Where(series => series.YSide == HexeChartYAxisSide.Right)]);

            var needToUpdateSizes = false;
            var marginFromAxis = GetMarginFromYAxis(HexeChartYAxisSide.Left);

            // A measured margin replaces the current one when it differs or the current one is
            // still a percentage. needToUpdateSizes then reruns base.OnSizeChanged so InnerWidth
            // reflects the new margins before _widthUnit is computed.
            if (marginFromAxis != null && (marginFromAxis != _marginLeftConfiguration.Margin || _marginLeftConfiguration.IsPercentage))
            {
                needToUpdateSizes = true;
                _marginLeftConfiguration.SetValueMargin((float)marginFromAxis);
            }

            marginFromAxis = GetMarginFromYAxis(HexeChartYAxisSide.Right);

            if (marginFromAxis != null && (marginFromAxis != _marginRightConfiguration.Margin || _marginLeftConfiguration.IsPercentage))
            {
                needToUpdateSizes = true;
                _marginRightConfiguration.SetValueMargin((float)marginFromAxis);
            }

            if (needToUpdateSizes)
            {
                base.OnSizeChanged();
            }

            // Line charts place the first and last dates on the plot edges; centered bar slots
            // divide the width by the full count. Example: width 600 and 7 dates give 100 for
            // lines and about 85.7 for bars; a single date divides by 1.
            _widthUnit = _viewportSize.InnerWidth / Math.Max((float)_xAxisLimits.Gap - (_centerLabels ? 0 : 1), 1);

            _xAxisLabels = [];
            _yAxisLabels = [];

            // Labels are only built when not loading, so the axis arrays stay empty during
            // loading.
            if (!IsLoading)
            {
                _xAxisLabels = [.. GetXAxisLabels()];
                _yAxisLabels = [.. GetYAxisLabels()];
            }

            RequireRender();
        }

        private AxisLimits<DateTime> GetXAxisLimits(List<HexeChartTemporizedSeries> series)
        {
            // Loading uses 14 consecutive days from today, so placeholder series have slots to
            // fill.
            if (IsLoading)
            {
                return new AxisLimits<DateTime>
                {
                    Gap = LOADING_POINTS,
                    Max = DateTime.Now.Date.AddDays(LOADING_POINTS),
                    Min = DateTime.Now.Date,
                    Values = Enumerable.Range(0, LOADING_POINTS).Select(day => DateTime.Now.Date.AddDays(day)).ToArray()
                };
            }

            // The x axis is the sorted union of all distinct dates from actual and forecast points
            // of the visible series; compare points do not add dates. Gap is that count.
            var xDates = series.SelectMany(serie => serie.Points.Select(point => point.Date))
                .Concat(series.Where(serie => serie.ForecastPoints != null).SelectMany(serie => serie.ForecastPoints.Select(point => point.Date)))
                .Distinct()
                .OrderBy(value => value)
                .ToArray();
            // With no dates both bounds become the default DateTime and Gap is 0.
            var xAxisMax = xDates.DefaultIfEmpty().Max();
            var xAxisMin = xDates.DefaultIfEmpty().Min();

            return new AxisLimits<DateTime>
            {
                Min = xAxisMin,
                Max = xAxisMax,
                Gap = xDates.Length,
                Values = xDates
            };
        }

        private AxisLimits<decimal> GetYAxisLimits(HexeChartTemporizedSeries[] series, bool defaultIfEmpty = false)
        {
            // Loading and an empty left side both fall back to a 0..1 range. An empty right side
            // returns null, which the label, margin and GetYPoint code treat as no right axis.
            if (IsLoading)
            {
                return new AxisLimits<decimal>
                {
                    Min = 0,
                    Gap = 1,
                    Max = 1,
                };
            }
            else if (series.Length == 0)
            {
                if (defaultIfEmpty)
                {
                    return new AxisLimits<decimal>
                    {
                        Min = 0,
                        Max = 1,
                        Gap = 1,
                    };
                }

                return null;
            }

            IEnumerable<decimal> flatHighestValuePointDataAggregation;

            if (Options.PlotOptions.StakedSeries)
            {
                // Stacked mode groups values by position, not date. Forecast positions continue
                // after the actual points. Example: 10 actual points and 3 forecast points give
                // forecast positions 10 to 12.
                var registeredPoints = series.SelectMany((serie, serieIndex) => serie.Points.Select((point, pointIndex) => (X: pointIndex, Value: point.Value)))
                    .Concat(series.SelectMany((serie, serieIndex) => (serie.ForecastPoints ?? []).Select((point, pointIndex) => (X: serie.Points.Length + pointIndex, Value: point.Value))));

                IEnumerable<(int X, decimal Value)> compareList;

                if (!Options.PlotOptions.ShowCompareSeries)
                {
                    IEnumerable<(int X, decimal Value)> empty = [];
                    compareList = empty;
                }
                else
                {
                    compareList = series.SelectMany((serie, serieIndex) => (serie.ComparePoints ?? []).Select((point, pointIndex) => (X: pointIndex, Value: point.Value)));
                }

                var stakedPoints = registeredPoints.Concat(compareList);

                // Each position is split by sign and summed, so the range covers the tallest
                // positive stack and the deepest negative stack. Example: values 3, −2 and 5 at
                // one position give 8 and −2.
                flatHighestValuePointDataAggregation = stakedPoints
                    .GroupBy(points => points.X)
                    .SelectMany(points =>
                        points.GroupBy(point => Math.Sign(point.Value))
                            .Select(a => a.Sum(point => point.Value))
                    );
            }
            else
            {
                IEnumerable<decimal> cotations = series.SelectMany(serie => serie.Points.Select(point => point.Value))
                    .Concat(series.Where(serie => serie.ForecastPoints != null).SelectMany(serie => serie.ForecastPoints.Select(point => point.Value)));
                IEnumerable<decimal> compareCotations;

                if (!Options.PlotOptions.ShowCompareSeries)
                {
                    IEnumerable<decimal> empty = [];
                    compareCotations = empty;
                }
                else
                {
                    compareCotations = series.SelectMany((serie, serieIndex) => (serie.ComparePoints ?? []).Select(point => point.Value));
                }

                flatHighestValuePointDataAggregation = cotations.Concat(compareCotations);
            }

            // The maximum is padded by ChartPaddingY. Example: a maximum of 80 with padding 0.1
            // becomes 88. Empty input becomes 0.
            var yAxisMax = flatHighestValuePointDataAggregation.DefaultIfEmpty().Max() * (1 + (decimal)Options.PlotOptions.ChartPaddingY);
            var yAxisMin = flatHighestValuePointDataAggregation.DefaultIfEmpty().Min();

            // Zero-based charts stretch the minimum down to 0 when it is positive. Otherwise the
            // minimum is padded outward: 20 → 18 and −20 → −22 with padding 0.1.
            if (Options.PlotOptions.ZeroBased)
            {
                yAxisMin = Math.Min(yAxisMin, 0);
            }
            else
            {
                yAxisMin = yAxisMin - Math.Abs(yAxisMin * (decimal)Options.PlotOptions.ChartPaddingY);
            }

            var totalGap = Math.Abs(yAxisMax - yAxisMin);

            // Avoid flat values
            if (Math.Abs(yAxisMax - yAxisMin) < 1)
            {
                // A span below 1 is widened evenly to exactly 1. Example: 5 and 5 become 4.5 and
                // 5.5, so GetYPoint never divides by a zero span.
                var calculatedPaddingY = (1 - totalGap) / 2;

                yAxisMax += calculatedPaddingY;
                yAxisMin -= calculatedPaddingY;
                totalGap = 1;
            }

            // CalculateNiceScale may move Min and Max by reference. Its return value becomes Gap,
            // which GetYPoint uses as the value span mapped onto the inner height.
            totalGap = ChartHelper.CalculateNiceScale(ref yAxisMin, ref yAxisMax, GRID_ROW_COUNT);

            return new AxisLimits<decimal>
            {
                Max = yAxisMax,
                Min = yAxisMin,
                Gap = totalGap,
            };
        }

        private IEnumerable<AxisLabels> GetXAxisLabels()
        {
            var chartElementId = SvgId;
            // The width of one sample date label, formatted as the labels are, is measured in the
            // browser to decide how many labels fit.
            var textLength = HexeJsInterops.Dom.GetSvgTextLength(chartElementId, (FormatDate?.Invoke(DateTime.Now) ?? DateTime.Now.ToString("dd/MM")), $"1em", RenbetiaTheme.CURRENT.Font.FontFamily);
            // Only every pointFilter-th date gets a label. Example: 30 dates, width 600 and a
            // label length of 40 fit 15 labels, so ceil(30 / 15) = 2 labels every second date.
            var pointFilter = decimal.Ceiling(_xAxisLimits.Gap / Math.Max(1, (int)(_viewportSize.InnerWidth / Math.Max(1, textLength))));

            for (var i = 0; i < _xAxisLimits.Values.Length; i++)
            {
                if (i % pointFilter != 0)
                {
                    continue;
                }

                var dateValue = _xAxisLimits.Values[i];

                yield return new AxisLabels
                {
                    Label = FormatDate?.Invoke(dateValue) ?? dateValue.ToString("dd/MM"),
                    Position = new Vector2
                    {
                        X = _viewportSize.MarginLeft + (_widthUnit * i) + (_centerLabels ? _widthUnit / 2 : 0),
                        Y = _viewportSize.InnerHeight + _viewportSize.MarginTop + (_viewportSize.MarginBottom * .9F)
                    },
                    TextAnchor = "middle"
                };
            }
        }

        /// <summary>
        /// Six labels are emitted per axis side with limits, at values Min + i × Gap / 6 and
        /// heights stepping up from the plot bottom. Example: Min 0 and Gap 120 give 0, 20, 40, 60,
        /// 80, 100.
        /// </summary>
        private IEnumerable<AxisLabels> GetYAxisLabels()
        {
            var rowCount = (int)GRID_ROW_COUNT;

            foreach (var yAxisLimitsSide in _yAxisLimits)
            {
                if (yAxisLimitsSide.Value == null)
                {
                    continue;
                }

                var rowHeight = _viewportSize.InnerHeight / rowCount;
                var labelsGap = yAxisLimitsSide.Value.Gap / rowCount;

                for (var i = 0; i < rowCount; i++)
                {
                    var labelValue = yAxisLimitsSide.Value.Min + (labelsGap * i);

                    yield return new AxisLabels
                    {
                        Label = FormatYAxisValue(yAxisLimitsSide.Key, labelValue),
                        Position = new Vector2
                        {
                            X = yAxisLimitsSide.Key == HexeChartYAxisSide.Left ? _viewportSize.MarginLeft * .9F : _viewportSize.MarginLeft + _viewportSize.InnerWidth + (_viewportSize.MarginRight * .1F),
                            Y = _viewportSize.InnerHeight + _viewportSize.MarginTop - (rowHeight * i)
                        },
                        TextAnchor = yAxisLimitsSide.Key == HexeChartYAxisSide.Left ? "end" : "start"
                    };
                }
            }
        }

        private IEnumerable<RenderSeries> GetCurrentRenderSeries()
        {
            // While loading, one or more placeholder series with random values and fixed Ids are
            // drawn: an area by default, and lines or bars when LoadingDefinitions asks for them.
            // They go through the same caches, so their random shapes stay until OnDataChanged
            // clears the caches.
            if (IsLoading)
            {
                if (LoadingDefinitions?.HasAreas ?? true)
                {
                    foreach (var loadingArea in GetLineRenders([new HexeChartTemporizedSeries
                    {
                        Id = new Guid(),
                        Color = RenbetiaTheme.CURRENT.Palette.GrayLight5,
                        Points = Enumerable.Range(0, LOADING_POINTS).Select(point => new HexeChartTemporizedPoint
                        {
                            Date = DateTime.Now.Date.AddDays(point),
                            Value = (decimal)Random.Shared.NextDouble(),
                        }).ToArray(),
                        ComparePoints = Enumerable.Range(0, LOADING_POINTS).Select(point => new HexeChartTemporizedPoint
                        {
                            Date = DateTime.Now.Date.AddDays(point),
                            Value = (decimal)Random.Shared.NextDouble(),
                        }).ToArray(),
                        Name = "loading",
                        RenderType = HexeChartRenderType.Area
                    }]))
                    {
                        yield return loadingArea;
                    }
                }

                if (LoadingDefinitions?.HasLines ?? false)
                {
                    foreach (var loadingLine in GetLineRenders([new HexeChartTemporizedSeries
                    {
                        Id = new Guid(new string('0', 30) + 1.ToString("00")),
                        Color = RenbetiaTheme.CURRENT.Palette.GrayLight5,
                        Points = Enumerable.Range(0, LOADING_POINTS).Select(point => new HexeChartTemporizedPoint
                        {
                            Date = DateTime.Now.Date.AddDays(point),
                            Value = (decimal)Random.Shared.NextDouble(),
                        }).ToArray(),
                        ComparePoints = Enumerable.Range(0, LOADING_POINTS).Select(point => new HexeChartTemporizedPoint
                        {
                            Date = DateTime.Now.Date.AddDays(point),
                            Value = (decimal)Random.Shared.NextDouble(),
                        }).ToArray(),
                        Name = "loading",
                        RenderType = HexeChartRenderType.Line
                    }]))
                    {
                        yield return loadingLine;
                    }
                }

                if (LoadingDefinitions?.HasBars ?? false)
                {
                    foreach (var loadingBar in GetBarRenders([new HexeChartTemporizedSeries
                    {
                        Id = new Guid(new string('0', 30) + 2.ToString("00")),
                        Color = RenbetiaTheme.CURRENT.Palette.GrayLight5,
                        Points = Enumerable.Range(0, LOADING_POINTS).Select(point => new HexeChartTemporizedPoint
                        {
                            Date = DateTime.Now.Date.AddDays(point),
                            Value = (decimal)Random.Shared.NextDouble(),
                        }).ToArray(),
                        ComparePoints = Enumerable.Range(0, LOADING_POINTS).Select(day => new HexeChartTemporizedPoint
                        {
                            Date = DateTime.Now.Date.AddDays(day),
                            Value = (decimal)Random.Shared.NextDouble(),
                        }).ToArray(),
                        Name = "loading",
                        RenderType = HexeChartRenderType.Bar
                    }]))
                    {
                        yield return loadingBar;
                    }
                }
            }
            else
            {
                // Groups are ordered by the RenderType enum value, which fixes which kind of
                // series is drawn beneath the others.
                foreach (var seriesGroup in (Data ?? []).GroupBy(data => data.RenderType).OrderBy(series => series.Key))
                {
                    switch (seriesGroup.Key)
                    {
                        case HexeChartRenderType.Bar:
                            foreach (var barRender in GetBarRenders([.. seriesGroup]))
                            {
                                yield return barRender;
                            }

                            break;
                        case HexeChartRenderType.Area or HexeChartRenderType.Line:
                            // Brighter series are yielded first and so drawn underneath darker
                            // ones.
                            foreach (var lineRender in GetLineRenders([.. seriesGroup.OrderByDescending(series => ColorHelper.GetColorBrightness(series.Color))]))
                            {
                                yield return lineRender;
                            }

                            break;
                    }
                }
            }
        }

        private IEnumerable<RenderBarSeries> GetBarRenders(HexeChartTemporizedSeries[] chartSeries)
        {
            // The array is sorted by name in place. Callers pass a fresh copy, so Data itself is
            // not reordered.
            Array.Sort(chartSeries, (series1, series2) => series1.Name.CompareTo(series2.Name));

            var nonCachedSeriesBuilder = ImmutableArray.CreateBuilder<HexeChartTemporizedSeries>();

            for (var seriesIndex = 0; seriesIndex < chartSeries.Length; seriesIndex++)
            {
                var currentSeries = chartSeries[seriesIndex];

                if (currentSeries.IsHidden)
                {
                    continue;
                }

                // Series found in the cache are yielded before any newly built ones. Only series
                // without a cached Current entry are collected for rendering below.
                if (_cacheBars.TryGetValue((currentSeries.Id, RenderSeriesType.Current), out var cachedRenderSeries))
                {
                    yield return cachedRenderSeries;

                    if (_cacheBars.TryGetValue((currentSeries.Id, RenderSeriesType.Forecast), out cachedRenderSeries))
                    {
                        yield return cachedRenderSeries;
                    }

                    if (Options.PlotOptions.ShowCompareSeries && _cacheBars.TryGetValue((currentSeries.Id, RenderSeriesType.Compare), out cachedRenderSeries))
                    {
                        yield return cachedRenderSeries;
                    }
                }
                else
                {
                    nonCachedSeriesBuilder.Add(currentSeries);
                }
            }

            var emptyGroupFallback = Guid.NewGuid().ToString();
            // Without stacking every series, hidden ones included, takes its own column in a slot.
            // With stacking each group of visible series shares one column. Compare series double
            // the count so each column gets a neighbor.
            var barCount = chartSeries.Length;

            if (Options.PlotOptions.StakedSeries)
            {
                barCount = chartSeries.Where(series => !series.IsHidden).GroupBy(series => series.Group).Count();
            }

            if (Options.PlotOptions.ShowCompareSeries)
            {
                barCount *= 2;
            }

            // Example: a slot of 90, 3 columns and a bar width factor of 0.6 give columns 18 wide.
            // Centered slots then shift by (90 − 54) / 2 = 18 so the bars sit in the middle.
            var singleColumnWidth = _widthUnit / barCount * Options.PlotOptions.Bar.Width;
            var centeredBarOffset = 0F;

            if (_centerLabels)
            {
                centeredBarOffset = (_widthUnit - (singleColumnWidth * barCount)) / 2;
            }

            List<string> groupIndex = [];
            Dictionary<string, int> groupedColumnIndex = [];

            var seriesToRender = nonCachedSeriesBuilder.ToArray();

            for (var seriesIndex = 0; seriesIndex < seriesToRender.Length; seriesIndex++)
            {
                var currentSeries = seriesToRender[seriesIndex];
                var stackedColumnCount = 0;
                var horizontalOffsetIndex = 0;

                if (!Options.PlotOptions.StakedSeries)
                {
                    horizontalOffsetIndex = seriesIndex;
                }
                else
                {
                    // Series without a group share one fallback key, so they stack together.
                    var groupName = currentSeries.Group ?? emptyGroupFallback;

                    if (!groupedColumnIndex.TryGetValue(groupName, out var column))
                    {
                        column = 0;
                        groupedColumnIndex[groupName] = column;
                    }

                    // stackedColumnCount is how many earlier series share this group, which is the
                    // series' level in its stack. The stored count is then increased for the next
                    // member.
                    stackedColumnCount = column;
                    groupedColumnIndex[groupName] = column += 1;

                    // Groups get column positions in order of first appearance, so all members of
                    // a group share one column.
                    horizontalOffsetIndex = groupIndex.FindIndex(group => group == groupName);

                    if (horizontalOffsetIndex < 0)
                    {
                        horizontalOffsetIndex = groupIndex.Count;
                        groupIndex.Add(groupName);
                    }
                }

                // With compare bars every column index is doubled, leaving the odd position next
                // to it for the compare bar.
                if (Options.PlotOptions.ShowCompareSeries)
                {
                    horizontalOffsetIndex *= 2;
                }

                RenderBarSeries renderSeries;

                renderSeries = new RenderBarSeries
                {
                    Series = currentSeries,
                    Bars = [],
                };
                // The cache entry is stored before RenderBars fills Bars. The same object is
                // referenced, so the cache ends up holding the filled series.
                _cacheBars[(currentSeries.Id, RenderSeriesType.Current)] = renderSeries;
                RenderBars(renderSeries, currentSeries.Points, singleColumnWidth, horizontalOffsetIndex, centeredBarOffset, stackedColumnCount, barCount, seriesToRender);
                yield return renderSeries;

                if (currentSeries.ForecastPoints != null && currentSeries.ForecastPoints.Length > 0)
                {
                    renderSeries = new RenderBarSeries
                    {
                        Series = currentSeries,
                        Bars = [],
                        Type = RenderSeriesType.Forecast,
                        StartIndexOffset = Array.FindIndex(currentSeries.Points, point => point.Date == currentSeries.ForecastPoints[0].Date),
                    };

                    _cacheBars[(currentSeries.Id, RenderSeriesType.Forecast)] = renderSeries;
                    RenderBars(renderSeries, currentSeries.ForecastPoints, singleColumnWidth, horizontalOffsetIndex, centeredBarOffset, stackedColumnCount, barCount, seriesToRender);
                    yield return renderSeries;
                }

                if (Options.PlotOptions.ShowCompareSeries && currentSeries.ComparePoints != null)
                {
                    renderSeries = new RenderBarSeries
                    {
                        Series = currentSeries,
                        Bars = [],
                        Type = RenderSeriesType.Compare,
                    };

                    _cacheBars[(currentSeries.Id, RenderSeriesType.Compare)] = renderSeries;
                    RenderBars(renderSeries, currentSeries.ComparePoints, singleColumnWidth, horizontalOffsetIndex, centeredBarOffset, stackedColumnCount, barCount, seriesToRender);
                    yield return renderSeries;
                }
            }
        }

        private void RenderBars(RenderBarSeries renderSeries, HexeChartTemporizedPoint[] points, float singleColumnWidth, int horizontalOffsetIndex, float centeredBarOffset, int stackedColumnCount, int barCount, HexeChartTemporizedSeries[] series)
        {
            // Points are looked up by date. ToDictionary throws on duplicate dates, so each point
            // array must have unique dates.
            var comparePointsByDate = points.ToDictionary(point => point.Date);

            for (var i = 0; i < _xAxisLimits.Values.Length; i++)
            {
                var yDate = _xAxisLimits.Values[i];

                if (comparePointsByDate.TryGetValue(yDate, out var point))
                {
                    // Left offset = slot start + column offset + centering. Example: index 2, slot
                    // 90, width 18, column 1 and offset 18 give 180 + 18 + 18 = 216; a compare bar
                    // adds one more column, giving 234.
                    var offsetLeft = (float)((i * _widthUnit) + (singleColumnWidth * (horizontalOffsetIndex + (renderSeries.Type == RenderSeriesType.Compare ? 1 : 0)) + centeredBarOffset));
                    var stakedOffset = 0M;

                    if (Options.PlotOptions.StakedSeries)
                    {
                        var currentPointSign = Math.Sign(point.Value);

                        // Sums values at the same date from the first stackedColumnCount series
                        // sharing this series' axis side and group. Only values with the same sign
                        // as the current value count, so positive and negative stacks grow apart.
                        decimal GetStakedValues(Func<HexeChartTemporizedSeries, HexeChartTemporizedPoint[]> pointsSelector)
                        {
                            return series.Where(temporizedSeries => temporizedSeries.YSide == renderSeries.Series.YSide && temporizedSeries.Group == renderSeries.Series.Group)
                                .Take(stackedColumnCount)
                                .Sum(temporizedSeries =>
                                {
                                    var comparePoints = pointsSelector(temporizedSeries);
                                    if (comparePoints == null)
                                    {
                                        return 0;
                                    }

                                    var comparePoint = Array.Find(comparePoints, point => point.Date == yDate);

                                    if (comparePoint == null)
                                    {
                                        return 0;
                                    }

                                    if (Math.Sign(comparePoint.Value) != currentPointSign)
                                    {
                                        return 0;
                                    }

                                    return comparePoint.Value;
                                });
                        }

                        if (renderSeries.Type == RenderSeriesType.Forecast)
                        {
                            stakedOffset = GetStakedValues(temporizedSerie => temporizedSerie.ForecastPoints);
                        }
                        else if (renderSeries.Type == RenderSeriesType.Compare)
                        {
                            stakedOffset = GetStakedValues(temporizedSerie => temporizedSerie.ComparePoints);
                        }
                        else
                        {
                            stakedOffset = GetStakedValues(temporizedSerie => temporizedSerie.Points);
                        }
                    }

                    // The bar spans from the stack base to base plus value. Example: a lower
                    // member of 4 and this value of 3 give a bar from y(4) to y(7); a lower member
                    // of −2 contributes nothing to a positive bar.
                    var startYPosition = GetYPoint(stakedOffset, renderSeries.Series.YSide);
                    var offset = _viewportSize.MarginLeft + offsetLeft;
                    var fillColor = renderSeries.Series.Color;

                    if (renderSeries.Type == RenderSeriesType.Compare)
                    {
                        fillColor = ColorHelper.VaryColorSaturation(fillColor, -.5);
                    }

                    var bar = new RenderBar
                    {
                        Fill = fillColor,
                        Position = new Vector2
                        {
                            X = offset + (float)singleColumnWidth - (barCount == 1 ? 0 : Options.PlotOptions.Bar.Gap),
                            Y = GetYPoint(stakedOffset + point.Value, renderSeries.Series.YSide)
                        },
                        SeriesPoint = point,
                    };

                    // Hit box used for hover and click; it spans between the bar end and the stack
                    // base, so bars below the base are hit as well.
                    bar.Area = new RectangleF(offset, Math.Min(bar.Position.Y, startYPosition), Math.Max(0, bar.Position.X - offset), Math.Abs(startYPosition - bar.Position.Y));
                    renderSeries.Bars.Add(bar);
                    bar.Path = ChartHelper.BarCommand(offset, startYPosition, bar.Position.X, bar.Position.Y);
                }
            }
        }

        private IEnumerable<RenderLineSeries> GetLineRenders(HexeChartTemporizedSeries[] chartSeries)
        {
            for (var seriesIndex = 0; seriesIndex < chartSeries.Length; seriesIndex++)
            {
                var currentSeries = chartSeries[seriesIndex];

                // Fills renderSeries.Points with positioned points for every axis date present in
                // points. It builds the SVG path and the area mask from them and attaches the
                // resulting Line.
                RenderLineSeries RenderFromPointSeries(RenderLineSeries renderSeries, HexeChartTemporizedPoint[] points)
                {
                    var renderPoints = new List<RenderPoint>();

                    // For forecasts, renderSeries.Points is searched for the latest point dated on
                    // or before the first forecast date. If one with a non-zero value is found, it
                    // is prepended to the drawn path.
                    if (renderSeries.Type == RenderSeriesType.Forecast)
                    {
                        var firstForecastPoint = points.FirstOrDefault();

                        if (firstForecastPoint != null)
                        {
                            var previousRenderPoint = renderSeries.Points.Where(point => point.SeriesPoint.Date <= firstForecastPoint.Date).OrderByDescending(point => point.SeriesPoint.Date).FirstOrDefault();

                            if (previousRenderPoint != null && previousRenderPoint.SeriesPoint.Value != 0)
                            {
                                renderPoints.Add(previousRenderPoint);
                            }
                        }
                    }

                    var comparePointsByDate = points.ToDictionary(point => point.Date);

                    for (var pointIndex = 0; pointIndex < _xAxisLimits.Values.Length; pointIndex++)
                    {
                        if (comparePointsByDate.TryGetValue(_xAxisLimits.Values[pointIndex], out var point))
                        {
                            var stakedOffset = 0M;

                            // Line stacking adds the values of earlier visible series at the same
                            // position index rather than matching dates. Missing positions count
                            // as 0.
                            if (Options.PlotOptions.StakedSeries)
                            {
                                if (renderSeries.Type == RenderSeriesType.Forecast)
                                {
                                    stakedOffset = chartSeries.Take(seriesIndex)
                                        .Where(series => series.ForecastPoints != null && !series.IsHidden)
                                        .Sum(series => series.ForecastPoints.ElementAtOrDefault(pointIndex)?.Value ?? 0);
                                }
                                else if (renderSeries.Type == RenderSeriesType.Compare)
                                {
                                    stakedOffset = chartSeries.Take(seriesIndex)
                                        .Where(series => series.ComparePoints != null && !series.IsHidden)
                                        .Sum(series => series.ComparePoints.ElementAtOrDefault(pointIndex)?.Value ?? 0);
                                }
                                else
                                {
                                    stakedOffset = chartSeries.Take(seriesIndex)
                                        .Where(series => !series.IsHidden)
                                        .Sum(series => series.Points.ElementAtOrDefault(pointIndex)?.Value ?? 0);
                                }
                            }

                            var renderPoint = new RenderPoint
                            {
                                Position = new Vector2
                                {
                                    X = _viewportSize.MarginLeft + ((pointIndex * _widthUnit) + (_centerLabels ? _widthUnit / 2 : 0)),
                                    Y = GetYPoint(stakedOffset + point.Value, currentSeries.YSide),
                                },
                                SeriesPoint = point,
                            };

                            renderPoints.Add(renderPoint);
                            renderSeries.Points.Add(renderPoint);
                        }
                    }

                    // The area closes down to zero, or to the axis minimum when that is positive.
                    // Example: a minimum of 20 closes at y(20); a minimum of −10 closes at y(0).
                    var minYAxisValue = Math.Max(0, _yAxisLimits.GetValueOrDefault(currentSeries.YSide)?.Min ?? 0);
                    var positions = renderPoints.Select(point => point.Position).ToArray();
                    var svgLine = new StringBuilder();

                    // Each path segment comes from ChartHelper: straight segments when
                    // SmoothingFactor is 0, smoothed ones otherwise.
                    for (var i = 0; i < positions.Length; i++)
                    {
                        if (Options.PlotOptions.Line.SmoothingFactor == 0)
                        {
                            svgLine.Append(ChartHelper.LineCommand(i, positions)).Append(' ');
                        }
                        else
                        {
                            svgLine.Append(ChartHelper.SmoothCommand(i, positions, Options.PlotOptions.Line.SmoothingFactor)).Append(' ');
                        }
                    }

                    var svg = svgLine.ToString();
                    var lineColor = currentSeries.Color;

                    if (renderSeries.Type == RenderSeriesType.Compare)
                    {
                        lineColor = ColorHelper.VaryColorSaturation(lineColor, -.5);
                    }

                    renderSeries.Line = new RenderLine
                    {
                        Fill = lineColor,
                        Stroke = lineColor,
                        Path = svg,
                        Points = renderPoints,
                        HasArea = renderSeries.Type != RenderSeriesType.Forecast && currentSeries.RenderType == HexeChartRenderType.Area,
                        MaskPath = $@"{svg} 
                                L{FormatNumber(renderPoints.LastOrDefault()?.Position.X ?? _viewportSize.InnerWidth + _viewportSize.MarginLeft - (_centerLabels ? _widthUnit / 2 : 0))}, {FormatNumber(GetYPoint(minYAxisValue, currentSeries.YSide))}
                                L{FormatNumber(_viewportSize.MarginLeft + (_centerLabels ? _widthUnit / 2 : 0))}, {FormatNumber(GetYPoint(minYAxisValue, currentSeries.YSide))}",
                        MaxY = Math.Min(GetYPoint(0, currentSeries.YSide), renderPoints.DefaultIfEmpty().Min(point => point?.Position.Y ?? 0) * .9F) // Avoid clipping intersection
                    };

                    return renderSeries;
                }

                if (currentSeries.IsHidden)
                {
                    continue;
                }

                // A cached series also yields its cached forecast and, when shown, compare
                // variants. It is then skipped, so no geometry is rebuilt until OnDataChanged
                // clears the cache.
                if (_cacheLines.TryGetValue((currentSeries.Id, RenderSeriesType.Current), out var lineRender))
                {
                    yield return lineRender;

                    if (_cacheLines.TryGetValue((currentSeries.Id, RenderSeriesType.Forecast), out lineRender))
                    {
                        yield return lineRender;
                    }

                    if (Options.PlotOptions.ShowCompareSeries && _cacheLines.TryGetValue((currentSeries.Id, RenderSeriesType.Compare), out lineRender))
                    {
                        yield return lineRender;
                    }

                    continue;
                }

                RenderLineSeries renderSeries;

                renderSeries = new RenderLineSeries
                {
                    Series = currentSeries,
                    Points = [],
                    Type = RenderSeriesType.Current,
                };
                _cacheLines[(currentSeries.Id, RenderSeriesType.Current)] = renderSeries;
                RenderFromPointSeries(renderSeries, currentSeries.Points);
                yield return renderSeries;

                // A forecast line starts at the position of the first forecast date within the
                // actual points.
                if (currentSeries.ForecastPoints != null && currentSeries.ForecastPoints.Length > 0)
                {
                    renderSeries = new RenderLineSeries
                    {
                        Series = currentSeries,
                        Points = [],
                        Type = RenderSeriesType.Forecast,
                        StartIndexOffset = Array.FindIndex(currentSeries.Points, point => point.Date == currentSeries.ForecastPoints[0].Date),
                    };

                    _cacheLines[(currentSeries.Id, RenderSeriesType.Forecast)] = renderSeries;
                    RenderFromPointSeries(renderSeries, currentSeries.ForecastPoints);
                    yield return renderSeries;
                }

                if (Options.PlotOptions.ShowCompareSeries && currentSeries.ComparePoints != null)
                {
                    renderSeries = new RenderLineSeries
                    {
                        Series = currentSeries,
                        Points = [],
                        Type = RenderSeriesType.Compare,
                    };

                    _cacheLines[(currentSeries.Id, RenderSeriesType.Compare)] = renderSeries;
                    RenderFromPointSeries(renderSeries, currentSeries.ComparePoints);
                    yield return renderSeries;
                }
            }
        }

        private IEnumerable<RenderAnnotation> GetRenderAnnotations()
        {
            // With centered slots, annotations shift by half a slot so they line up with bar
            // centers and labels.
            var centeredBarOffset = 0F;

            if (_centerLabels)
            {
                centeredBarOffset = _widthUnit / 2;
            }

            foreach (var annotation in Annotations)
            {
                if (_cacheAnnotations.TryGetValue(annotation.Id, out var cachedRenderAnnotation))
                {
                    yield return cachedRenderAnnotation;
                    continue;
                }

                var renderAnnotation = new RenderAnnotation
                {
                    AnnotationDefinition = annotation
                };
                // The label is measured at 12px, matching the font size used when it is drawn, so
                // the label box fits the text.
                var labelTextLength = string.IsNullOrEmpty(annotation.Label) ? 0 : HexeJsInterops.Dom.GetSvgTextLength(SvgId, annotation.Label, $"{12}px", RenbetiaTheme.CURRENT.Font.FontFamily);

                if (annotation is HexeChartAnnotationsXAxis xAxisAnnotation)
                {
                    renderAnnotation.IsVertical = true;

                    // X values are milliseconds since the Unix epoch and are converted to seconds,
                    // then to a date. That date must equal an axis date exactly to find its index.
                    var startDate = DateTimeHelper.FromUnixTimeSeconds((long)(xAxisAnnotation.X / 1000));
                    var annotationXPoint = _viewportSize.MarginLeft + (_widthUnit * _xAxisLimits.Values.AsSpan().IndexOf(startDate)) + centeredBarOffset;

                    if (xAxisAnnotation.X2.HasValue)
                    {
                        var endDate = DateTimeHelper.FromUnixTimeSeconds((long)(xAxisAnnotation.X2.Value / 1000));
                        var annotationXEndPoint = _viewportSize.MarginLeft + (_widthUnit * _xAxisLimits.Values.AsSpan().IndexOf(endDate)) + centeredBarOffset;

                        // Range ends given in reverse order are swapped, so the rectangle width
                        // stays positive.
                        if (annotationXPoint > annotationXEndPoint)
                        {
                            (annotationXPoint, annotationXEndPoint) = (annotationXEndPoint, annotationXPoint);
                        }

                        renderAnnotation.Area = new RectangleF(annotationXPoint, _viewportSize.MarginTop, annotationXEndPoint - annotationXPoint, _viewportSize.InnerHeight);
                    }
                    else
                    {
                        renderAnnotation.LineStart = new Vector2(annotationXPoint, _viewportSize.MarginTop);
                        renderAnnotation.LineEnd = new Vector2(annotationXPoint, _viewportSize.MarginTop + _viewportSize.InnerHeight);
                    }

                    // Labels in the right half of the plot sit to the left of the line, and labels
                    // in the left half to its right. This keeps them inside the plot area.
                    var isAlternativePosition = annotationXPoint > _viewportSize.MarginLeft + (_viewportSize.InnerWidth / 2);

                    renderAnnotation.LabelPosition = new Vector2(
                        annotationXPoint + (annotation.OffsetX ?? 0) + (isAlternativePosition ? -3 : 15),
                        _viewportSize.MarginTop + (annotation.OffsetY ?? 12) + 3
                    );

                    // The vertical label box is 18 wide and as tall as the text plus 3 units of
                    // padding at each end.
                    renderAnnotation.LabelContainer = new RectangleF(
                        annotationXPoint + (annotation.OffsetX ?? 0) - (isAlternativePosition ? 18 : 0),
                        _viewportSize.MarginTop + (annotation.OffsetY ?? 12),
                        18,
                        labelTextLength + 3 + 3
                    );
                }
                else if (annotation is HexeChartAnnotationsYAxis yAxisAnnotation)
                {
                    // Y annotations are positioned on the axis side they name. A side without
                    // limits gives 0 from GetYPoint.
                    var annotationYPoint = GetYPoint(yAxisAnnotation.Y, yAxisAnnotation.YAxisSide);

                    if (yAxisAnnotation.Y2.HasValue)
                    {
                        var endAnnotationYPoint = GetYPoint(yAxisAnnotation.Y2.Value, yAxisAnnotation.YAxisSide);

                        if (annotationYPoint > endAnnotationYPoint)
                        {
                            (annotationYPoint, endAnnotationYPoint) = (endAnnotationYPoint, annotationYPoint);
                        }

                        renderAnnotation.Area = new RectangleF(_viewportSize.MarginLeft, annotationYPoint, _viewportSize.InnerWidth - (annotation.StrokeWidth ?? 0), endAnnotationYPoint - annotationYPoint);
                    }
                    else
                    {
                        renderAnnotation.LineStart = new Vector2(_viewportSize.MarginLeft, annotationYPoint);
                        renderAnnotation.LineEnd = new Vector2(_viewportSize.MarginLeft + _viewportSize.InnerWidth, annotationYPoint);
                    }

                    // Lines in the lower half get their label above the line, and lines in the
                    // upper half below it.
                    var isAlternativePosition = annotationYPoint > _viewportSize.MarginTop + (_viewportSize.InnerHeight / 2);

                    // Y labels are right-aligned against the plot's right edge, 12 units inside it
                    // unless OffsetX is set.
                    renderAnnotation.LabelPosition = new Vector2(
                        _viewportSize.MarginLeft + _viewportSize.InnerWidth + (annotation.OffsetX ?? -12) - (labelTextLength + 3),
                        annotationYPoint + (annotation.OffsetY ?? 0) + (isAlternativePosition ? -3 : 15)
                    );

                    renderAnnotation.LabelContainer = new RectangleF(
                        _viewportSize.MarginLeft + _viewportSize.InnerWidth + (annotation.OffsetX ?? -12) - (labelTextLength + 3 + 3),
                        annotationYPoint + (annotation.OffsetY ?? 0) - (isAlternativePosition ? 18 : 0),
                        labelTextLength + 3 + 3,
                        18
                    );
                }

                // Results are cached by annotation Id. OnDataChanged and a new Annotations array
                // clear the cache; other renders reuse the computed positions.
                _cacheAnnotations[annotation.Id] = renderAnnotation;
                yield return renderAnnotation;
            }
        }

        private RenderPoint GetHighlightedRenderPoint(RenderSeries chartSeries)
        {
            if (_highlightedXIndex == null)
            {
                return null;
            }

            return chartSeries.GetRenderPoint(_highlightedXIndex.Value);
        }

        /// <summary>
        /// Computes the legend value from actual points with the series' calculation function and
        /// adds a short suffix for min, max and avg. A null or empty series gives 0.
        /// </summary>
        private string GetLegendValue(HexeChartTemporizedSeries series)
        {
            var legendValue = 0M;
            var calculationFunction = (string)null;

            if (series != null && series.Points.Length != 0)
            {
                switch (series.LegendCalculationFunction)
                {
                    case LegendCalculationFunction.Sum:
                        legendValue = series.Points.Sum(p => p.Value);
                        break;
                    case LegendCalculationFunction.Minimum:
                        legendValue = series.Points.Min(p => p.Value);
                        calculationFunction = " min";
                        break;
                    case LegendCalculationFunction.Maximum:
                        legendValue = series.Points.Max(p => p.Value);
                        calculationFunction = " max";
                        break;
                    case LegendCalculationFunction.Average:
                        legendValue = series.Points.Average(p => p.Value);
                        calculationFunction = " avg";
                        break;
                    case LegendCalculationFunction.Last:
                        legendValue = series.Points.Last().Value;
                        break;
                };
            }

            return (FormatValue?.Invoke(series, series?.YSide ?? HexeChartYAxisSide.Left, legendValue) ?? legendValue.ToString("0.00")) + " " + calculationFunction;
        }

        private float GetYPoint(decimal value, HexeChartYAxisSide yAxisSide)
        {
            if (!_yAxisLimits.TryGetValue(yAxisSide, out var yAxisLimits) || yAxisLimits == null)
            {
                return 0;
            }

            // Maps a value to SVG Y with the minimum at the plot bottom. Example: height 300, top
            // margin 10, Min 0, Gap 100 and value 25 give 310 − 3 × 25 = 235.
            return _viewportSize.InnerHeight + _viewportSize.MarginTop - (_viewportSize.InnerHeight / (float)yAxisLimits.Gap * (float)(value - yAxisLimits.Min));
        }

        private void ScrollXAxisChart(int direction)
        {
            if (_xAxisLimits == null)
            {
                return;
            }

            // The shift is a quarter of Gap, truncated, at least 1, and signed by direction. Gap,
            // the count of distinct dates, is used as a number of days. Example: 30 dates scroll
            // by 7 days.
            var periodChangeValue = (int)Math.Max(Decimal.One, _xAxisLimits.Gap * SCROLL_RATIO) * Math.Sign(direction);
            _ = OnScrolled.InvokeAsync(new HexeTemporizedChartViewData
            {
                XMin = _xAxisLimits.Min.AddDays(periodChangeValue),
                XMax = _xAxisLimits.Max.AddDays(periodChangeValue),
            });
        }

        private void ZoomInChart()
        {
            // Zooming in is skipped when at most one date is visible.
            if (_xAxisLimits.Gap <= Decimal.One)
            {
                return;
            }

            // Example: 30 dates give a target of floor(20) = 20, so the window shrinks by 5 days
            // on each side. For 2 dates the target is 1, and the window start moves one day.
            GetZoomPeriodChangeValues(_xAxisLimits.Gap, Math.Floor(Math.Max(_xAxisLimits.Gap * ZOOM_RATIO, Decimal.One)), out var periodChangeValueStart, out var periodChangeValueEnd);

            _ = OnZoomed.InvokeAsync(new HexeTemporizedChartViewData
            {
                XMin = _xAxisLimits.Min.AddDays(periodChangeValueStart),
                XMax = _xAxisLimits.Max.AddDays(-periodChangeValueEnd),
            });
        }

        private void ZoomOutChart()
        {
            var lastPeriodLength = Math.Max(Decimal.One, _xAxisLimits.Gap);

            // Example: 30 dates give ceil(45) = 45, so the window grows by floor(15 / 2) = 7 days
            // on each side. The target never exceeds 36,500 days.
            GetZoomPeriodChangeValues(lastPeriodLength, Math.Ceiling(Math.Min(lastPeriodLength / ZOOM_RATIO, ZOOM_OUT_LIMIT_DAYS)), out var periodChangeValueStart, out var periodChangeValueEnd);

            _ = OnZoomed.InvokeAsync(new HexeTemporizedChartViewData
            {
                XMin = _xAxisLimits.Min.AddDays(-periodChangeValueStart),
                XMax = _xAxisLimits.Max.AddDays(periodChangeValueEnd),
            });
        }

        /// <summary>
        /// The size change is split into equal whole-day halves for both ends. When both halves
        /// round to 0, the start still moves one day, so every call changes the window.
        /// </summary>
        private static void GetZoomPeriodChangeValues(decimal currentPeriodLength, decimal targetPeriodChart, out int periodChangeValueStart, out int periodChangeValueEnd)
        {
            var diffBetweenZoomValues = Math.Abs(currentPeriodLength - targetPeriodChart);

            periodChangeValueStart = (int)Math.Floor(diffBetweenZoomValues / 2);
            periodChangeValueEnd = (int)Math.Floor(diffBetweenZoomValues / 2);

            if (periodChangeValueStart + periodChangeValueEnd == 0)
            {
                periodChangeValueStart = 1;
            }
        }

        /// <summary>
        /// Returns null while loading, with hidden axes, or for a side without limits, and the
        /// caller then keeps the current margin. Otherwise it returns the measured width of the
        /// longer of the min and max labels plus 4 units.
        /// </summary>
        private float? GetMarginFromYAxis(HexeChartYAxisSide side)
        {
            if (IsLoading || Options.PlotOptions.HideAxis)
            {
                return null;
            }

            float? minWidthFromSide = null;

            if (_yAxisLimits.TryGetValue(side, out var yAxisLimits) && yAxisLimits != null)
            {
                var minLabel = FormatYAxisValue(side, yAxisLimits.Min);
                var maxLabel = FormatYAxisValue(side, yAxisLimits.Max);
                minWidthFromSide = HexeJsInterops.Dom.GetSvgTextLength(SvgId, minLabel.Length > maxLabel.Length ? minLabel : maxLabel, $"1em", RenbetiaTheme.CURRENT.Font.FontFamily);
                minWidthFromSide += 4; // Left / right label margin offset (4px)
            }

            return minWidthFromSide;
        }

        /// <summary>
        /// Y labels call FormatValue with a null series, so formatters must handle null. A null
        /// result falls back to two decimals.
        /// </summary>
        private string FormatYAxisValue(HexeChartYAxisSide side, decimal value)
        {
            return FormatValue?.Invoke(null, side, value) ?? value.ToString("0.00");
        }
    }
}
