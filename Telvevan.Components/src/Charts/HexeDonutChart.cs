using Telvevan.Components.Annotations;
using Telvevan.Components.Icons;
using Telvevan.Components.Interops;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Numerics;
using System.Text;
using System.Threading.Tasks;

namespace Telvevan.Components.Charts
{
    /// <summary>
    /// Represents a donut chart component for displaying categorized data in a circular layout with customizable colors,
    /// legends, and value formatting.
    /// </summary>
    /// <remarks>The HexeDonutChart component visualizes data series as arcs within a donut (ring) structure,
    /// supporting interactive features such as tooltips, legends, and labels. It is suitable for scenarios that require
    /// clear comparison of proportional data segments. The component expects data to be provided in the Data property
    /// as a list of HexeChartCategorizedSeries. Styling and formatting can be customized through available parameters
    /// and the FormatValue delegate. This component is typically used within Blazor applications and relies on
    /// application-level configuration for theming and localization.</remarks>
    public class HexeDonutChart : HexeCategorizedChartComponentBase
    {
        private class RenderArcSeries
        {
            public HexeChartCategorizedSeries? Series { get; set; }

            public required string Fill { get; set; }

            public required string Path { get; set; }

            public required Arc Arc { get; set; }

            public SeriesLabel? Label { get; set; }
        }

        private class SeriesLabel
        {
            public required string Label { get; init; }

            public required string CenterLabel { get; init; }

            public required string BranchLabel { get; init; }

            public required string LabelValue { get; init; }

            public required string Path { get; init; }

            public required Vector2 TextPosition { get; init; }

            public required string TextAnchor { get; init; }

            public bool IsHidden { get; set; }
        }

        private class Arc
        {
            public float OuterRadius { get; set; }

            public float InnerRadius { get; set; }

            public float StartAngle { get; set; }

            public float EndAngle { get; set; }

            public bool IsPointOnArc(Vector2 p)
            {
                // The point must already be relative to the ring centre, as OnMouseMove prepares
                // it. The radius test compares squared distances, so no square root is needed.
                if (Math.Pow(p.X, 2) + Math.Pow(p.Y, 2) > Math.Pow(OuterRadius, 2))
                {
                    return false;
                }

                if (Math.Pow(p.X, 2) + Math.Pow(p.Y, 2) < Math.Pow(InnerRadius, 2))
                {
                    return false;
                }

                // Atan2 works in screen coordinates, where Y grows downward. Dividing by
                // DEG_TO_RAD gives degrees, and adding 450 then taking modulo 360 moves 0° to the
                // top and makes angles grow clockwise. This matches GetPointOnCircle. For example,
                // (0,-10) gives -90+450=360, which becomes 0, and (10,0) gives 450, which becomes
                // 90.
                double angle = (Math.Atan2(p.Y, p.X) / DEG_TO_RAD + 450) % 360;
                if (angle >= StartAngle && angle <= EndAngle)
                {
                    return true;
                }

                return false;
            }
        }

        private const double DEG_TO_RAD = 0.017453292519943295;

        /// <summary>
        /// Gets or sets the collection of categorized data series to be displayed in the chart.
        /// </summary>
        /// <remarks>Each element in the list represents a distinct data series with an identifier,
        /// color, name, and value. The data is rendered as sectors on the donut chart, with each sector
        /// corresponding to a category. Changing the contents of this collection will update the chart's
        /// appearance accordingly. This property must be set for the chart to display any data.</remarks>
        [EditorRequired]
        [Parameter]
        public List<HexeChartCategorizedSeries> Data { get; set; } = [];
        private readonly Dictionary<Guid, RenderArcSeries> _cacheArcs = [];
        private const int LEGEND_VISIBLE_BREAKPOINT = 600;
        private const int LOADING_POINTS = 7;
        private const float MARGIN_TOP_PERCENTAGE = 0f;
        private const float MARGIN_BOTTOM_PERCENTAGE = 0f;
        private const float MARGIN_LEFT_PERCENTAGE = 0.02f;
        private const float MARGIN_RIGHT_PERCENTAGE = 0.02f;
        private bool _trackParameterChanges = true;
        private const float OUTER_DIAMETER_RATIO_TO_HEIGHT = 0.75f;
        private RenderArcSeries? _renderSeriesPoint;
        private string? _total;
        private bool _showTooltip;
        private int? _oldDataCount;

        /// <summary>
        /// Initializes a new instance of the HexeDonutChart class with the specified application configuration and
        /// string localizer.
        /// </summary>
        /// <param name="applicationConfiguration">The client application configuration used to configure chart behavior and settings.</param>
        /// <param name="stringLocalizer">The string localizer used to provide localized text for chart labels and messages.</param>
        public HexeDonutChart(IClientApplicationConfiguration applicationConfiguration,
                              IStringLocalizer<Translations> stringLocalizer)
                            : base(applicationConfiguration,
                                   stringLocalizer,
                                   MARGIN_TOP_PERCENTAGE,
                                   MARGIN_BOTTOM_PERCENTAGE,
                                   MARGIN_LEFT_PERCENTAGE,
                                   MARGIN_RIGHT_PERCENTAGE)
        {
        }

        [ObserveParameterChange(nameof(Data))]
        private void OnDataChanged(List<HexeChartCategorizedSeries>? previousData)
        {
            OnDataChanged();
        }

        /// <summary>
        /// Called after the component is initialized and performs additional setup operations.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            OnDataChanged();
        }

        /// <summary>
        /// Performs actions after the component has rendered, updating the tooltip visibility based on the current
        /// viewport size and plot options.
        /// </summary>
        /// <remarks>Override this method to implement custom logic that should run after each render
        /// cycle. This method is invoked automatically after the component's first and subsequent
        /// renders.</remarks>
        /// <param name="firstRender">Indicates whether this is the first time the component is being rendered.</param>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            if (firstRender)
            {
                return;
            }

            // On later renders the tooltip replaces the centre text when the hole is under 150 px
            // wide. For example, an inner height of 400 gives a ring diameter of 300, and an
            // EmptyPercentage of 0.5 gives a 150 px hole, so the centre text stays. The first
            // render is skipped above, so this never runs before the sizes have been read.
            _showTooltip = _viewportSize.InnerHeight * OUTER_DIAMETER_RATIO_TO_HEIGHT * Options.PlotOptions.Pie.EmptyPercentage < 150;
        }

        /// <summary>
        /// Handles changes to the size of the associated element or viewport and triggers data update logic.
        /// </summary>
        /// <remarks>Override this method in a derived class to implement custom behavior in response to
        /// size changes. This method is typically called after the control has been resized and its internal layout has
        /// been updated.</remarks>
        public override void OnSizeChanged()
        {
            base.OnSizeChanged();
            OnDataChanged();
        }

        /// <summary>
        /// Handles mouse movement events within the chart area and updates the interactive state, such as tooltip
        /// placement and highlighted data series, based on the pointer's position.
        /// </summary>
        /// <remarks>This method is typically called by the framework in response to mouse movement over
        /// the chart. It determines if the pointer is over a chart series, updates tooltip position accordingly, and
        /// triggers a re-render if the hovered series changes. If the chart is in a loading state, no
        /// interaction logic is performed. Override this method in a derived class to customize chart interaction
        /// behavior for mouse movement.</remarks>
        /// <param name="x">The horizontal coordinate of the mouse pointer, relative to the chart's viewport.</param>
        /// <param name="y">The vertical coordinate of the mouse pointer, relative to the chart's viewport.</param>
        protected override void OnMouseMove(float x, float y)
        {
            if (IsLoading)
            {
                return;
            }

            // Mouse coordinates are moved so the ring centre is the origin, which is what
            // Arc.IsPointOnArc expects.
            x -= _viewportSize.MarginLeft + (_viewportSize.InnerWidth / 2);
            y -= _viewportSize.MarginTop + (_viewportSize.InnerHeight / 2);
            var mousePoint = new Vector2() { X = x, Y = y };

            var renderSeries = GetCurrentRenderSeries()
                .Where(render => render.Arc.IsPointOnArc(mousePoint))
                .FirstOrDefault();
            // A re-render happens only when the hovered arc changes, so moving within one segment
            // does not re-render on every event. Reference comparison works because arcs come from
            // the cache while the data and size are unchanged.
            if (!ReferenceEquals(renderSeries, _renderSeriesPoint))
            {
                if (renderSeries is not null)
                {
                    // The tooltip anchor is the middle angle of the segment, on the circle halfway
                    // between the inner and outer radius.
                    var tooltipAngle = (renderSeries.Arc.EndAngle - renderSeries.Arc.StartAngle) / 2 + renderSeries.Arc.StartAngle;
                    var tooltipCirclePoint = GetPointOnCircle((renderSeries.Arc.OuterRadius + renderSeries.Arc.OuterRadius * Options.PlotOptions.Pie.EmptyPercentage) / 2, tooltipAngle);

                    var isTop = tooltipCirclePoint.Y > _viewportSize.OuterHeight / 2;
                    var isLeft = tooltipCirclePoint.X > _viewportSize.OuterWidth / 2;

                    UpdateTooltipPosition(tooltipCirclePoint.X, tooltipCirclePoint.Y, isLeft, isTop);
                }

                _renderSeriesPoint = renderSeries;
                ForceStateHasChanged();
            }
        }

        /// <summary>
        /// Handles actions to perform when the mouse pointer leaves the element.
        /// </summary>
        /// <remarks>Override this method to implement custom behavior when the mouse leaves the control,
        /// such as resetting visual state or updating tooltips.</remarks>
        protected override void OnMouseLeave()
        {
            _renderSeriesPoint = null;
            ForceStateHasChanged();
        }

        private void OnDataChanged()
        {
            // Cached arcs hold geometry for the current data, total and viewport, so any change to
            // data or size must clear them before the next enumeration.
            _cacheArcs.Clear();

            var total = (Data ?? []).Sum(point => point.Value);
            // The total always includes every value, negative ones too. The arc layout uses only
            // positive values, so the centre total can differ from the sum the ring is scaled to.
            _total = FormatValue?.Invoke(null, total) ?? total.ToString("0.00");

            RequireRender();
        }

        /// <summary>
        /// Retrieves the categorized series data for the chart based on the current render series point.
        /// </summary>
        /// <returns>A HexeChartCategorizedSeries instance representing the categorized data for the current chart render, or
        /// null if no render series point is set.</returns>
        protected override HexeChartCategorizedSeries? GetChartCategorizedSeries()
        {
            return _renderSeriesPoint?.Series;
        }

        /// <summary>
        /// Determines whether the legend is currently visible based on configuration and viewport dimensions.
        /// </summary>
        /// <returns>true if the legend should be displayed; otherwise, false.</returns>
        protected override bool IsLegendVisible()
        {
            return Options.ShowLegend && _viewportSize.InnerWidth < LEGEND_VISIBLE_BREAKPOINT && !IsLoading;
        }

        /// <summary>
        /// Enumeration is lazy and fills _cacheArcs as it goes. Mouse hit testing and rendering
        /// both walk this sequence.
        /// </summary>
        private IEnumerable<RenderArcSeries> GetCurrentRenderSeries()
        {
            // While loading, seven grey placeholder segments are built with random values. Their
            // Ids are fixed zero-padded Guids, so after the first pass the cached placeholder arcs
            // are reused until the cache is cleared.
            return IsLoading ?
                    GetRenderArcs(Enumerable.Range(0, LOADING_POINTS).Select(point => new HexeChartCategorizedSeries
                    {
                        Id = new Guid(new string('0', 30) + point.ToString("00")),
                        Color = RenbetiaTheme.CURRENT.Palette.GrayLight4,
                        Name = $"loading {point}",
                        Value = (decimal)Random.Shared.NextDouble()
                    }).ToList()) :
                    GetRenderArcs(Data);
        }

        /// <summary>
        /// Generates sequentially rendered arc segments for a donut chart based on the provided categorized data series.
        /// </summary>
        /// <remarks>Arc segments are calculated to match the size of each data point and are rendered
        /// sequentially. Only positive values contribute to the total, and segments that were already calculated
        /// are taken from the cache. If the total value is zero, no arcs are generated.</remarks>
        /// <param name="series">The list of categorized data series to be rendered as arcs. Each series must have a unique identifier, a name,
        /// and a value representing its contribution to the chart.</param>
        /// <returns>An enumerable collection of RenderArcSeries objects, each representing a segment of the donut chart with
        /// its corresponding geometry, fill, path, and label information.</returns>
        private IEnumerable<RenderArcSeries> GetRenderArcs(List<HexeChartCategorizedSeries> series)
        {
            var bounds = (RectangleF?)null;
            // The scale uses only positive values, and with no positive total nothing is drawn.
            // Negative values are clamped to zero width below.
            var total = series.Where(point => point.Value > 0).Sum(point => point.Value);
            if (total == 0)
            {
                yield break;
            }

            // This is degrees per unit of value. For example, values 30 and 70 give a total of
            // 100, which is 3.6° per unit, so the 30 becomes a 108° segment.
            var degreePerValueUnit = 360 / total;
            // Segments narrower than this many degrees keep their leader-line label hidden, so
            // tiny slices do not crowd the labels.
            var arcRunTotalDegree = 10;

            var currentDegree = 0.0M;
            foreach (var point in series)
            {
                // A cached arc is returned as already computed, including its label position from
                // the pass that built it.
                if (_cacheArcs.TryGetValue(point.Id, out var cachedArc))
                {
                    yield return cachedArc;
                    continue;
                }

                var seriesDegreeSize = Math.Max(0, point.Value);
                var arc = new Arc
                {
                    OuterRadius = (_viewportSize.InnerHeight * OUTER_DIAMETER_RATIO_TO_HEIGHT) / 2,
                    InnerRadius = (_viewportSize.InnerHeight * OUTER_DIAMETER_RATIO_TO_HEIGHT * Options.PlotOptions.Pie.EmptyPercentage) / 2,
                    StartAngle = (float)currentDegree,
                    EndAngle = (float)(currentDegree + (seriesDegreeSize * degreePerValueUnit))
                };

                // A single segment covering the whole total would start and end at the same point.
                // An SVG arc with identical endpoints draws nothing, so the end is pulled back by
                // 0.01°.
                if (seriesDegreeSize == total)
                {
                    arc.EndAngle -= 1F / 100;
                }

                var labelAngle = ((arc.EndAngle - arc.StartAngle) / 2) + arc.StartAngle;
                // The leader line starts in the middle of the ring thickness and ends 10% outside
                // the outer radius.
                var labelBarInitialPoint = GetPointOnCircle((arc.OuterRadius + (arc.OuterRadius * Options.PlotOptions.Pie.EmptyPercentage)) / 2, labelAngle);
                var labelBarExternalRadius = arc.OuterRadius * 1.10f;
                var labelBarEndPoint = GetPointOnCircle(labelBarExternalRadius, labelAngle);
                // The horizontal part of the leader uses a share of the free width beside the
                // ring. For example, a width of 900 and an outer radius of 150 give (900-330)/1.5
                // = 380. The length is negated on the left half (angles over 180°) so the text
                // runs away from the ring.
                var labelBarLength = ((_viewportSize.InnerWidth) - (labelBarExternalRadius * 2)) / 1.5f;
                labelBarLength *= labelAngle > 180 ? -1 : 1;
                var seriesValueFormatted = FormatValue?.Invoke(point, point.Value) ?? point.Value.ToString("0.00");
                // Leader labels are measured and placed only when they are shown, which means the
                // legend is hidden and the chart is not loading. Measuring calls into the browser
                // DOM through interop.
                if (!IsLegendVisible() && !IsLoading)
                {
                    labelBarLength = LimitLabelBarLength(labelBarEndPoint, labelBarLength);

                    // The longer of the name and the formatted value sets the label width.
                    var labelTextSize = Interops.HexeJsInterops.Dom.GetSvgTextLength(SvgId, seriesValueFormatted.Length > point.Name.Length ? seriesValueFormatted : point.Name, "1em", RenbetiaTheme.CURRENT.Font.FontFamily);
                    var currentBounds = new RectangleF(labelBarEndPoint.X + labelBarLength + (labelAngle * labelTextSize > 180 ? 1 : -1), labelBarEndPoint.Y - 20, labelTextSize, 40);
                    // bounds is the rectangle of the label placed just before this one. An overlap
                    // pushes this label past it by 10 px of gap.
                    if (bounds.HasValue)
                    {
                        if (bounds.Value.IntersectsWith(currentBounds))
                        {
                            var leftMoveDx = bounds.Value.X + bounds.Value.Width - currentBounds.X + 10;
                            var rightMoveDx = -((currentBounds.X + currentBounds.Width) - bounds.Value.X + 10);
                            var moveDx = labelAngle > 180 ? leftMoveDx : rightMoveDx;
                            labelBarLength += moveDx;
                            // If the shift would leave the bar shorter than the text, the shift is
                            // undone and the label is moved the other way instead.
                            if (Math.Abs(labelBarLength) < labelTextSize)
                            {
                                labelBarLength += -moveDx + (moveDx == rightMoveDx ? leftMoveDx : rightMoveDx);
                            }
                        }
                    }
                    // The length is clamped again because the collision shift may have pushed the
                    // text outside the plot.
                    labelBarLength = LimitLabelBarLength(labelBarEndPoint, labelBarLength);
                    // This rectangle becomes the previous label for the next segment. Collisions
                    // are checked only against the label placed just before.
                    bounds = new RectangleF(labelBarEndPoint.X + labelBarLength + (labelAngle * labelTextSize > 180 ? 1 : -1), labelBarEndPoint.Y - 20, labelTextSize, 40);
                }

                var renderArc = new RenderArcSeries
                {
                    Series = point,
                    Fill = point.Color,
                    Path = GetSectorPath(arc),
                    Arc = arc,
                    Label = new SeriesLabel
                    {
                        Label = point.Name,
                        BranchLabel = IsLoading ? null : ShrinkLabel(point.Name, Math.Abs(labelBarLength) - 16, Options.PlotOptions.SeriesLabelSeparator, SvgId),
                        CenterLabel = IsLoading ? null : ShrinkLabel(point.Name, (arc.InnerRadius * 2) - 32, Options.PlotOptions.SeriesLabelSeparator, SvgId, "1.1em"),
                        LabelValue = seriesValueFormatted,
                        TextPosition = new Vector2()
                        {
                            X = labelBarEndPoint.X + labelBarLength,
                            Y = labelBarEndPoint.Y
                        },
                        TextAnchor = labelAngle > 180 ? "start" : "end",
                        Path = $"M { FormatNumber(labelBarInitialPoint.X) } { FormatNumber(labelBarInitialPoint.Y) } L { FormatNumber(labelBarEndPoint.X) } { FormatNumber(labelBarEndPoint.Y) } h { FormatNumber(labelBarLength) }",
                        IsHidden = seriesDegreeSize * degreePerValueUnit < arcRunTotalDegree
                    }
                };

                _cacheArcs[point.Id] = renderArc;
                yield return renderArc;

                // The start angle advances by the width of this segment. Negative values add zero.
                currentDegree += seriesDegreeSize * degreePerValueUnit;
            }
        }

        /// <summary>
        /// The end of the horizontal bar is clamped to the plot area, between MarginLeft and
        /// MarginLeft + InnerWidth, by shortening or lengthening the bar.
        /// </summary>
        private float LimitLabelBarLength(Vector2 outerArcEndLabelPoint, float labelBarLength)
        {
            var labelBarEndLabel = outerArcEndLabelPoint.X + labelBarLength;
            if (labelBarEndLabel < _viewportSize.MarginLeft)
            {
                labelBarLength += Math.Abs(_viewportSize.MarginLeft - labelBarEndLabel);
            }
            else if (labelBarEndLabel > _viewportSize.InnerWidth + _viewportSize.MarginLeft)
            {
                labelBarLength -= Math.Abs(labelBarEndLabel - (_viewportSize.InnerWidth + _viewportSize.MarginLeft));
            }

            return labelBarLength;
        }

        /// <summary>
        /// Angle 0 is at the top and angles grow clockwise. Negating and adding 90 converts this to
        /// the usual maths angle, and the sine is negated because screen Y points down. For
        /// example, 90° gives (centre X + r, centre Y).
        /// </summary>
        private Vector2 GetPointOnCircle(float radius, float angle)
        {
            angle *= -1;
            angle += 90;

            return new Vector2
            {
                X = _viewportSize.MarginLeft + (_viewportSize.InnerWidth / 2) + (float)(Math.Cos(DEG_TO_RAD * angle) * radius),
                Y = _viewportSize.MarginTop + (_viewportSize.InnerHeight / 2) + (float)(-Math.Sin(DEG_TO_RAD * angle) * radius),
            };
        }

        private string GetSectorPath(Arc arc)
        {
            var outerRadius = arc.OuterRadius;
            var outerRadiusStartPoint = GetPointOnCircle(outerRadius, arc.StartAngle);
            var outerRadiusEndPoint = GetPointOnCircle(outerRadius, arc.EndAngle);

            var innerRadius = arc.InnerRadius;
            var innerRadiusEndPoint = GetPointOnCircle(innerRadius, arc.EndAngle);
            var innerRadiusStartPoint = GetPointOnCircle(innerRadius, arc.StartAngle);

            var path = new StringBuilder();
            path.Append("M ").Append(FormatNumber(outerRadiusStartPoint.X)).Append(' ').Append(FormatNumber(outerRadiusStartPoint.Y)).Append(' ');
            path.Append("A ").Append(FormatNumber(arc.OuterRadius)).Append(' ').Append(FormatNumber(arc.OuterRadius)).Append(' ');
            path.Append("0 ");
            // The SVG large-arc flag is needed once a segment spans more than 180°. Without it the
            // short way round would be drawn.
            var isGreaterThan180 = Math.Abs(arc.EndAngle - arc.StartAngle) > 180 ? 1 : 0;
            path.Append(isGreaterThan180).Append(' ');
            // Sweep flag 1 draws the outer edge clockwise. The inner edge below uses 0 to come
            // back counter-clockwise and close the ring segment.
            path.Append("1 ");
            path.Append(FormatNumber(outerRadiusEndPoint.X)).Append(' ').Append(FormatNumber(outerRadiusEndPoint.Y)).Append(' ');
            path.Append("L ").Append(FormatNumber(innerRadiusEndPoint.X)).Append(' ').Append(FormatNumber(innerRadiusEndPoint.Y)).Append(' ');

            // With no hole, the path goes straight to the centre and the shape is a pie wedge.
            if (arc.InnerRadius > 0)
            {
                path.Append("A ").Append(FormatNumber(arc.InnerRadius)).Append(' ').Append(FormatNumber(arc.InnerRadius)).Append(' ');
                path.Append("0 ")
                    .Append(isGreaterThan180).Append(' ')
                    .Append("0 ");
                path.Append(FormatNumber(innerRadiusStartPoint.X)).Append(' ').Append(FormatNumber(innerRadiusStartPoint.Y)).Append(' ');
            }

            path.Append("L ").Append(FormatNumber(outerRadiusStartPoint.X)).Append(' ').Append(FormatNumber(outerRadiusStartPoint.Y)).Append(" z"); // complete el path.
            return path.ToString();
        }

        #region Overrides
        /// <summary>
        /// Sets the component parameters asynchronously and updates rendering or parameter change notifications as
        /// needed.
        /// </summary>
        /// <remarks>If parameter change tracking is enabled, the method tracks changes to parameters and
        /// triggers rendering or parameter change notification methods accordingly. After parameters are set, tracking is
        /// re-enabled. If any parameter change notification tasks are pending, the method waits for them to complete before
        /// updating the component state.</remarks>
        /// <param name="parameters">The collection of parameters to apply to the component. Each parameter is identified by name and value. The
        /// parameters may include properties that affect rendering or parameter change notifications.</param>
        /// <returns>A task that completes when the parameters have been applied.</returns>
        public override async Task SetParametersAsync(ParameterView parameters)
        {
            // Observer tasks are gathered here and awaited only after the base has applied
            // parameters.
            List<Task>? invokeObserveParameterChangeMethodsTasks = null;
            if (_trackParameterChanges)
            {
                var changes = (Dictionary<int, Dictionary<string, object?>>?)null;
                var renderRelevantChangeCount = 0;
                SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);
                if (!IsInitialized || renderRelevantChangeCount > 0)
                {
                    RequireRender();
                }

                InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
            }

            // Tracking was switched off while changes were recorded, so this base call does not
            // track them a second time. It is switched back on afterwards for the next parameter
            // set.
            await base.SetParametersAsync(parameters);
            _trackParameterChanges = true;
            if (invokeObserveParameterChangeMethodsTasks is not null)
            {
                var whenAllTasks = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);
                // Observers that finished synchronously need no extra render. Pending ones are
                // awaited and then followed by a render. A faulted task rethrows here.
                if (whenAllTasks.Status is not TaskStatus.RanToCompletion and not TaskStatus.Canceled)
                {
                    await whenAllTasks;
                    StateHasChanged();
                }
            }
        }

        /// <summary>
        /// Sets the parameters for the component and tracks changes that were observered for render or parameter change notifications.
        /// </summary>
        /// <remarks>This method is typically called by the framework during the component lifecycle to
        /// apply new parameter values.  Direct use is discouraged; instead, use the framework's standard parameter
        /// binding mechanisms.  The method tracks changes to parameters and determines whether a re-render is necessary
        /// or parameter change notification methods should be invoked.</remarks>
        /// <param name="parameters">The collection of parameters to set. Each parameter is identified by name and value. </param>
        /// <param name="changes">A dictionary that records the changes made to the parameters, keyed by an index. Each entry contains a dictionary
        /// of parameter names and their corresponding values. This is used to determine if notification of a change was
        /// necessary.</param>
        /// <param name="renderRelevantChangeCount">The cumulative count of render relevant parameter changes being tracked.</param>
        /// <param name="previousIndex">The index of a previous change entry in the <paramref name="changes"/> dictionary. The changes
        /// of this type are stored at the following index, or at zero when this is <see langword="null"/>.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void SetParametersAndTrackChanges(ParameterView parameters, 
                                                             ref Dictionary<int, Dictionary<string, object?>>? changes,
                                                             ref int renderRelevantChangeCount,
                                                             int? previousIndex = null)
        {
            // Each level of the hierarchy stores its changes at the index after the previous
            // level, starting at 0.
            var id = previousIndex + 1 ?? 0;
            _trackParameterChanges = false;
            base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, id);
            var dictionaryId = (Dictionary<string, object?>?)null;
            foreach (var parameter in parameters)
            {
                if (parameter.Name == nameof(Data))
                {
                    var parameterValue = (List<HexeChartCategorizedSeries>?)parameter.Value;
                    if (Data == null && (object?)parameter.Value == null)
                    {
                        continue;
                    }

                    // The same list reference with the same count is treated as unchanged.
                    // Checking the count catches items added to or removed from the list in place.
                    if (Data != null && Data.Equals(parameter.Value) && _oldDataCount == parameterValue?.Count)
                    {
                        continue;
                    }

                    var oldData = Data;
                    Data = parameterValue!;
                    _oldDataCount = parameterValue?.Count;
                    dictionaryId ??= [];
                    // The previous list is recorded so the observer receives the old value.
                    dictionaryId[nameof(Data)] = oldData;
                    ++renderRelevantChangeCount;
                }
            }

            if (dictionaryId is not null)
            {
                (changes ??= [])[id] = dictionaryId;
            }
        }

        /// <summary>
        /// Invokes observer methods for parameter changes that were previously tracked.
        /// </summary>
        /// <remarks>This method processes changes to parameters that were recorded earlier and invokes
        /// corresponding observer methods.  The method is marked as not intended for direct use and may change in future
        /// releases.</remarks>
        /// <param name="changes">A dictionary containing recorded parameter changes, keyed by change identifier.  Each entry maps a parameter
        /// name to its changed value.</param>
        /// <param name="invokeMethodTasks">A list of tasks representing the invocation of observer methods.  If null, a new list is created for tracking
        /// these method invocations.</param>
        /// <param name="previousIndex">The index of the previous change entry; the changes of this type are read from the following
        /// index, or from zero when this is null.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes,
                                                                    ref List<Task>? invokeMethodTasks,
                                                                    int? previousIndex = null)
        {
            var id = previousIndex + 1 ?? 0;
            base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, id);
            if (changes?.TryGetValue(id, out var values) == true && values.TryGetValue(nameof(Data), out var value))
            {
                // This runs OnDataChanged, which clears the arc cache and recomputes the total.
                OnDataChanged((List<HexeChartCategorizedSeries>?)value);
            }
        }

        /// <summary>
        /// Renders the component's markup into the provided render tree builder.
        /// </summary>
        /// <remarks>This method is typically called by the rendering infrastructure and should not
        /// be invoked directly by user code. Override this method in a derived class to customize the rendered output of the
        /// component.</remarks>
        /// <param name="__builder">The RenderTreeBuilder instance used to construct the component's rendered output. This parameter cannot be
        /// null.</param>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
#pragma warning disable ASP0006 // Do not use non-literal in sequence number
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "hexe-chart");
            // The chart stays invisible until the viewport sizes are known, so geometry computed
            // from empty sizes is never shown.
            __builder.AddAttribute(2, "style", "opacity: " + (_isSizesInitialized ? 1 : 0));

            __builder.OpenElement(3, "div");
            // Under the 600 px breakpoint, a legend replaces the leader-line labels, which appear
            // only at 600 px and wider.
            if (IsLegendVisible())
            {
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "hexe-chart-legend");
                if (_isLegendOverflowing)
                {
                __builder.OpenComponent<Buttons.HexeIconButton>(6);
                __builder.AddComponentParameter(7, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Icons.HexeIconName>(new Telvevan.Components.Icons.HexeIconName(HexeWellKnownIconType.ChevronLeft)));
                __builder.AddComponentParameter(8, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ScrollLeftLegend)));
                __builder.CloseComponent();
                }
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "id", _legendId);
            __builder.AddAttribute(11, "class", "legend-scrollable-content");
                foreach (var point in Data)
                {
                __builder.OpenElement(12, "div");
                __builder.AddAttribute(13, "class", "legend-item read-only");
                // Keying by Id lets the diff keep legend items matched when the data is reordered.
                __builder.SetKey(point.Id);
                __builder.OpenElement(14, "div");
                __builder.AddAttribute(15, "class", "color-marker");
                __builder.AddAttribute(16, "style", "background-color: " + point.Color);
                __builder.CloseElement();
                __builder.AddMarkupContent(17, "\r\n\r\n                            ");
                __builder.OpenElement(18, "span");
                __builder.AddAttribute(19, "class", "series-name");
                __builder.AddContent(20, point.Name);
                __builder.CloseElement();
                __builder.AddMarkupContent(21, "\r\n\r\n                            ");
                __builder.OpenElement(22, "div");
                __builder.AddAttribute(23, "class", "series-value");
                __builder.AddContent(24, FormatValue?.Invoke(point, point.Value) ?? point.Value.ToString("0.00"));
                __builder.CloseElement();
                __builder.CloseElement();
                }
            __builder.CloseElement();
                if (_isLegendOverflowing)
                {
                __builder.OpenComponent<Buttons.HexeIconButton>(25);
                __builder.AddComponentParameter(26, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Icons.HexeIconName>(new Telvevan.Components.Icons.HexeIconName(HexeWellKnownIconType.ChevronRight)));
                __builder.AddComponentParameter(27, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ScrollRightLegend)));
                __builder.CloseComponent();
                }
            __builder.CloseElement();
            }

            // While loading, skeleton rows take the place of the legend under the same width rule.
            if (Options.ShowLegend && (_viewportSize.InnerWidth < LEGEND_VISIBLE_BREAKPOINT) && IsLoading)
            {
            __builder.OpenElement(28, "div");
            __builder.AddAttribute(29, "class", "hexe-chart-legend");
            __builder.OpenElement(30, "div");
            __builder.AddAttribute(31, "class", "legend-scrollable-content pt-4");
            __builder.OpenComponent<Skeleton.HexeSkeleton>(32);
            __builder.AddComponentParameter(33, "Height", "32px");
            __builder.AddComponentParameter(34, "Width", "200px");
            __builder.CloseComponent();
            __builder.AddMarkupContent(35, "\r\n                    ");
            __builder.OpenComponent<Skeleton.HexeSkeleton>(36);
            __builder.AddComponentParameter(37, "Height", "32px");
            __builder.AddComponentParameter(38, "Width", "200px");
            __builder.CloseComponent();
            __builder.AddMarkupContent(39, "\r\n                    ");
            __builder.OpenComponent<Skeleton.HexeSkeleton>(40);
            __builder.AddComponentParameter(41, "Height", "32px");
            __builder.AddComponentParameter(42, "Width", "200px");
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(43, "\r\n\r\n    ");
            __builder.OpenElement(44, "svg");
            __builder.AddAttribute(45, "id", SvgId);
            __builder.AddAttribute(46, "xmlns", "http://www.w3.org/2000/svg");
            __builder.AddAttribute(47, "viewBox", "0 0 " + FormatNumber(_viewportSize.OuterWidth) + " " + FormatNumber(_viewportSize.OuterHeight));

                var centralPoint = GetPointOnCircle(0, 0);
                foreach (var seriesData in GetCurrentRenderSeries())
                {
            __builder.OpenElement(48, "path");
            __builder.AddAttribute(49, "class", "arc-chart-series");
            __builder.AddAttribute(50, "d", seriesData.Path);
            __builder.AddAttribute(51, "fill", seriesData.Fill);
            __builder.AddAttribute(52, "stroke", RenbetiaTheme.CURRENT.Palette.SectionBackground);
            __builder.AddAttribute(53, "stroke-width", "2");
            __builder.CloseElement();
                    if (!IsLoading)
                    {
                        string style = "";
                        // A white overlay at opacity 0 leaves segments as they are. When another
                        // segment is hovered, 0.7 dims this one.
                        if (_renderSeriesPoint is null || _renderSeriesPoint.Series?.Id == seriesData.Series?.Id)
                        {
                            style = $"opacity: {FormatNumber(0)};";
                        }
                        else
                        {
                            style = $"opacity: {FormatNumber(0.7f)};";
                        }
            __builder.OpenElement(54, "path");
            __builder.AddAttribute(55, "class", "arc-chart-series");
            __builder.AddAttribute(56, "d", seriesData.Path);
            __builder.AddAttribute(57, "fill", RenbetiaTheme.CURRENT.Palette.White);
            __builder.AddAttribute(58, "style", "" + style + "");
            __builder.CloseElement();

                        if (seriesData.Label is not null && _viewportSize.InnerWidth >= LEGEND_VISIBLE_BREAKPOINT && Options.ShowLegend)
                        {
            __builder.OpenElement(59, "g");
            __builder.AddAttribute(60, "class", "arc-chart-series-label");
            // Leader labels fade out while any segment is hovered, because the centre text then
            // shows the hovered value.
            __builder.AddAttribute(61, "style", "opacity: " + (_renderSeriesPoint == null && !seriesData.Label.IsHidden ? 1 : 0) + ";");
            __builder.OpenElement(62, "path");
            __builder.AddAttribute(63, "d", seriesData.Label.Path);
            __builder.AddAttribute(64, "class", "arc-label-line");
            __builder.AddAttribute(65, "fill", "transparent");
            __builder.AddAttribute(66, "stroke-width", "1");
            __builder.CloseElement();
            __builder.AddMarkupContent(67, "\r\n\r\n                        ");
            __builder.OpenElement(68, "text");
            __builder.AddAttribute(69, "x", FormatNumber(seriesData.Label.TextPosition.X));
            __builder.AddAttribute(70, "y", FormatNumber(seriesData.Label.TextPosition.Y - 8));
            __builder.AddAttribute(71, "text-anchor", seriesData.Label.TextAnchor);
            __builder.AddAttribute(72, "class", "series-label-name");
            __builder.AddContent(73, seriesData.Label.BranchLabel);
            __builder.CloseElement();
            __builder.AddMarkupContent(74, "\r\n\r\n                        ");
            __builder.OpenElement(75, "text");
            __builder.AddAttribute(76, "x", FormatNumber(seriesData.Label.TextPosition.X));
            __builder.AddAttribute(77, "y", FormatNumber(seriesData.Label.TextPosition.Y + 18));
            __builder.AddAttribute(78, "text-anchor", seriesData.Label.TextAnchor);
            __builder.AddAttribute(79, "class", "series-label-value arc-chart");
            __builder.AddContent(80, seriesData.Label.LabelValue);
            __builder.CloseElement();
            __builder.CloseElement();
                        }
                    }
                }

                if (!_showTooltip && !IsLoading)
                {
            __builder.OpenElement(81, "text");
            __builder.AddAttribute(82, "x", FormatNumber(centralPoint.X));
            __builder.AddAttribute(83, "y", FormatNumber(centralPoint.Y - 4));
            __builder.AddAttribute(84, "text-anchor", "middle");
            __builder.AddAttribute(85, "class", "series-label-value arc-chart large");
            // The centre shows the hovered value and name, or the total with a localized "Total"
            // caption when nothing is hovered.
            __builder.AddContent(86, (_renderSeriesPoint?.Label?.LabelValue) ?? _total);
            __builder.CloseElement();
            __builder.AddMarkupContent(87, "\r\n\r\n                ");
            __builder.OpenElement(88, "text");
            __builder.AddAttribute(89, "x", FormatNumber(centralPoint.X));
            __builder.AddAttribute(90, "y", FormatNumber(centralPoint.Y + 20));
            __builder.AddAttribute(91, "text-anchor", "middle");
            __builder.AddAttribute(92, "class", "series-label-name arc-chart large");
            __builder.AddContent(93, (_renderSeriesPoint?.Label?.CenterLabel) ?? _stringLocalizer["Total"]);
            __builder.CloseElement();
                }

            __builder.CloseElement();
            if (_showTooltip)
            {
            __builder.AddContent(94, TooltipRenderFragment);
            }
            if (IsLoading)
            {
            __builder.OpenElement(95, "div");
            __builder.AddAttribute(96, "class", "hexe-loading-overlay visible");
            __builder.OpenComponent<Progress.HexeProgressCircular>(97);
            __builder.AddComponentParameter(98, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Progress.ProgressColor>(Progress.ProgressColor.Primary));
            __builder.AddComponentParameter(99, "IsIndeterminate", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
            __builder.AddComponentParameter(100, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(56));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
#pragma warning restore ASP0006 // Do not use non-literal in sequence number
        }
        #endregion
    }
}
