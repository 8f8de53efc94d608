/*
 * Builds the hover tooltip for a highlighted planner header date as a Blazor render fragment, and
 * declares the small nested data types that the planner uses for coordinates, disabled areas,
 * highlights, selection, dragging, split markers and panning. The tooltip takes a HighlightedDate
 * and writes the formatted date, an events section when the date has events, and one weather block
 * per city. Number and time formatting go through the _applicationConfiguration field, and weather
 * icon paths are built from the _environment field. The remaining types only carry data between
 * the component's handlers and hold no logic apart from computed widths.
 */
using FluentValidation.Internal;
using Telvevan.Common.Extensions;
using Telvevan.Common.Models;
using Telvevan.MVVM.Models;
using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using R3;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Telvevan.Components.Filters;
using Telvevan.Components.Icons;
using Telvevan.Components.Shared;
using Telvevan.Components.Tabs;
using Telvevan.Components.Extensions;
using Telvevan.Components.Components.Planner;
using Telvevan.Components.Helpers;
using Telvevan.MVVM.Filters;
using Telvevan.Validation;
using Telvevan.Components.InteractableSvg;
using System.Text.Json;

namespace Telvevan.Components.Planner;

public partial class HexePlannerComponentBase<TItem, TItemIdentifier, TRowIdentifier, TRowFilters, TRowFiltersSidenavContentComponent>
    : HexeInteractableSvgComponentBase, IDisposable
    where TItem : HexePlannerItemBase<TItemIdentifier, TRowIdentifier>
    where TRowIdentifier : struct
    where TRowFilters : class, ICloneableFilters<TRowFilters>, IDisplayableFilters
    where TRowFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TRowFilters>
{
    /// <summary>
    /// Given a HighlightedDate, this returns a fragment that writes the tooltip into the builder.
    /// Sequence numbers are fixed literals tied to source position, so the same numbers repeat on
    /// every loop pass. RenderTreeBuilder expects exactly this, because it diffs loop content by
    /// position, and renumbering per iteration would break diffing.
    /// </summary>
    private RenderFragment<HighlightedDate> HeaderTooltipContent =>
        context => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "header-tooltip-content");

            builder.OpenElement(2, "span");
            builder.AddAttribute(3, "class", "header-tooltip-title");
            // In a .NET custom format the "/" is replaced by the current culture's date separator.
            // Day names come from the current culture, and ToFirstCharUpper capitalises the first
            // letter, since some cultures write day names in lowercase.
            builder.AddContent(4, context.Date.ToString("dddd dd/MM/yyyy").ToFirstCharUpper());
            builder.CloseElement();

            // The events section is rendered only when the date has at least one event, and its
            // title is fixed markup text. Weather blocks below are rendered regardless of this
            // check.
            if (context.Events.Length > 0)
            {
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "tooltip-section events");
                builder.AddMarkupContent(7, "<span class=\"tooltip-section-title\">Eventi</span>");

                foreach (var @event in context.Events)
                {
                    builder.OpenElement(8, "div");
                    builder.AddAttribute(9, "class", "event-item-container");

                    builder.OpenElement(10, "div");
                    builder.AddAttribute(11, "class", "event-color-element");
                    // The event's BackgroundColor string is inserted as is into the inline style,
                    // so it must already be a CSS colour value.
                    builder.AddAttribute(12, "style", "background-color: " + @event.BackgroundColor + ";");
                    builder.CloseElement();

                    builder.OpenElement(13, "div");
                    builder.AddAttribute(14, "class", "d-flex flex-column ml-8");

                    builder.OpenElement(15, "span");
                    builder.AddAttribute(16, "class", "event-name");
                    builder.AddContent(17, @event.EventName);
                    builder.CloseElement();

                    builder.OpenElement(18, "span");
                    builder.AddAttribute(19, "class", "event-period");
                    // Period is cast to RangeBase<DateOnly> to reach Start and End, and both are
                    // read through .Value with no check. "dd MMM" gives a two-digit day and the
                    // abbreviated month name of the current culture.
                    builder.AddContent(20, ((RangeBase<DateOnly>)@event.Period).Start.Value.ToString("dd MMM"));
                    builder.AddContent(21, " - ");
                    builder.AddContent(22, ((RangeBase<DateOnly>)@event.Period).End.Value.ToString("dd MMM"));
                    builder.CloseElement();

                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            // Each city produces its own weather section, and an empty Weather array renders
            // nothing after the events.
            foreach (HexePlannerCityWeather weather in context.Weather)
            {
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", "tooltip-section weather");

                builder.OpenElement(25, "span");
                builder.AddAttribute(26, "class", "tooltip-section-title hexe-typography-ellipsis px-8 pt-8 pb-2");
                builder.AddContent(27, weather.CityName);
                builder.CloseElement();

                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "d-flex flex-row align-center p-8");

                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "weather-condition-type-icon-container");
                builder.OpenElement(32, "img");
                // The icon URL is the images root from ComponentHelper.GetImagesPath, then
                // "/weather/", then the icon file name carried on the weather entry. It is drawn
                // at a fixed 20×20.
                builder.AddAttribute(33, "src", ComponentHelper.GetImagesPath(_environment, true) + "/weather/" + weather.WeatherConditionIcon);
                builder.AddAttribute(34, "width", "20");
                builder.AddAttribute(35, "height", "20");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(36, "span");
                builder.AddAttribute(37, "class", "weather-condition-type-text");
                builder.AddContent(38, weather.WeatherConditionDescription);
                builder.CloseElement();

                builder.CloseElement();

                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "weather-information-row temperature");

                builder.OpenElement(41, "p");
                builder.AddContent(42, "min: ");
                builder.OpenElement(43, "span");
                builder.AddAttribute(44, "class", "data-text large");
                // Minimum and maximum temperatures use one decimal place and are followed by a
                // bare degree sign with no unit letter.
                builder.AddContent(45, _applicationConfiguration.FormatNumber(weather.MinTemperature, decimals: 1));
                builder.AddContent(46, "°");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(47, "p");
                builder.AddContent(48, "max: ");
                builder.OpenElement(49, "span");
                builder.AddAttribute(50, "class", "data-text large");
                builder.AddContent(51, _applicationConfiguration.FormatNumber(weather.MaxTemperature, decimals: 1));
                builder.AddContent(52, "°");
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();

                // This mirrors the two conditions further down: the probability item appears only
                // above HEADER_GROUP_ROW_MARGIN, and the quantity item only when it is above 0.
                // With neither shown, only wind and humidity remain, and they get 56px of padding
                // on each side. For example, a probability at or below the threshold and a
                // quantity of 0 give 56. If either item is shown, the padding is 16.
                int horizontalPadding = (weather.PrecipitationProbabilityPercent <= HEADER_GROUP_ROW_MARGIN && !(weather.PrecipitationQuantity > 0)) ? 56 : 16;

                builder.OpenElement(53, "div");
                builder.AddAttribute(54, "class", "weather-information-row other");
                builder.AddAttribute(55, "style", "padding-left: " + horizontalPadding.ToString() + "px; padding-right: " + horizontalPadding.ToString() + "px;");

                builder.OpenElement(56, "div");
                builder.AddAttribute(57, "class", "d-flex");
                builder.OpenComponent<HexeIcon>(58);
                builder.AddComponentParameter(59, "Icon", new HexeIconName(HexeWellKnownIconType.Straight));
                // The angle is written with the invariant culture so the decimal separator is
                // always ".", as CSS needs. The arrow icon is rotated by the wind direction in
                // degrees.
                builder.AddComponentParameter(60, "Style", "transform: rotate(" + weather.WindDirectionDegrees?.ToString(CultureInfo.InvariantCulture) + "deg);");
                builder.CloseComponent();
                builder.OpenElement(61, "span");
                builder.AddAttribute(62, "class", "data-text");
                builder.AddContent(63, _applicationConfiguration.FormatNumber(weather.WindSpeed, 1));
                builder.AddContent(64, " ");
                builder.AddMarkupContent(65, "<small>km/h</small>");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(66, "div");
                builder.AddAttribute(67, "class", "d-flex pl-8");
                builder.OpenComponent<HexeIcon>(68);
                builder.AddComponentParameter(69, "Icon", new HexeIconName(HexeWellKnownIconType.HumidityPercentage));
                builder.AddComponentParameter(70, "Variant", HexeIconVariantType.Filled);
                builder.CloseComponent();
                builder.OpenElement(71, "span");
                builder.AddAttribute(72, "class", "data-text");
                // Humidity is shown with one decimal and a percent sign, next to a filled humidity
                // icon.
                builder.AddContent(73, _applicationConfiguration.FormatNumber(weather.RelativeHumidity, 1));
                builder.AddMarkupContent(74, " %");
                builder.CloseElement();
                builder.CloseElement();

                // The precipitation probability is shown only when it is strictly above
                // HEADER_GROUP_ROW_MARGIN, and this must stay in step with the padding choice
                // above.
                if (weather.PrecipitationProbabilityPercent > HEADER_GROUP_ROW_MARGIN)
                {
                    builder.OpenElement(75, "div");
                    builder.AddAttribute(76, "class", "d-flex pl-8");
                    builder.OpenComponent<HexeIcon>(77);
                    builder.AddComponentParameter(78, "Icon", new HexeIconName(HexeWellKnownIconType.WaterDrop));
                    builder.CloseComponent();
                    builder.OpenElement(79, "span");
                    builder.AddAttribute(80, "class", "data-text");
                    builder.AddContent(81, _applicationConfiguration.FormatNumber(weather.PrecipitationProbabilityPercent));
                    builder.AddMarkupContent(82, " %");
                    builder.CloseElement();
                    builder.CloseElement();
                }

                // Precipitation in mm is shown only for strictly positive amounts, also matching
                // the padding rule above.
                if (weather.PrecipitationQuantity > 0)
                {
                    builder.OpenElement(83, "div");
                    builder.AddAttribute(84, "class", "d-flex pl-8");
                    builder.OpenComponent<HexeIcon>(85);
                    builder.AddComponentParameter(86, "Icon", new HexeIconName(HexeWellKnownIconType.Rainy));
                    builder.AddComponentParameter(87, "Variant", HexeIconVariantType.Filled);
                    builder.CloseComponent();
                    builder.OpenElement(88, "span");
                    builder.AddAttribute(89, "class", "data-text");
                    builder.AddContent(90, _applicationConfiguration.FormatNumber(weather.PrecipitationQuantity, 1));
                    builder.AddContent(91, " ");
                    builder.AddMarkupContent(92, "<small>mm</small>");
                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.CloseElement();

                // Sunrise and sunset times are formatted by _applicationConfiguration.FormatTime,
                // with an inline SVG icon between them that is nudged down 2px to line up with the
                // text.
                builder.OpenElement(93, "p");
                builder.AddAttribute(94, "class", "weather-sun-events");
                builder.OpenElement(95, "span");
                builder.AddContent(96, _applicationConfiguration.FormatTime(weather.SunriseTime));
                builder.CloseElement();
                builder.AddMarkupContent(97, "<span>-</span>");
                builder.AddMarkupContent(98, "<span><svg width=\"16\" height=\"16\" viewBox=\"0 0 16 16\" fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\" style=\"margin-bottom: -2px\"><path fill=\"#FBBC04\" d=\"M12.2335 6.73335L11.3002 5.76669L12.7335 4.36669L13.6668 5.30002L12.2335 6.73335ZM1.3335 13.3334V12H14.6668V13.3334H1.3335ZM7.3335 4.66669V2.66669H8.66683V4.66669H7.3335ZM3.76683 6.70002L2.36683 5.26669L3.30016 4.33335L4.7335 5.76669L3.76683 6.70002ZM3.3335 10.6667C3.3335 9.36669 3.78627 8.26391 4.69183 7.35835C5.59738 6.4528 6.70016 6.00002 8.00016 6.00002C9.30016 6.00002 10.4029 6.4528 11.3085 7.35835C12.2141 8.26391 12.6668 9.36669 12.6668 10.6667H3.3335Z\"></path></svg></span>");
                builder.AddMarkupContent(99, "<span>-</span>");
                builder.OpenElement(100, "span");
                builder.AddContent(101, _applicationConfiguration.FormatTime(weather.SunsetTime));
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement();
        };

    /// <summary>
    /// This estimates a header row's text length in characters: two per nesting level plus the
    /// group description's length. For example, Level 2 with a four-character description gives
    /// 2*2+4 = 8.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static int GroupDefinitionTextLengthSelector(HexePlannerHeaderRow<TRowIdentifier> plannerRow) =>
        plannerRow.Level * 2 + plannerRow.GroupDefinition.Description.Length;

    /// <summary>
    /// This holds a span's start and end positions together with two pairs of pixel x bounds and
    /// flags for overflow at either end. Width and LimitedWidth are computed from their bounds
    /// rather than stored, so they cannot drift. For example, XStart 40 and XEnd 100 give Width 60.
    /// </summary>
    protected readonly struct HorizontalCoordinates
    {
        public int StartPosition { get; init; }
        public int EndPosition { get; init; }
        public int XStart { get; init; }
        public int XEnd { get; init; }
        public int Width => XEnd - XStart;
        public int LimitedXStart { get; init; }
        public int LimitedXEnd { get; init; }
        public int LimitedWidth => LimitedXEnd - LimitedXStart;
        public bool OverflowStart { get; init; }
        public bool OverflowEnd { get; init; }
    }

    /// <summary>
    /// This marks a vertical band starting at a given row, with its Y and Height in pixels. Every
    /// member is required, so the object initializer must set all three.
    /// </summary>
    private readonly struct DisabledArea
    {
        public required TRowIdentifier StartRowId { get; init; }
        public required int Y { get; init; }
        public required int Height { get; init; }
    }

    /// <summary>
    /// This is the context passed to HeaderTooltipContent. Events and Weather must be non-null
    /// arrays, because the renderer reads Events.Length and iterates both.
    /// </summary>
    private class HighlightedDate
    {
        public required DateOnly Date { get; init; }
        public required HexePlannerEvent[] Events { get; init; }
        public required HexePlannerCityWeather[] Weather { get; init; }
    }

    /// <summary>
    /// This pairs a date with the render item it belongs to. Only Date is required, so RenderItem
    /// may be left unset.
    /// </summary>
    private class HexePlannerHighlightedItem
    {
        public required DateOnly Date { get; init; }
        internal RenderItemBase RenderItem { get; init; }
    }

    /// <summary>
    /// This pairs a text label with a System.Drawing rectangle. Both are mutable, so one instance
    /// can be updated in place.
    /// </summary>
    private class SelectionArea
    {
        public string Text { get; set; }
        public Rectangle Area { get; set; }
    }

    /// <summary>
    /// This holds drag state. ClickOffset and RenderItem must be set when it is created, while
    /// Position and the optional split period can be filled in later and changed as the drag moves.
    /// </summary>
    private protected class DragItemData
    {
        public required Point ClickOffset { get; set; }
        public required RenderItemElementBase<TItem> RenderItem { get; set; }
        public Point Position { get; set; }
        public DateRange? SplitPartPeriod { get; set; }
    }

    /// <summary>
    /// A marker for a split point. Date and RenderItem are nullable, and IsPlaced is a separate
    /// flag that callers set alongside them.
    /// </summary>
    private protected class SplitMarker
    {
        [MemberNotNullWhen(true, nameof(IsPlaced))]
        public DateOnly? Date { get; set; }

        [MemberNotNullWhen(true, nameof(IsPlaced))]
        public RenderItemElementBase<TItem>? RenderItem { get; set; }

        public bool IsPlaced { get; set; }
    }
    
    /// <summary>
    /// This holds pan state: the last mouse point, and a pending horizontal delta kept as a double
    /// so fractional amounts are not rounded away.
    /// </summary>
    private class PanData
    {
        public Point LastMouse { get; set; }

        public double PendingHorizontalDelta { get; set; }
    }
}
