/*
 * Builds the whole planner UI on a RenderTreeBuilder: an outer div capped by the available height,
 * a month tab bar, and a scroller that holds one SVG plus a spacer div, followed by a tooltip
 * container. The SVG is painted in document order, so later layers sit on top: the header (search
 * box, navigation, month bands, day columns with events, weather and group totals), the visible
 * rows with their left-column cells, the sticky footer rows, disabled periods, the item layer, the
 * drag selection, and then either the error or the loading overlay. Layout fields such as
 * _totalWidth, _totalHeight, _leftColumnWidth, _headerRowsHeight and _halfCellHeight, and the
 * lookups _renderEvents, _renderWeathers, _renderGroupsData and _renderDisabledPeriod, are only
 * read here. They must already be computed for the current dates and rows before a render. The
 * tooltip container shows, in order of priority, the context menu, the highlighted item's tooltip
 * or the highlighted date's tooltip.
 */
using CommunityToolkit.HighPerformance;

using Telvevan.Common.Extensions;
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Components.Planner;
using Telvevan.Components.Dividers;
using Telvevan.Components.Filters;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.InteractableSvg;
using Telvevan.Components.Inputs;
using Telvevan.Components.Popovers;
using Telvevan.Components.Shared;
using Telvevan.Components.Tooltips;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.Formatters;
using Telvevan.MVVM.Models;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using R3;

using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

using static Telvevan.Components.Charts.ChartHelper;
using static Telvevan.Components.Helpers.ComponentHelper;
using static Telvevan.Components.Helpers.EventHelper;

namespace Telvevan.Components.Planner
{
   /// <summary>
   /// Componente per la visualizzazione di una tabella planner
   /// </summary>
   /// <typeparam name="TItem">Tipo di elemento da visualizzare nel planner</typeparam>
   /// <typeparam name="TItemIdentifier">Tipo identificativo di un elemento visualizzato nel planner</typeparam>
   /// <typeparam name="TRowIdentifier">Tipo identificativo di una riga di un planner</typeparam>
   /// <typeparam name="TRowFilters">Tipo che rappresenta i filtri di una riga</typeparam>
   /// <typeparam name="TRowFiltersSidenavContentComponent">Tipo del contenuto da visualizzare all'interno di un sidenav per filtrare le righe del planner</typeparam>
   public partial class HexePlannerComponentBase<
       TItem,
       TItemIdentifier,
       TRowIdentifier,
       TRowFilters,
       TRowFiltersSidenavContentComponent> : HexeInteractableSvgComponentBase, IDisposable
       where TItem : HexePlannerItemBase<TItemIdentifier, TRowIdentifier>
       where TRowIdentifier : struct
       where TRowFilters : class, ICloneableFilters<TRowFilters>, IDisplayableFilters
       where TRowFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TRowFilters>
   {
      /// <summary>
      /// Renderizza la UI del componente
      /// </summary>
      protected override void BuildRenderTree(RenderTreeBuilder __builder)
      {
         // The active configuration is read once per render and reused for cell sizes, group flags
         // and the navigation fragment. The visible-column filter further down calls
         // _plannerActiveConfiguration.Get() again for each column of each row.
         var plannerConfiguration = _plannerActiveConfiguration.Get();
         // Single-line mode changes two things below: group header rows lay out description, icon
         // and secondary text on one line that may run across the day columns, and both row
         // containers get an extra "single-line" class.
         var isSingleLineMode = _isSingleLineMode.Get();

         // The outer wrapper gets its own id, like the scroller, the SVG and the tooltip container
         // further down. Each of these ids is held in a field, so it stays stable across renders.
         __builder.OpenElement(0, "div");

         __builder.AddAttribute(1, "id", _plannerId);

         __builder.AddAttribute(2, "class", "hexe-planner");
         // The outer height cap is one pixel more than _availableHeight. For example, 600 becomes
         // "max-height: 601px;".
         __builder.AddAttribute(3, "style", "max-height: " + (_availableHeight + 1).ToString() + "px;");


         // The tab bar is given the same width as the SVG (_totalWidth), so the month tabs span
         // the same horizontal extent as the day columns below them.
         __builder.OpenElement(4, "div");

         __builder.AddAttribute(5, "class", "header-bar-container");
         __builder.AddAttribute(6, "style", "width: " + _totalWidth.ToString() + "px");

         // The tabs are wrapped in a cascading value named IsLoading. It is true until
         // _isPlannerInitialized is set, so any descendant that declares a cascading parameter
         // with that name sees the loading state without an explicit parameter.
         __builder.OpenComponent<CascadingValue<bool>>(7);
         __builder.AddComponentParameter(8, "Name", "IsLoading");
         __builder.AddComponentParameter(9, "Value", !_isPlannerInitialized);
         __builder.AddComponentParameter(10, "ChildContent", (RenderFragment)((__builder8) =>
         {
            // The month bar: one tab per month between the previous and the next year. Choosing a
            // tab moves the planner there; NavigateToDateAsync moves the selection back through _tabsRef.
            __builder8.OpenComponent<HexeTabs>(11);
            __builder8.AddComponentParameter(12, "CurrentTabIdChanged", EventCallback.Factory.Create<int>(this, OnTabIdChangedAsync));
            __builder8.AddComponentParameter(13, "ChildContent", BuildMonthTabRenderFragment(_startDate.Get().Year));
            // The reference is assigned each time the tabs component renders, so _tabsRef stays
            // null until the first render has completed and must not be used before then.
            __builder8.AddComponentReferenceCapture(14, (__value) => _tabsRef = (HexeTabs)__value);
            __builder8.CloseComponent();
         }));
         __builder.CloseComponent();
         __builder.CloseElement();

         __builder.AddMarkupContent(74, "\r\n\r\n    ");
         // The scroller holds two children: the container with the SVG and a spacer div whose
         // height comes from CalculateVirtualScrollElementTotalHeight, so the scroll range comes
         // from that spacer.
         __builder.OpenElement(75, "div");

         __builder.AddAttribute(76, "id", _plannerScrollableElementId);
         __builder.AddAttribute(77, "class", "hexe-planner-scroller");
         // The scroller's height is the available height minus MONTH_NAVBAR_HEIGHT, so it fits
         // under the tab bar inside the outer cap. Vertical scrolling is switched on only when
         // more rows pass the filter than fit on screen. For example, 12 filtered rows with
         // _numberOfRows 15 gives "unset", while 20 filtered rows gives "auto".
         __builder.AddAttribute(78, "style", "max-height: " + (_availableHeight - MONTH_NAVBAR_HEIGHT).ToString() + "px;\r\n                overflow-y: " + (_filteredRowsCount <= _numberOfRows ? "unset" : "auto"));
         // Every scroll event of the scroller is routed to OnScrollPositionChange.
         __builder.AddAttribute(79, "onscroll", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<EventArgs>(this, OnScrollPositionChange));

         __builder.OpenElement(80, "div");

         __builder.AddAttribute(81, "class", "floating-render-container");
         __builder.AddAttribute(82, "style", "max-height: " + (_availableHeight - MONTH_NAVBAR_HEIGHT).ToString() + "px;");


         __builder.OpenElement(83, "svg");

         __builder.AddAttribute(84, "xmlns", "http://www.w3.org/2000/svg");
         // Width, height and viewBox all use the same numbers, so one SVG user unit maps to one
         // CSS pixel. Every coordinate computed below can therefore be read as pixels.
         __builder.AddAttribute(85, "width", _totalWidth);
         __builder.AddAttribute(86, "height", _totalHeight);
         __builder.AddAttribute(87, "viewBox", "0 0 " + _totalWidth.ToString() + " " + _totalHeight.ToString());
         __builder.AddAttribute(88, "id", SvgId);
         // The pan-move-area class is applied only while IsPanModeEnabled() returns true.
         // Otherwise an empty class string is written.
         __builder.AddAttribute(89, "class", IsPanModeEnabled() ? "pan-move-area" : "");
         __builder.AddAttribute(90, "fill", "transparent");

         // Nothing is drawn inside the SVG until the planner is initialized and both sizes are
         // positive; until then the SVG stays empty and transparent. This guard also encloses the
         // error and loading overlays further down.
         if (_isPlannerInitialized && _totalWidth > 0 && _totalHeight > 0)
         {
            __builder.OpenElement(91, "defs");

            // This clip region covers the header band to the right of the left column. It starts
            // at x = _leftColumnWidth, is _headerRowsHeight tall, and is one pixel narrower than
            // the remaining width.
            __builder.OpenElement(92, "clipPath");

            __builder.AddAttribute(93, "id", "inner-header");

            __builder.OpenElement(94, "rect");

            __builder.AddAttribute(95, "x", _leftColumnWidth);
            __builder.AddAttribute(96, "y", "0");
            __builder.AddAttribute(97, "width", _totalWidth - _leftColumnWidth - 1);
            __builder.AddAttribute(98, "height", _headerRowsHeight);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();

            // The month labels are placed at headerTextY + 5, which puts them at y 25 inside the
            // month band that spans y 0 to 40.
            var headerTextY = 20;

            // The outer rounded border is inset one unit on each side (x = 1, width = _totalWidth
            // - 2) and runs the full SVG height.
            __builder.OpenElement(99, "rect");

            __builder.AddAttribute(100, "x", 1);
            __builder.AddAttribute(101, "y", "0");
            __builder.AddAttribute(102, "rx", "6");
            __builder.AddAttribute(103, "width", _totalWidth - 2);
            __builder.AddAttribute(104, "height", _totalHeight);
            __builder.AddAttribute(105, "class", "outer-border");
            __builder.CloseElement();

            // This line at y 40 separates the month band (y 0–40) from the band below it, which
            // holds the day names and numbers (y 40–80). The navigation row of the left column
            // sits in that same lower band.
            __builder.OpenElement(106, "line");

            __builder.AddAttribute(107, "x1", "0");
            __builder.AddAttribute(108, "y1", 40);
            __builder.AddAttribute(109, "x2", _totalWidth);
            __builder.AddAttribute(110, "y2", 40);
            __builder.AddAttribute(111, "class", "inner-cell-border");
            __builder.CloseElement();

            // A foreignObject is needed because the search box is an HTML component; SVG cannot
            // host it directly. It occupies the top-left cell, 40 high and _leftColumnWidth wide.
            __builder.OpenElement(112, "foreignObject");

            __builder.AddAttribute(113, "x", "0");
            __builder.AddAttribute(114, "y", "0");
            __builder.AddAttribute(115, "height", 40);
            __builder.AddAttribute(116, "width", _leftColumnWidth);

            __builder.OpenElement(117, "div");

            __builder.AddAttribute(118, "class", "d-flex flex-row px-4 align-center");
            __builder.AddAttribute(119, "style", "height: " + 40.ToString() + "px");


            __builder.OpenComponent<HexeInputText>(120);

            __builder.AddComponentParameter(121, "Style", $"max-width: {_leftColumnWidth}px");
            __builder.AddComponentParameter(122, "Class", "hide-helper-text");
            __builder.AddComponentParameter(123, "Placeholder", $"{_stringLocalizer["Search"]}...");
            // TabIndex -1 leaves the search box out of keyboard tab order while keeping it
            // clickable.
            __builder.AddComponentParameter(124, "TabIndex", -1);
            // The search box is disabled while the items provider is loading rows or while the
            // whole component is Disabled.
            __builder.AddComponentParameter(125, "Disabled", ItemsProvider.AreRowsLoading || Disabled);
            // With OnInput binding, OnSearchInputTextChange receives the text on every keystroke
            // rather than on blur. The displayed value is read back from _currentSearchText on
            // each render.
            __builder.AddComponentParameter(126, "BindEvent", HexeInputBindEventType.OnInput);
            __builder.AddComponentParameter(127, "RightIcon", new HexeIconName(HexeWellKnownIconType.Search));
            __builder.AddComponentParameter(128, "Value", _currentSearchText.Get());
            __builder.AddComponentParameter(129, "ValueChanged", EventCallback.Factory.Create<string>(this, OnSearchInputTextChange));
            __builder.AddComponentParameter(130, "ValueExpression", (Expression<Func<string>>)(() => _currentSearchText.Get()));
            // The search box reference is refreshed on every render that re-creates the component,
            // so it is available after the first render only.
            __builder.AddComponentReferenceCapture(131, (__value) =>
            {
               _searchInputRef = (HexeInputText)__value;
            }
            );
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();

            __builder.OpenElement(132, "foreignObject");

            __builder.AddAttribute(133, "x", "0");
            __builder.AddAttribute(134, "y", 40);
            __builder.AddAttribute(135, "height", 40);
            __builder.AddAttribute(136, "width", _leftColumnWidth);

            __builder.OpenElement(137, "div");

            __builder.AddAttribute(138, "class", "d-flex flex-row justify-space-between align-center");
            __builder.AddAttribute(139, "style", "height: " + 40.ToString() + "px");


            // The navigation row of the left column: filters, previous/next period, today and the
            // date picker (BuildNavigationFragment).
            __builder.AddContent(140, BuildNavigationFragment(plannerConfiguration));
            __builder.CloseElement();
            __builder.CloseElement();

            // A "Totale" row is drawn at y 80, one cell high, when the configuration asks for
            // group data or group indicators. The per-day totals for this row are filled in by the
            // column loop below.
            if (plannerConfiguration.ShowGroupsData || plannerConfiguration.ShowGroupsIndicators)
            {
               __builder.OpenElement(190, "rect");

               __builder.AddAttribute(191, "x", 1);
               __builder.AddAttribute(192, "y", 80);
               __builder.AddAttribute(193, "width", _totalWidth - 2);
               __builder.AddAttribute(194, "height", plannerConfiguration.CellHeight);
               __builder.AddAttribute(195, "class", "planner-row-group-header");
               __builder.CloseElement();

               __builder.OpenElement(196, "text");

               __builder.AddAttribute(197, "x", "10");
               // The label's baseline is the cell's vertical middle plus 5. With _halfCellHeight
               // 20 it sits at y 105.
               __builder.AddAttribute(198, "y", 80 + _halfCellHeight + 5);
               __builder.AddAttribute(199, "class", "planner-row-group-header-text");
               __builder.AddContent(200, (string)_stringLocalizer["Totale"]);
               __builder.CloseElement();
            }

            // Month numbers run from 1 to 12, so starting from -1 makes the first column always
            // open a month band, even when _startDate falls mid-month.
            int lastMonth = -1;
            for (int index = 0; index < _numberOfDayColumns; index++)
            {
               var xPosition = GetColumnXPosition(index);
               var yPosition = 40;
               // Each column stands for one day: column index 0 is _startDate, and index n is
               // _startDate plus n days. GetColumnXPosition gives its left edge.
               var day1 = _startDate.Get().AddDays(index);
               // Only the first column of each month enters this branch, which draws that month's
               // band. For that column yPosition drops to 0, so its separator line also cuts
               // through the month band. Other columns' lines start at y 40, below the band.
               if (lastMonth != day1.Month)
               {
                  yPosition = 0;
                  lastMonth = day1.Month;

                  // GetMonthHeaderWidth gets both the date and the column index, so the band can
                  // span from this column to the end of the month or of the visible range.
                  var width = GetMonthHeaderWidth(day1, index);

                  __builder.OpenElement(201, "g");

                  // The month group is keyed by its month number, so the diff matches each month
                  // band to the same element across renders instead of matching by position.
                  __builder.SetKey(lastMonth);
                  __builder.OpenElement(202, "defs");

                  __builder.OpenElement(203, "clipPath");

                  // Each month has its own clip region, for example "clip-month-3". It is inset 2
                  // units on each side so a long month label is cut off before it reaches the
                  // band's edges; the label itself starts at x + 10.
                  __builder.AddAttribute(204, "id", "clip-month-" + lastMonth.ToString());

                  __builder.OpenElement(205, "rect");

                  __builder.AddAttribute(206, "x", xPosition + 2);
                  __builder.AddAttribute(207, "y", "0");
                  __builder.AddAttribute(208, "width", width - 4);
                  __builder.AddAttribute(209, "height", 40);
                  __builder.CloseElement();
                  __builder.CloseElement();
                  __builder.CloseElement();
                  __builder.AddMarkupContent(210, "\r\n\r\n                                ");
                  __builder.OpenElement(211, "rect");

                  __builder.AddAttribute(212, "x", xPosition);
                  __builder.AddAttribute(213, "y", "0");
                  __builder.AddAttribute(214, "width", width);
                  __builder.AddAttribute(215, "height", 40);
                  __builder.AddAttribute(216, "class", "month-header");
                  __builder.CloseElement();
                  __builder.AddMarkupContent(217, "\r\n\r\n                                ");
                  __builder.OpenElement(218, "text");

                  __builder.AddAttribute(219, "x", xPosition + 10);
                  __builder.AddAttribute(220, "y", headerTextY + 5);
                  __builder.AddAttribute(221, "class", "month-header-text");
                  __builder.AddAttribute(222, "clip-path", "url(#clip-month-" + lastMonth.ToString() + ")");
                  // The label is the month name followed by the four-digit year, formatted with
                  // the current culture, with its first character forced to upper case.
                  __builder.AddContent(223, day1.ToString("MMMM yyyy").ToFirstCharUpper());
                  __builder.CloseElement();
                  __builder.CloseElement();
               }

               __builder.OpenElement(224, "line");

               __builder.AddAttribute(225, "x1", xPosition);
               __builder.AddAttribute(226, "y1", yPosition);
               __builder.AddAttribute(227, "x2", xPosition);
               // The vertical separator runs down to _totalHeight, so it divides the day columns
               // across every row and the footer.
               __builder.AddAttribute(228, "y2", _totalHeight);
               __builder.AddAttribute(229, "class", "inner-cell-border");
               __builder.CloseElement();
               // GetDayColor decides the tint for the whole column. When it returns a non-empty
               // color, a rectangle in that color is drawn from y 40 to the bottom at 10% opacity.
               var backgroundColor = GetDayColor(day1);
               if (!string.IsNullOrEmpty(backgroundColor))
               {
                  __builder.OpenElement(230, "rect");

                  __builder.AddAttribute(231, "x", xPosition);
                  __builder.AddAttribute(232, "y", 40);
                  __builder.AddAttribute(233, "width", plannerConfiguration.CellWidth);
                  __builder.AddAttribute(234, "height", _totalHeight - 40);
                  __builder.AddAttribute(235, "fill", backgroundColor);
                  __builder.AddAttribute(236, "opacity", "0.1");
                  __builder.CloseElement();
               }

               var dayForeColor = backgroundColor;
               // The day text reuses the column's tint color. It falls back to the theme's
               // GrayDark6 with an "eb" alpha suffix only when GetDayColor returned null; an empty
               // string is passed through to the fill unchanged.
               if (dayForeColor == null)
               {
                  dayForeColor = $"{RenbetiaTheme.CURRENT.Palette.GrayDark6}eb";
               }

               __builder.OpenElement(237, "text");

               // The day name and number are placed at the column's horizontal middle using
               // integer division. For example, x 300 with CellWidth 45 gives 322.
               __builder.AddAttribute(238, "x", xPosition + plannerConfiguration.CellWidth / 2);
               __builder.AddAttribute(239, "y", 55);
               __builder.AddAttribute(240, "class", "day-name");
               __builder.AddAttribute(241, "fill", dayForeColor);
               __builder.AddContent(242, day1.ToString("ddd").ToFirstCharUpper());
               __builder.CloseElement();
               __builder.AddMarkupContent(243, "\r\n\r\n                            ");
               __builder.OpenElement(244, "text");

               __builder.AddAttribute(245, "x", xPosition + plannerConfiguration.CellWidth / 2);
               __builder.AddAttribute(246, "y", 75);
               __builder.AddAttribute(247, "class", "day-number");
               __builder.AddAttribute(248, "fill", dayForeColor);
               __builder.AddContent(249, day1.Day);
               __builder.CloseElement();

               // At most three event dots are drawn per day, stacked down the column's left edge.
               // ey starts at 40, so the centers fall at y 47, 55 and 63. With more than three
               // events, a "+" follows at ey + 17 = 81. Each dot is keyed by EventId so it is
               // matched across renders.
               if (_renderEvents.TryGetValue(day1, out var events))
               {
                  int ey = 40;
                  __builder.OpenElement(250, "g");

                  foreach (HexePlannerEvent plannerEvent in events.Values.Take(3))
                  {
                     __builder.OpenElement(251, "circle");

                     __builder.AddAttribute(252, "cx", xPosition + 7);
                     __builder.AddAttribute(253, "cy", ey + 7);
                     __builder.AddAttribute(254, "r", "3");
                     __builder.AddAttribute(255, "fill", plannerEvent.BackgroundColor);
                     __builder.SetKey(plannerEvent.EventId);
                     __builder.CloseElement();

                     ey += 8;
                  }

                  if (events.Count > 3)
                  {
                     __builder.OpenElement(256, "text");

                     __builder.AddAttribute(257, "x", xPosition + 7);
                     __builder.AddAttribute(258, "y", ey + 17);
                     __builder.AddAttribute(259, "fill", "gray");
                     __builder.AddAttribute(260, "style", "text-anchor:middle; font-size:10px;");
                     __builder.AddMarkupContent(261, "\r\n                                            +\r\n                                        ");
                     __builder.CloseElement();
                  }

                  __builder.CloseElement();
               }

               // Only the first weather entry of the day is shown, as a 14×14 image near the right
               // edge of the column (x + CellWidth - 17, y 60). An empty array still produces an
               // empty group element.
               if (_renderWeathers.TryGetValue(day1, out HexePlannerCityWeather[]? weathers))
               {
                  __builder.OpenElement(262, "g");

                  HexePlannerCityWeather? weather = weathers.FirstOrDefault();
                  if (weather is not null)
                  {
                     __builder.OpenElement(263, "image");

                     __builder.AddAttribute(264, "href", GetImagesPath(_environment, true) + "/weather/" + weather.WeatherConditionIcon);
                     __builder.AddAttribute(265, "x", xPosition + plannerConfiguration.CellWidth - 17);
                     __builder.AddAttribute(266, "y", 60);
                     __builder.AddAttribute(267, "width", "14");
                     __builder.AddAttribute(268, "height", "14");
                     __builder.CloseElement();
                  }

                  __builder.CloseElement();
               }

               if (plannerConfiguration.ShowGroupsData || plannerConfiguration.ShowGroupsIndicators)
               {
                  // The totals row looks up the entry stored under the default TRowIdentifier key,
                  // then the entry for this column's date. If either lookup misses, it yields null
                  // and nothing is drawn for that day.
                  if (_renderGroupsData.GetValueOrDefault(default)?.GetValueOrDefault(day1) is HexePlannerGroupData groupData)
                  {
                     if (plannerConfiguration.ShowGroupsData)
                     {
                        __builder.OpenElement(269, "text");

                        __builder.AddAttribute(270, "x", xPosition + _halfCellWidth);
                        __builder.AddAttribute(271, "y", 80 + _halfCellHeight + 5);
                        __builder.AddAttribute(272, "style", "text-anchor: middle; font-size:12px; fill:" + RenbetiaTheme.CURRENT.Palette.GrayDark5 + "; font-weight:500");
                        // The cell text comes from the group data, formatted with the application
                        // configuration and the active groups-data definition, so a change of
                        // definition changes what every day shows.
                        __builder.AddContent(273, groupData.GetText(_applicationConfiguration, plannerConfiguration.ActiveGroupsDataDefinition));
                        __builder.CloseElement();
                     }

                     if (plannerConfiguration.ShowGroupsIndicators && !string.IsNullOrEmpty(groupData.IndicatorColor))
                     {
                        // The indicator is a 4-unit bar near the bottom of the cell, starting at
                        // 80 + CellHeight - 5, that spans the full column width.
                        __builder.OpenElement(274, "rect");

                        __builder.AddAttribute(275, "x", xPosition);
                        __builder.AddAttribute(276, "y", 80 + plannerConfiguration.CellHeight - 5);
                        __builder.AddAttribute(277, "width", plannerConfiguration.CellWidth);
                        __builder.AddAttribute(278, "height", "4");
                        __builder.AddAttribute(279, "fill", groupData.IndicatorColor);
                        __builder.CloseElement();
                     }
                  }
               }
            }

            // Row tops start below the header rows and advance by one cell height each. For
            // example, with _headerRowsHeight 120 and CellHeight 40, the rows start at 120, 160,
            // 200 and so on. Only _visibleRows are drawn, so rows outside the window produce no
            // elements.
            int y = _headerRowsHeight;
            foreach ((int rowIndex, HexePlannerRow<TRowIdentifier> row) in _visibleRows.Index())
            {
               __builder.OpenElement(280, "g");

               // When single-line mode is off, the conditional gives null, which concatenates as
               // an empty string. The class then ends with a trailing space.
               __builder.AddAttribute(281, "class", "planner-row-group-header-container " + (isSingleLineMode ? "single-line" : null));

               __builder.OpenElement(282, "line");

               __builder.AddAttribute(283, "x1", "0");
               __builder.AddAttribute(284, "y1", y);
               __builder.AddAttribute(285, "x2", _totalWidth);
               __builder.AddAttribute(286, "y2", y);
               __builder.AddAttribute(287, "class", "inner-cell-border");
               __builder.CloseElement();
               // Group header rows get a full-width shaded band, per-day group data, a collapse
               // toggle and a description. Any other row gets an optional indicator bar and one
               // cell for each visible left column.
               if (row is HexePlannerHeaderRow<TRowIdentifier> plannerHeaderRow)
               {
                  __builder.OpenElement(288, "rect");

                  __builder.AddAttribute(289, "x", 1);
                  __builder.AddAttribute(290, "y", y);
                  __builder.AddAttribute(291, "width", _totalWidth - 2);
                  __builder.AddAttribute(292, "height", plannerConfiguration.CellHeight);
                  __builder.AddAttribute(293, "class", "planner-row-group-header");
                  __builder.CloseElement();

                  if (plannerConfiguration.ShowGroupsData || plannerConfiguration.ShowGroupsIndicators)
                  {
                     // Per-day group data is drawn only when the header's group definition has a
                     // key. That key selects the same kind of date lookup that the totals row
                     // uses.
                     if (plannerHeaderRow.GroupDefinition.GroupKeyData is not null)
                     {
                        for (int index = 0; index < _numberOfDayColumns; index++)
                        {
                           int groupDataXPosition = GetColumnXPosition(index);
                           DateOnly groupDataDate = _startDate.Get().AddDays(index);
                           if (_renderGroupsData.GetValueOrDefault(plannerHeaderRow.GroupDefinition.GroupKeyData.Value)?.GetValueOrDefault(groupDataDate) is HexePlannerGroupData groupData)
                           {
                              if (plannerConfiguration.ShowGroupsData)
                              {
                                 __builder.OpenElement(294, "text");

                                 __builder.AddAttribute(295, "x", groupDataXPosition + _halfCellWidth);
                                 __builder.AddAttribute(296, "y", y + _halfCellHeight + 5);
                                 __builder.AddAttribute(297, "style", "text-anchor: middle; font-size:12px; fill:" + RenbetiaTheme.CURRENT.Palette.GrayDark5 + "; font-weight:500");
                                 __builder.AddContent(298, groupData.GetText(_applicationConfiguration, plannerConfiguration.ActiveGroupsDataDefinition));
                                 __builder.CloseElement();
                              }

                              if (plannerConfiguration.ShowGroupsIndicators && !string.IsNullOrEmpty(groupData.IndicatorColor))
                              {
                                 __builder.OpenElement(299, "rect");

                                 __builder.AddAttribute(300, "x", groupDataXPosition);
                                 __builder.AddAttribute(301, "y", y + plannerConfiguration.CellHeight - 5);
                                 __builder.AddAttribute(302, "width", plannerConfiguration.CellWidth);
                                 __builder.AddAttribute(303, "height", "4");
                                 __builder.AddAttribute(304, "fill", groupData.IndicatorColor);
                                 __builder.CloseElement();
                              }
                           }
                        }
                     }
                  }
                  // Both the toggle icon and its hit area are indented by one margin per level
                  // plus one. For example, with HEADER_GROUP_ROW_MARGIN 16 and Level 2, they sit
                  // at x 48.
                  __builder.OpenComponent<HexeSvgIcon>(305);
                  __builder.AddComponentParameter(306, "X", (double)(
HEADER_GROUP_ROW_MARGIN + row.Level * HEADER_GROUP_ROW_MARGIN
                  ));
                  __builder.AddComponentParameter(307, "Y", (double)(
y + _halfCellHeight + 11
                  ));
                  __builder.AddComponentParameter(308, "Icon", (object)(
new HexeIconName(!plannerHeaderRow.IsCollapsed ? HexeWellKnownIconType.KeyboardArrowDown : HexeWellKnownIconType.ChevronRight)
                  ));
                  __builder.AddComponentParameter(309, "Size", (object)(
HexeIconSizeType.Medium
                  ));
                  __builder.CloseComponent();
                  // This transparent 24×24 rect sits over the icon and handles the click. Each
                  // loop pass declares a new plannerHeaderRow, so every handler toggles its own
                  // row.
                  __builder.OpenElement(310, "rect");

                  __builder.AddAttribute(311, "x", HEADER_GROUP_ROW_MARGIN + row.Level * HEADER_GROUP_ROW_MARGIN);
                  __builder.AddAttribute(312, "y", y + _halfCellHeight - 12);
                  __builder.AddAttribute(313, "width", "24");
                  __builder.AddAttribute(314, "height", "24");
                  __builder.AddAttribute(315, "class", "icon-button");
                  __builder.AddAttribute(316, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ToggleGroup(plannerHeaderRow)));
                  __builder.CloseElement();

                  // The description starts 38 units in, plus one margin per level. It is as wide
                  // as the rest of the left column in two-line mode, or as the rest of the whole
                  // SVG in single-line mode. For example, a left column of 300, Level 1 and margin
                  // 16 give x 54 and a width of 246.
                  var eventTextXpositin = new int?(38 + row.Level * HEADER_GROUP_ROW_MARGIN);

                  __builder.OpenElement(317, "foreignObject");

                  __builder.AddAttribute(318, "x", eventTextXpositin);
                  __builder.AddAttribute(319, "y", y);
                  __builder.AddAttribute(320, "height", plannerConfiguration.CellHeight);
                  __builder.AddAttribute(321, "width", !isSingleLineMode ? (_leftColumnWidth - eventTextXpositin) : (_totalWidth - eventTextXpositin));

                  // In single-line mode, the description, optional icon and optional secondary
                  // text sit in one row. Otherwise the description is ellipsized on the first line
                  // and the icon and secondary text share a second line, all within the left
                  // column's max-width.
                  if (isSingleLineMode)
                  {
                     __builder.OpenElement(322, "div");

                     __builder.AddAttribute(323, "style", "height: " + plannerConfiguration.CellHeight.ToString() + "px;");
                     __builder.AddAttribute(324, "class", "planner-row-group-header-text d-flex flex-row align-center");
                     __builder.OpenElement(325, "span");

                     __builder.AddContent(326, plannerHeaderRow.GroupDefinition.Description);
                     __builder.CloseElement();
                     if (!plannerHeaderRow.GroupDefinition.SecondaryLineIcon.IsEmpty)
                     {
                        __builder.OpenComponent<HexeIcon>(327);
                        __builder.AddComponentParameter(328, "Icon", (object)(plannerHeaderRow.GroupDefinition.SecondaryLineIcon));
                        __builder.AddComponentParameter(329, "Class", "mt-1 ml-8 planner-row-group-header-icon secondary-text");
                        __builder.AddComponentParameter(330, "Variant", (object)(
HexeIconVariantType.Filled
                        ));
                        __builder.AddComponentParameter(331, "Size", (object)(
HexeIconSizeType.Large
                        ));
                        __builder.CloseComponent();
                     }

                     if (!string.IsNullOrEmpty(plannerHeaderRow.GroupDefinition.SecondaryLineDescription))
                     {
                        __builder.OpenElement(332, "span");

                        __builder.AddAttribute(333, "class", "ml-4 secondary-text pr-8");
                        __builder.AddContent(334, plannerHeaderRow.GroupDefinition.SecondaryLineDescription);
                        __builder.CloseElement();
                     }

                     __builder.CloseElement();
                  }
                  else
                  {
                     __builder.OpenElement(335, "div");

                     __builder.AddAttribute(336, "style", "max-width: " + (_leftColumnWidth - eventTextXpositin).ToString() + "px; height: " + plannerConfiguration.CellHeight.ToString() + "px;");
                     __builder.AddAttribute(337, "class", "planner-row-group-header-text d-flex flex-column justify-center");
                     __builder.OpenElement(338, "span");

                     __builder.AddAttribute(339, "class", "hexe-typography-ellipsis");
                     __builder.AddContent(340, plannerHeaderRow.GroupDefinition.Description);
                     __builder.CloseElement();
                     __builder.AddMarkupContent(341, "\r\n\r\n                                            ");
                     __builder.OpenElement(342, "div");

                     __builder.AddAttribute(343, "class", "d-flex flex-row align-center");
                     if (!plannerHeaderRow.GroupDefinition.SecondaryLineIcon.IsEmpty)
                     {
                        __builder.OpenComponent<HexeIcon>(344);
                        __builder.AddComponentParameter(345, "Icon", (object)(plannerHeaderRow.GroupDefinition.SecondaryLineIcon));
                        __builder.AddComponentParameter(346, "Class", (object)(
"mt-1 planner-row-group-header-icon secondary-text"
                        ));
                        __builder.AddComponentParameter(347, "Variant", (object)(
HexeIconVariantType.Filled
                        ));
                        __builder.AddComponentParameter(348, "Size", (object)(
HexeIconSizeType.Small
                        ));
                        __builder.CloseComponent();
                     }

                     if (!string.IsNullOrEmpty(plannerHeaderRow.GroupDefinition.SecondaryLineDescription))
                     {
                        __builder.OpenElement(349, "span");

                        __builder.AddAttribute(350, "class", "ml-4 secondary-text hexe-typography-ellipsis");
                        __builder.AddContent(351, plannerHeaderRow.GroupDefinition.SecondaryLineDescription);
                        __builder.CloseElement();
                     }

                     __builder.CloseElement();
                     __builder.CloseElement();
                  }
                  __builder.CloseElement();
               }
               else
               {
                  // Non-header rows may show a colored bar at x 6, inset 6 units from the top and
                  // bottom of the cell, so its height is CellHeight - 12.
                  if (!string.IsNullOrEmpty(row.IndicatorColor))
                  {
                     __builder.OpenElement(352, "rect");

                     __builder.AddAttribute(353, "x", "6");
                     __builder.AddAttribute(354, "y", y + 6);
                     __builder.AddAttribute(355, "width", "4");
                     __builder.AddAttribute(356, "height", plannerConfiguration.CellHeight - 12);
                     __builder.AddAttribute(357, "rx", "3");
                     __builder.AddAttribute(358, "fill", row.IndicatorColor);
                     __builder.CloseElement();
                  }

                  // The left column is laid out as consecutive cells. leftColumnXPosition
                  // accumulates the widths used so far and starts again at 0 for every row.
                  int leftColumnXPosition = 0;
                  // The cells follow the configured column definitions whose Id appears in the
                  // active VisibleColumnIds, ordered by Id rather than by their position in the
                  // list. The index from Index() is the position within that filtered, ordered
                  // sequence.
                  foreach ((int columnIndex, HexePlannerColumnDefinitionBase<TRowIdentifier> column) in Configuration.DisplayConfiguration.ColumnDefinitions.Where(column => _plannerActiveConfiguration.Get().VisibleColumnIds.Contains(column.Id)).OrderBy(column => column.Id).Index())
                  {
                     // A locked column is widened by _lockedColumnExtraWidth and then clamped to
                     // the space left in the left column. For example, a left column of 300, a
                     // position of 250 and a width of 80 give 50. Once the space is used up, later
                     // columns get a width of 0, so the cells never run past _leftColumnWidth.
                     var columnWidth = column.Width;
                     if (column.IsLocked)
                     {
                        columnWidth += _lockedColumnExtraWidth;
                     }

                     columnWidth = Math.Min(columnWidth, _leftColumnWidth - leftColumnXPosition);
                     // Only the first visible column is indented, by the row's level times the
                     // margin plus SECONDARY_ICON_SIZE, so it lines up under the group hierarchy.
                     // Every other column gets a 2-unit padding.
                     var textPaddingLeft = columnIndex == 0 ? (row.Level * HEADER_GROUP_ROW_MARGIN + SECONDARY_ICON_SIZE) : 2;

                     __builder.OpenElement(359, "g");

                     // Each cell group is keyed by the pair of column id and the row's
                     // PlannerRowId. When scrolling changes which rows are visible, cells are
                     // matched to their own row rather than by position.
                     __builder.SetKey(new ValueTuple<int, Guid>(column.Id, row.PlannerRowId));
                     if (column is HexePlannerColumnDefinitionDefaultRender<TRowIdentifier> plannerColumnDefinitionDefaultRender)
                     {
                        // For a default-render column, the content is computed from the row and
                        // the active grouping. An icon takes precedence over text, and if both are
                        // empty the cell group stays empty.
                        var evaluatedData = plannerColumnDefinitionDefaultRender.GetRenderContent(row, plannerConfiguration.ActiveGrouping);

                        if (!evaluatedData.Icon.IsEmpty)
                        {
                           __builder.OpenComponent<HexeSvgIcon>(360);
                           // The icon's X adds the padding to half the column width, so in the
                           // first column it is shifted right by that column's indentation.
                           __builder.AddComponentParameter(361, "X", (double) (leftColumnXPosition + textPaddingLeft + columnWidth / 2));
                           __builder.AddComponentParameter(362, "Y", (double) (y + _halfCellHeight + 10));
                           __builder.AddComponentParameter(363, "Icon", (object) (evaluatedData.Icon));
                           __builder.AddComponentParameter(364, "Size", (object) (HexeIconSizeType.Small));
                           __builder.AddComponentParameter(365, "Variant", (object) (HexeIconVariantType.Filled));
                           __builder.AddComponentParameter(366, "Style", (string) ("text-anchor:middle; fill:" + evaluatedData.Color));
                           __builder.CloseComponent();
                        }
                        else if (!string.IsNullOrEmpty(evaluatedData.Text))
                        {
                           __builder.OpenElement(367, "foreignObject");

                           __builder.AddAttribute(368, "x", leftColumnXPosition + textPaddingLeft);
                           __builder.AddAttribute(369, "y", y);
                           __builder.AddAttribute(370, "height", plannerConfiguration.CellHeight);
                           __builder.AddAttribute(371, "width", columnWidth - textPaddingLeft);

                           // The text is wrapped in a tooltip whose content repeats the same text,
                           // so a value cut off by the cell width can still be read on hover.
                           __builder.OpenComponent<HexeTooltip>(372);

                           __builder.AddAttribute(373, "Content", (RenderFragment) ((__builder4) => {
                              __builder4.AddMarkupContent(374, "\r\n                                                ");
                              __builder4.OpenElement(375, "div");

                              __builder4.AddAttribute(376, "class", "hexe-subtitle-2");
                              __builder4.AddContent(377, evaluatedData.Text);
                              __builder4.CloseElement();
                              __builder4.AddMarkupContent(378, "\r\n                                            ");
                           }));

                           __builder.AddAttribute(381, "ChildContent", (RenderFragment) ((__builder4) => {
                              __builder4.OpenElement(382, "div");

                              __builder4.AddAttribute(383, "class", "hexe-subtitle-2");
                              __builder4.AddContent(384, evaluatedData.Text);
                              __builder4.CloseElement();
                           }));

                           __builder.CloseComponent();

                           __builder.CloseElement();
                        }
                     }
                     else if (column is HexePlannerColumnDefinitionCustomRender<TRowIdentifier> plannerColumnDefinitionCustomRender)
                     {
                        __builder.OpenElement(404, "foreignObject");

                        __builder.AddAttribute(405, "x", leftColumnXPosition + textPaddingLeft);
                        __builder.AddAttribute(406, "y", y);
                        __builder.AddAttribute(407, "height", plannerConfiguration.CellHeight);
                        __builder.AddAttribute(408, "width", columnWidth - textPaddingLeft);
                        __builder.AddContent(409, plannerColumnDefinitionCustomRender.CustomRenderContent(row));
                        __builder.CloseElement();
                     }
                     __builder.CloseElement();

                     // The clamped width is added, not the configured width, which keeps the
                     // running position within the left column.
                     leftColumnXPosition += columnWidth;
                  }
               }
               __builder.CloseElement();

               // Every visible row advances y by exactly one cell, whether it is a group header or
               // a data row.
               y += plannerConfiguration.CellHeight;
            }


            // Footer rows are painted after the normal rows, so they lie on top of them, anchored
            // to the bottom of the SVG. The loop counts i down while y moves up one cell per pass.
            // For example, with _totalHeight 600, CellHeight 40 and two footer rows, i 2 sits at y
            // 560 and i 1 at y 520. A count of 0 draws nothing.
            y = _totalHeight - plannerConfiguration.CellHeight;
            var stickyFooterRowsCount = GetStickyFooterRowsCount();
            for (var i = stickyFooterRowsCount; i > 0; i--, y -= plannerConfiguration.CellHeight)
            {
               __builder.OpenElement(410, "g");
               __builder.AddAttribute(411, "class", "planner-row-group-header-container " + (isSingleLineMode ? "single-line" : null));

               __builder.OpenElement(412, "line");

               __builder.AddAttribute(413, "x1", "0");
               __builder.AddAttribute(414, "y1", y);
               __builder.AddAttribute(415, "x2", _totalWidth);
               __builder.AddAttribute(416, "y2", y);
               __builder.AddAttribute(417, "class", "inner-cell-border");
               __builder.CloseElement();
               __builder.AddMarkupContent(418, "\r\n\r\n                            ");
               __builder.OpenElement(419, "text");

               __builder.AddAttribute(420, "x", 38);
               __builder.AddAttribute(421, "y", y + _halfCellHeight + 5);
               __builder.AddAttribute(422, "fill", RenbetiaTheme.CURRENT.Palette.GrayDark5);
               __builder.AddAttribute(423, "style", "font-size: 12px; font-weight: 500");
               // The label is the literal text, leading spaces included, followed by the footer
               // row's number i, so the topmost footer row is numbered 1.
               __builder.AddContent(424, "                                Virtuale ");
               __builder.AddContent(425, i);
               __builder.CloseElement();
               __builder.AddMarkupContent(426, "\r\n\r\n                             ");
               // A 10% black overlay spans the full width of each footer row and sets it apart
               // from the regular rows underneath.
               __builder.OpenElement(427, "rect");

               __builder.AddAttribute(428, "x", "0");
               __builder.AddAttribute(429, "y", y);
               __builder.AddAttribute(430, "width", _totalWidth);
               __builder.AddAttribute(431, "height", plannerConfiguration.CellHeight);
               __builder.AddAttribute(432, "fill", RenbetiaTheme.CURRENT.Palette.Black);
               __builder.AddAttribute(433, "fill-opacity", "0.1");
               __builder.CloseElement();
               // The topmost footer row shows an up chevron that adds a footer row and the bottommost
               // a down arrow that removes one. With a single footer row only the chevron branch runs,
               // because that row is both the first and the last.
               if (i == 1)
               {
                  __builder.OpenComponent<HexeSvgIcon>(434);
                  __builder.AddComponentParameter(435, "X", 10d);
                  __builder.AddComponentParameter(436, "Y", (double)(
y + _halfCellHeight + 9
                  ));
                  __builder.AddComponentParameter(437, "Icon", (object)(
new HexeIconName(HexeWellKnownIconType.KeyboardArrowUp)
                  ));
                  __builder.AddComponentParameter(438, "Size", (object)(
HexeIconSizeType.Small
                  ));
                  __builder.CloseComponent();
                  __builder.OpenElement(439, "rect");

                  __builder.AddAttribute(440, "x", HEADER_GROUP_ROW_MARGIN);
                  __builder.AddAttribute(441, "y", y + _halfCellHeight - 12);
                  __builder.AddAttribute(442, "width", "24");
                  __builder.AddAttribute(443, "height", "24");
                  __builder.AddAttribute(444, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, AddStickyFooterRow));
                  __builder.AddAttribute(445, "class", "icon-button");
                  __builder.CloseElement();
               }
               else if (i == stickyFooterRowsCount)
               {
                  __builder.OpenComponent<HexeSvgIcon>(446);
                  __builder.AddComponentParameter(447, "X", 10d);
                  __builder.AddComponentParameter(448, "Y", (double)(
y + _halfCellHeight + 9
                  ));
                  __builder.AddComponentParameter(449, "Icon", (object)(
new HexeIconName(HexeWellKnownIconType.ArrowDownwardAlt)
                  ));
                  __builder.AddComponentParameter(450, "Size", (object)(
HexeIconSizeType.Small
                  ));
                  __builder.CloseComponent();
                  __builder.OpenElement(451, "rect");

                  __builder.AddAttribute(452, "x", HEADER_GROUP_ROW_MARGIN);
                  __builder.AddAttribute(453, "y", y + _halfCellHeight - 12);
                  __builder.AddAttribute(454, "width", "24");
                  __builder.AddAttribute(455, "height", "24");
                  __builder.AddAttribute(456, "class", "icon-button");
                  __builder.AddAttribute(457, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, RemoveStickyFooterRow));
                  __builder.CloseElement();
               }

               __builder.CloseElement();
            }


            // The hatch pattern is a 4×4 tile holding one vertical line, rotated 45 degrees.
            // Disabled periods reference it by the exact id "diagonal-patter", so the id and its
            // url(...) references must change together.
            __builder.OpenElement(458, "g");

            __builder.OpenElement(459, "defs");

            __builder.OpenElement(460, "pattern");

            __builder.AddAttribute(461, "id", "diagonal-patter");
            __builder.AddAttribute(462, "patternUnits", "userSpaceOnUse");
            __builder.AddAttribute(463, "width", "4");
            __builder.AddAttribute(464, "height", "4");
            __builder.AddAttribute(465, "patternTransform", "rotate(45 0 0)");
            __builder.OpenElement(466, "line");

            __builder.AddAttribute(467, "x1", "0");
            __builder.AddAttribute(468, "y1", "0");
            __builder.AddAttribute(469, "x2", "0");
            __builder.AddAttribute(470, "y2", "4");
            __builder.AddAttribute(471, "style", "stroke: " + RenbetiaTheme.CURRENT.Palette.GrayDark2 + "; stroke-width:2");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();

            // Disabled periods are marked clickable only when no context menu is open, a
            // disabled-item click handler is attached and dragging is off. In every other case the
            // class stays null and the attribute is left out.
            string? disabledPeriodItemClass = null;
            if (_contextMenuItem is null && OnDisabledItemClick.HasDelegate && !IsDragEnabled())
            {
               disabledPeriodItemClass = "clickable-item-group";
            }

            // Each disabled period is keyed by its RenderAreaId and has its own clip region,
            // "clip-" plus its Id. The clip is inset 2 units per side, so the title is cut off
            // inside the hatched rectangle.
            foreach (RenderItemDisabledPeriod<TRowIdentifier> disabledPeriod in _renderDisabledPeriod.Values)
            {
               __builder.OpenElement(472, "g");

               __builder.AddAttribute(473, "class", disabledPeriodItemClass);
               __builder.SetKey(disabledPeriod.RenderAreaId);
               __builder.OpenElement(474, "defs");

               __builder.OpenElement(475, "clipPath");

               __builder.AddAttribute(476, "id", "clip-" + disabledPeriod.Id);
               __builder.OpenElement(477, "rect");

               __builder.AddAttribute(478, "x", disabledPeriod.VisibleArea.X + 2);
               __builder.AddAttribute(479, "y", disabledPeriod.VisibleArea.Y);
               __builder.AddAttribute(480, "width", disabledPeriod.VisibleArea.Width - 4);
               __builder.AddAttribute(481, "height", disabledPeriod.VisibleArea.Height);
               __builder.AddAttribute(482, "rx", "4");
               __builder.CloseElement();
               __builder.CloseElement();
               __builder.CloseElement();
               __builder.AddMarkupContent(483, "\r\n\r\n                                ");
               __builder.OpenElement(484, "rect");

               __builder.AddAttribute(485, "x", disabledPeriod.VisibleArea.X);
               __builder.AddAttribute(486, "y", disabledPeriod.VisibleArea.Y);
               __builder.AddAttribute(487, "width", disabledPeriod.VisibleArea.Width);
               __builder.AddAttribute(488, "height", disabledPeriod.VisibleArea.Height);
               __builder.AddAttribute(489, "rx", "4");
               // The "muted" class is added to every disabled period whenever _linkedItems holds
               // at least one entry.
               __builder.AddAttribute(490, "class", "render-item " + (
_linkedItems.Count > 0 ? "muted" : null
               ));
               __builder.AddAttribute(491, "stroke", RenbetiaTheme.CURRENT.Palette.GrayLight2);
               __builder.AddAttribute(492, "stroke-width", "2");
               __builder.AddAttribute(493, "fill", "url(#diagonal-patter)");
               __builder.CloseElement();
               __builder.AddMarkupContent(494, "\r\n\r\n                                ");
               __builder.OpenElement(495, "text");

               __builder.AddAttribute(496, "x", disabledPeriod.VisibleArea.X + 8);
               __builder.AddAttribute(497, "y", disabledPeriod.VisibleArea.Y + _halfCellHeight + 2);
               __builder.AddAttribute(498, "style", "font-size: 14px; font-weight: 800; fill: " + RenbetiaTheme.CURRENT.Palette.GrayDark6);
               __builder.AddAttribute(499, "clip-path", "url(#clip-" + disabledPeriod.Id + ")");
               __builder.AddContent(500, disabledPeriod.DisabledPeriod.DisabledTitle);
               __builder.CloseElement();
               __builder.CloseElement();
            }
            __builder.CloseElement();

            // The item layer comes after the disabled periods, so items are painted over the
            // hatched areas. It is drawn from the RenderItems fragment.
            __builder.OpenElement(501, "g");

            __builder.AddContent(502, RenderItems);
            __builder.CloseElement();
            // The selection rectangle is painted above the items. Its label uses the fixed clip id
            // "clip-selection-area", which works because at most one _selectionArea is drawn per
            // render.
            if (_selectionArea is not null)
            {
               __builder.OpenElement(503, "rect");

               __builder.AddAttribute(504, "x", _selectionArea.Area.X);
               __builder.AddAttribute(505, "y", _selectionArea.Area.Y);
               __builder.AddAttribute(506, "width", _selectionArea.Area.Width);
               __builder.AddAttribute(507, "height", _selectionArea.Area.Height);
               __builder.AddAttribute(508, "rx", "4");
               __builder.AddAttribute(509, "class", "area-selection");
               __builder.CloseElement();
               if (!string.IsNullOrEmpty(_selectionArea.Text))
               {
                  __builder.OpenElement(510, "g");

                  __builder.OpenElement(511, "defs");

                  __builder.OpenElement(512, "clipPath");

                  __builder.AddAttribute(513, "id", "clip-selection-area");
                  __builder.OpenElement(514, "rect");

                  __builder.AddAttribute(515, "x", _selectionArea.Area.X + 2);
                  __builder.AddAttribute(516, "y", _selectionArea.Area.Y);
                  __builder.AddAttribute(517, "width", _selectionArea.Area.Width - 4);
                  __builder.AddAttribute(518, "height", _selectionArea.Area.Height);
                  __builder.AddAttribute(519, "rx", "4");
                  __builder.CloseElement();
                  __builder.CloseElement();
                  __builder.CloseElement();
                  __builder.AddMarkupContent(520, "\r\n\r\n                                ");
                  __builder.OpenElement(521, "text");

                  __builder.AddAttribute(522, "x", _selectionArea.Area.X + 8);
                  __builder.AddAttribute(523, "y", _selectionArea.Area.Y + _halfCellHeight + 2);
                  __builder.AddAttribute(524, "style", "font-size: 14px; font-weight: 700; fill: " + RenbetiaTheme.CURRENT.Palette.GrayDark6);
                  __builder.AddAttribute(525, "clip-path", "url(#clip-selection-area)");
                  __builder.AddContent(526, _selectionArea.Text);
                  __builder.CloseElement();
                  __builder.CloseElement();
               }
            }

            // The error overlay covers only the day columns below the header rows: it starts at
            // column 0 and is _numberOfDayColumns × CellWidth wide. For example, x 300 and width
            // 1200 put the icon's center at x 900, with the message 24 units below the vertical
            // middle.
            if (_hasErrorOnDataLoading)
            {
               var errorAreaXPosition = GetColumnXPosition(0);
               var errorAreaWidth = _numberOfDayColumns * plannerConfiguration.CellWidth;

               __builder.OpenElement(527, "rect");

               __builder.AddAttribute(528, "x", errorAreaXPosition);
               __builder.AddAttribute(529, "y", _headerRowsHeight);
               __builder.AddAttribute(530, "height", _totalHeight - _headerRowsHeight);
               __builder.AddAttribute(531, "width", errorAreaWidth);
               __builder.AddAttribute(532, "class", "overlay-area");
               __builder.CloseElement();
               __builder.OpenComponent<HexeSvgIcon>(533);
               __builder.AddComponentParameter(534, "X", (double)(
errorAreaXPosition + errorAreaWidth / 2f
               ));
               __builder.AddComponentParameter(535, "Y", (double)(
_totalHeight / 2f
               ));
               __builder.AddComponentParameter(536, "Icon", (object)(
new HexeIconName(HexeWellKnownIconType.Error)
               ));
               __builder.AddComponentParameter(537, "Variant", (object)(
HexeIconVariantType.Filled
               ));
               __builder.AddComponentParameter(538, "Class", "error-text");
               __builder.CloseComponent();
               __builder.AddMarkupContent(539, "\r\n\r\n                            ");
               __builder.OpenElement(540, "text");

               __builder.AddAttribute(541, "x", FormatNumber(errorAreaXPosition + errorAreaWidth / 2f));
               __builder.AddAttribute(542, "y", FormatNumber(_totalHeight / 2f + 24f));
               __builder.AddAttribute(543, "style", "fill: " + RenbetiaTheme.CURRENT.Palette.TagDangerText + "; font-size: 15px;text-anchor: middle;font-weight: 500;");
               __builder.AddMarkupContent(544, "                                Ops, si è verifcato un errore, riprovare più tardi\r\n                            ");
               __builder.CloseElement();
            }
            else if (!_isPlannerInitialized || _loadingPeriod is not null || ItemsProvider.AreRowsLoading)
            {
               int loadingAreaXPosition = 0;
               int loadingAreaYPosition = 0;
               int loadingAreaWidth = _totalWidth - 2;
               int loadingAreaHeight = _totalHeight;
               if (_loadingPeriod is not null)
               {
                  loadingAreaXPosition = GetColumnXPosition(Math.Max(_loadingPeriod.Start.Value.DayNumber - _startDate.Get().DayNumber, 0));
                  loadingAreaYPosition = _headerRowsHeight;
                  loadingAreaWidth = (_loadingPeriod.End.Value.DayNumber - _loadingPeriod.Start.Value.DayNumber) * plannerConfiguration.CellWidth;
                  loadingAreaHeight = _totalHeight - _headerRowsHeight;
               }

               __builder.OpenElement(545, "rect");

               __builder.AddAttribute(546, "x", loadingAreaXPosition);
               __builder.AddAttribute(547, "y", loadingAreaYPosition);
               __builder.AddAttribute(548, "height", loadingAreaHeight);
               __builder.AddAttribute(549, "width", loadingAreaWidth);
               // The overlay's corners are rounded (rx 4) only while rows are loading.
               __builder.AddAttribute(550, "rx", ItemsProvider.AreRowsLoading ? 4 : 0);
               __builder.AddAttribute(551, "class", "loading-overlay-area");
               // The overlay fades in once, from no fill to 0.2 opacity over one second. The
               // circle centered on the overlay then pulses without end, its radius growing from 1
               // to 80 while its stroke widens and fades out.
               __builder.AddMarkupContent(552, "<animate attributeName=\"fill-opacity\" calcMode=\"spline\" dur=\"1\" values=\"0;0.2\" keyTimes=\"0;1\" keySplines=\"0 .2 .5 1\" repeatCount=\"1\"></animate>");
               __builder.CloseElement();
               __builder.OpenElement(553, "circle");

               __builder.AddAttribute(554, "fill", "none");
               __builder.AddAttribute(555, "stroke-opacity", "1");
               __builder.AddAttribute(556, "stroke", RenbetiaTheme.CURRENT.Palette.ProgressPrimary);
               __builder.AddAttribute(557, "stroke-width", ".5");
               __builder.AddAttribute(558, "cx", loadingAreaXPosition + loadingAreaWidth / 2);
               __builder.AddAttribute(559, "cy", loadingAreaYPosition + loadingAreaHeight / 2);
               __builder.AddAttribute(560, "r", "0");
               __builder.AddMarkupContent(561, "<animate attributeName=\"r\" calcMode=\"spline\" dur=\"2\" values=\"1;80\" keyTimes=\"0;1\" keySplines=\"0 .2 .5 1\" repeatCount=\"indefinite\"></animate>\r\n                            <animate attributeName=\"stroke-width\" calcMode=\"spline\" dur=\"2\" values=\"0;25\" keyTimes=\"0;1\" keySplines=\"0 .2 .5 1\" repeatCount=\"indefinite\"></animate>\r\n                            <animate attributeName=\"stroke-opacity\" calcMode=\"spline\" dur=\"2\" values=\"1;0\" keyTimes=\"0;1\" keySplines=\"0 .2 .5 1\" repeatCount=\"indefinite\"></animate>");
               __builder.CloseElement();
            }
         }
         // This closes the SVG and its container. The spacer that follows is the scroller's second
         // child.
         __builder.CloseElement();
         __builder.CloseElement();
         __builder.AddMarkupContent(562, "\r\n\r\n        ");
         __builder.OpenElement(563, "div");

         // The spacer's height decides how far the scroller can scroll, independently of the SVG's
         // own height.
         __builder.AddAttribute(564, "style", "height: " + CalculateVirtualScrollElementTotalHeight().ToString() + "px");
         __builder.CloseElement();
         __builder.CloseElement();

         __builder.AddMarkupContent(565, "\r\n\r\n    ");
         // The tooltip container is always emitted with its id, even when it is empty. It gets
         // content only once the planner is initialized, rows are not loading and no loading error
         // occurred.
         __builder.OpenElement(566, "div");

         __builder.AddAttribute(567, "id", _tooltipElementId);
         __builder.AddAttribute(568, "class", "hexe-planner-tooltip-container");
         if (_isPlannerInitialized && !ItemsProvider.AreRowsLoading && !_hasErrorOnDataLoading)
         {
            // The context menu wins over both tooltips, but only when Configuration is the full
            // HexePlannerConfiguration for these type arguments. If it is not, the chain falls
            // through to the item and date tooltips even though a context item is set.
            if (_contextMenuItem is not null && Configuration is HexePlannerConfiguration<TRowIdentifier, TItem> contextMenuConfiguration)
            {
               __builder.OpenElement(569, "div");

               __builder.AddAttribute(570, "class", "hexe-dropdown-menu");
               __builder.OpenElement(571, "div");

               __builder.AddAttribute(572, "class", "hexe-dropdown-menu-content hexe-elevation-3 hexe-section-container");
               // pointer-events: all makes the menu content receive clicks even when an ancestor
               // sets pointer-events to none, because the property is inherited.
               __builder.AddAttribute(573, "style", "pointer-events: all");
               // Each definition's IsHidden delegate, when set, is invoked on every render with the
               // context item. Hidden actions are simply left out of the menu.
               foreach (HexePlannerContextMenuItemDefinition<TItem> action in contextMenuConfiguration.ContextMenuItemDefinitions.Where(definition => IsContextMenuActionVisible(definition)))
               {
                  // A divider is drawn above an action, not below it, when that action asks for a
                  // separator.
                  if (action.AddSeparator)
                  {
                     __builder.OpenComponent<HexeDivider>(574);

                     __builder.CloseComponent();
                  }
                  __builder.OpenElement(575, "div");

                  __builder.AddAttribute(576, "class", "hexe-selectable-list-item hexe-ripple hexe-typography hexe-typography-body2 px-12 py-4");
                  // A click runs OnContextMenuItemClickAsync for the action captured by this loop
                  // pass. The call is wrapped in AsNonRenderingEventHandler.
                  __builder.AddAttribute(577, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, AsNonRenderingEventHandler<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(async delegate
                  {
                     await OnContextMenuItemClickAsync(action);
                  }))
                  );

                  // Stopping propagation keeps a menu click from also reaching the planner's own
                  // handlers on elements further up.
                  __builder.AddEventStopPropagationAttribute(578, "onclick", true);
                  if (!action.Icon.IsEmpty)
                  {
                     __builder.OpenComponent<HexeIcon>(579);

                     __builder.AddComponentParameter(580, "Icon", (object)(action.Icon));
                     __builder.AddComponentParameter(581, "Size", (object)(
HexeIconSizeType.Small
                     ));
                     __builder.CloseComponent();
                  }
                  __builder.AddContent(582, action.Name);
                  __builder.CloseElement();
               }
               __builder.CloseElement();
               __builder.CloseElement();
            }
            else if (_highlightedItem is not null)
            {
               // The item tooltip is produced only when ItemTooltipContent is set and the
               // highlighted render item wraps a TItem. The fragment receives the highlighted date
               // and that item.
               if (ItemTooltipContent is not null && _highlightedItem.RenderItem is RenderItemElementBase<TItem> renderItem)
               {
                  __builder.OpenElement(583, "div");

                  __builder.AddAttribute(584, "class", "hexe-planner-tooltip");
                  __builder.AddContent(585, ItemTooltipContent(new HexePlannerEventArguments<TItem>
                  {
                     Date = _highlightedItem.Date,
                     Item = renderItem.Item
                  }));
                  __builder.CloseElement();
               }
               else if (_highlightedItem.RenderItem is RenderItemDisabledPeriod<TRowIdentifier> renderDisablePeriod)
               {
                  __builder.OpenElement(586, "div");

                  __builder.AddAttribute(587, "class", "hexe-planner-tooltip");
                  __builder.OpenElement(588, "div");

                  __builder.AddAttribute(589, "class", "d-flex flex-column");
                  __builder.OpenElement(590, "span");

                  __builder.AddAttribute(591, "style", "font-weight: 600; font-size: 16px");
                  __builder.AddContent(592, renderDisablePeriod.DisabledPeriod.DisabledTitle);
                  __builder.CloseElement();
                  __builder.AddMarkupContent(593, "\r\n\r\n                            ");
                  __builder.OpenElement(594, "span");

                  __builder.AddAttribute(595, "class", "mt-4");
                  __builder.AddAttribute(596, "style", "font-weight: 500");
                  __builder.AddContent(597, renderDisablePeriod.DisabledPeriod.DisabledDescription);
                  __builder.CloseElement();
                  __builder.AddMarkupContent(598, "\r\n                            ");
                  __builder.OpenElement(599, "span");

                  __builder.AddContent(600, _applicationConfiguration.FormatDateRange(renderDisablePeriod.DisabledPeriod.Period.ToDateRange(), DateRangeDaysCountFormatType.IncludedEndDate));
                  __builder.CloseElement();
                  if (!string.IsNullOrWhiteSpace(renderDisablePeriod.DisabledPeriod.DisabledNotes))
                  {
                     __builder.OpenElement(601, "div");

                     __builder.AddAttribute(602, "class", "d-flex flex-column mt-12");
                     __builder.AddMarkupContent(603, "<small>Note:</small>\r\n                                    ");
                     __builder.AddContent(604, renderDisablePeriod.DisabledPeriod.DisabledNotes);
                     __builder.CloseElement();
                  }
                  __builder.CloseElement();
                  __builder.CloseElement();
               }
            }
            else if (_highlightedDate is not null)
            {
               __builder.OpenElement(605, "div");

               __builder.AddAttribute(606, "class", "hexe-planner-tooltip");
               __builder.AddAttribute(607, "style", "border-radius: 14px");
               // The null-forgiving operator performs no check. HeaderTooltipContent must be
               // non-null whenever _highlightedDate is set, or this call throws.
               __builder.AddContent(608, HeaderTooltipContent!(_highlightedDate));
               __builder.CloseElement();
            }
         }
         __builder.CloseElement();
         __builder.CloseElement();
      }
   }
}
