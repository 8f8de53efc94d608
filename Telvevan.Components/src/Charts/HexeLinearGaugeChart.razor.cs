/*
 * Draws a horizontal SVG gauge with, from bottom to top, a band of coloured segments, a grey
 * track, a bar filled up to the current value, a needle, and two labels for the value and the
 * current segment's name, then adds an optional legend and a loading overlay. Segment boundaries
 * come from each segment's StartingValue on a 0–100 scale, while the needle position comes from
 * the base class's CurrentPercentage as a 0–1 fraction. OnCurrentPercentageChanged turns that
 * fraction into the needle x, label x and text anchor held in fields, and BuildRenderTree reads
 * those fields on the next render.
 */
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Charts;

public class HexeLinearGaugeChart:HexeGaugeChartComponentBase
{
    /// <summary>
    /// Width of the track in viewBox units; every horizontal position (segments, bar, needle,
    /// labels) is scaled to this span.
    /// </summary>
    private const int INDICATOR_WIDTH = 350;
    /// <summary>
    /// Added to the viewBox width (350 + 32 = 382) and half of it (16) is used as the group's x
    /// shift, so the track sits centred with 16 units free on each side.
    /// </summary>
    private const double INNER_HORIZONATAL_PADDING = 32;
    /// <summary>
    /// Shifts the drawing down so the labels at y -8 and -32 stay inside the viewBox above the
    /// track.
    /// </summary>
    private const double INNER_VERTICAL_PADDING = 48;
    
    /// <summary>
    /// Needle and bar x position in viewBox units; stays 0 until the percentage handler runs.
    /// </summary>
    private float _valueUnit = 0f;
    private float _textPosition = 0;
    /// <summary>
    /// Starts at "start" to match the initial label x of 0.
    /// </summary>
    private string _textAnchor = "start";
    
    public HexeLinearGaugeChart(IClientApplicationConfiguration applicationConfiguration):base(applicationConfiguration)
    { }
    
    /// <summary>
    /// Sequence numbers are fixed per source position, so every segment iteration reuses 6–13,
    /// which is how Blazor's diff expects loop output to be numbered.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "hexe-chart");
        __builder.OpenElement(2, "svg");
        __builder.AddAttribute(3, "viewBox", $"0 0 {INDICATOR_WIDTH + INNER_HORIZONATAL_PADDING} 100");
        __builder.OpenElement(4, "g");
        __builder.AddAttribute(5, "transform", $"translate({INNER_HORIZONATAL_PADDING / 2}, {INNER_VERTICAL_PADDING})");

        // Each segment spans from its own StartingValue to the next segment's, and the last one
        // runs to 100; starts of 0, 40 and 80 give spans 0–40, 40–80 and 80–100.
        for (int i = 0; i < _renderSegments.Length; i++)
        {
            float ending = 100;
            float starting = _renderSegments[i].StartingValue;

            if (i < _renderSegments.Length - 1)
            {
                ending = _renderSegments[i + 1].StartingValue;
            }
            
            // Converts the 0–100 value to units: 40 / 100 * 350 = 140, so the middle segment above
            // becomes x 140, width 140.
            ending = ending / 100 * INDICATOR_WIDTH;
            starting = starting / 100 * INDICATOR_WIDTH;
            
            __builder.OpenElement(6, "rect");
            __builder.AddAttribute(7, "x", ChartHelper.FormatNumber(starting));
            // The segment band sits directly under the 30-unit-high track, 8 units tall.
            __builder.AddAttribute(8, "y", "30");
            __builder.AddAttribute(9, "width", ChartHelper.FormatNumber(ending-starting));
            __builder.AddAttribute(10, "height", "8");
            __builder.AddAttribute(11, "fill", _renderSegments[i].HexColor);
            __builder.AddAttribute(12, "stroke", RenbetiaTheme.CURRENT.Palette.SectionBackground);
            __builder.AddAttribute(13, "stroke-width", "1");
            __builder.CloseElement(); 
        }
        
        //background rect
        __builder.OpenElement(14, "rect");
        __builder.AddAttribute(15, "x", "0");
        __builder.AddAttribute(16, "y", "0");
        __builder.AddAttribute(17, "width", INDICATOR_WIDTH);
        __builder.AddAttribute(18, "height", "30");
        // A different grey is used while loading so the empty track reads as inactive.
        __builder.AddAttribute(19,"fill", IsLoading ? RenbetiaTheme.CURRENT.Palette.GrayLight7 : RenbetiaTheme.CURRENT.Palette.GrayLight4);
        __builder.AddAttribute(20, "stroke-width", "1");
        __builder.AddAttribute(21, "stroke", RenbetiaTheme.CURRENT.Palette.SectionBackground);
        __builder.CloseElement();          

        __builder.AddMarkupContent(22, "\n\n            ");
        __builder.OpenElement(23, "rect");
        __builder.AddAttribute(24, "x", "0");
        __builder.AddAttribute(25, "y", "0");
        // The fill bar grows from 0 to the needle position computed in the percentage handler.
        __builder.AddAttribute(26, "width", ChartHelper.FormatNumber(_valueUnit));
        __builder.AddAttribute(27, "height", "30");
        // Coloured by the segment the value falls in; when there is no current segment a grey
        // fallback is used, chosen by loading state.
        __builder.AddAttribute(28,"fill", _currentSegment?.HexColor ?? (IsLoading ? RenbetiaTheme.CURRENT.Palette.GrayLight5 : RenbetiaTheme.CURRENT.Palette.GrayLight3));
        __builder.AddAttribute(29, "stroke-width", "1");
        __builder.AddAttribute(30, "stroke", RenbetiaTheme.CURRENT.Palette.SectionBackground);
        __builder.CloseElement();

        __builder.AddMarkupContent(31, "\n\n            ");
        __builder.OpenElement(32, "polygon");
        // A trapezoid 5 units wide at the top (y 0) narrowing to 1.4 units at y 38, centred on
        // _valueUnit so it crosses both the track and the segment band.
        __builder.AddAttribute(33, "points", $"{ChartHelper.FormatNumber(_valueUnit-2.5f)}, 0 {ChartHelper.FormatNumber(_valueUnit-0.7f)}, 38 {ChartHelper.FormatNumber(_valueUnit+0.7f)}, 38 {ChartHelper.FormatNumber(_valueUnit+2.5f)}, 0");
        __builder.AddAttribute(34, "fill", IsLoading ? RenbetiaTheme.CURRENT.Palette.GrayLight4 : RenbetiaTheme.CURRENT.Palette.GrayDark7);
        __builder.AddAttribute(35, "style", "filter: drop-shadow(0px 1px 1px #222222);");
        __builder.CloseElement();

        __builder.AddMarkupContent(36, "\n\n            ");
        __builder.OpenElement(37, "text");
        __builder.AddAttribute(38, "x", ChartHelper.FormatNumber(_textPosition));
        __builder.AddAttribute(39, "y", "-8");
        __builder.AddAttribute(40, "style",
            $@"font-family: {RenbetiaTheme.CURRENT.Font.FontFamily};
                         text-anchor: {_textAnchor};
                         font-feature-settings: normal;
                         color: {RenbetiaTheme.CURRENT.Palette.SectionText};
                         font-size: 1.5em;
                         font-weight: 500;");
        __builder.AddAttribute(41, "fill", $"rgb({RenbetiaTheme.CURRENT.Palette.BodyTextRgb})");
        // The text element is still emitted while loading, only its content is left out, so the
        // render tree keeps the same shape.
        if (!IsLoading)
        {
            // A FormatValue callback that returns text takes priority; when it is absent or
            // returns null, the application's number formatting is used.
            __builder.AddContent(42,FormatValue?.Invoke(Value, _currentSegment) 
                                    ?? _applicationConfiguration.FormatNumber(Value));
        }
        __builder.CloseElement();

        __builder.AddMarkupContent(43, "\n\n            ");
        __builder.OpenElement(44, "text");
        __builder.AddAttribute(45, "x", ChartHelper.FormatNumber(_textPosition));
        // The segment name sits 24 units above the value label, sharing its x and anchor.
        __builder.AddAttribute(46, "y", "-32");
        __builder.AddAttribute(47, "style",
            $@"font-family: {RenbetiaTheme.CURRENT.Font.FontFamily};
                         text-anchor: {_textAnchor};
                         font-feature-settings: normal;
                         font-size: 0.95em;");
        
        __builder.AddAttribute(48, "fill", $"rgb({RenbetiaTheme.CURRENT.Palette.BodyTextRgb})");
        if (!IsLoading)
        {
            __builder.AddContent(49,_currentSegment?.Name);
        }
        __builder.CloseElement();
        
        // Closes the group and the svg; the outer div stays open for the legend and the overlay.
        __builder.CloseElement();
        __builder.CloseElement();
        
        // The legend is built from _legendItems and hidden during loading.
        if (ShowLegend && !IsLoading)
        {
            __builder.OpenElement(50, "div");
            __builder.AddAttribute(51, "class", "d-flex flex-row flex-wrap justify-start align-center ml-12");
            
            foreach (LegendItem segment in _legendItems)
            {
                __builder.OpenElement(52, "div");
                __builder.AddAttribute(53, "class", "d-flex flex-row mr-8");

                __builder.OpenElement(54, "div");
                __builder.AddAttribute(55, "class", "legend-dot");
                __builder.AddAttribute(56, "style", $"background-color: {segment.HexColor}");
                __builder.CloseElement();

                __builder.AddMarkupContent(57, "\n                    ");
                __builder.OpenComponent<Typography.HexeText>(58);
                __builder.AddComponentParameter(59, "Type", Typography.HexeTextType.Body2);
                __builder.AddComponentParameter(60, "Class", "ml-4");
                // The fragment captures the foreach variable, which C# scopes per iteration, so
                // each legend entry shows its own name.
                __builder.AddAttribute(61, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddContent(62, segment.Name);
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            
            __builder.CloseElement();
        }
        
        // The spinner overlay is placed inside the chart's outer div after the svg.
        if (IsLoading)
        {
            __builder.OpenElement(63, "div");
            __builder.AddAttribute(64, "class", "hexe-loading-overlay visible");
            __builder.OpenComponent<Progress.HexeProgressCircular>(65);
            __builder.AddComponentParameter(66, "Color", Progress.ProgressColor.Primary);
            __builder.AddComponentParameter(67, "IsIndeterminate", true);
            __builder.AddComponentParameter(68, "Size", 56);
            __builder.CloseComponent();
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }

    #region Event handlers

    protected override void OnCurrentPercentageChanged()
    {
        base.OnCurrentPercentageChanged();
        // The fraction maps straight to units, so 0.5 gives 175.
        _valueUnit = CurrentPercentage * INDICATOR_WIDTH;
        // Near the ends the label is pinned to an edge so it stays over the track: 0.05 gives x 0,
        // 0.95 gives x 350, and 0.5 gives 175.
        _textPosition = CurrentPercentage <= 0.1f ? 0 : CurrentPercentage >= 0.9f ? INDICATOR_WIDTH : CurrentPercentage * INDICATOR_WIDTH;
        // The anchor matches the pinned position, so text grows inward from the left edge, ends at
        // the right edge, or centres on the needle in between.
        _textAnchor = CurrentPercentage <= 0.1f ? "start" : CurrentPercentage >= 0.9f ? "end" : "middle";
    }

    #endregion
} 
