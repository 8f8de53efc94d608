/*
 * Builds the datatable's markup by hand on a RenderTreeBuilder: a root div with the toolbar, a
 * hidden input that takes keyboard focus, a header row, a HexeVirtualize body, fixed footer rows
 * and a bottom bar. The body's item template sends each row, by its type, to one of three row
 * wrappers, which call the content fragments that UpdateRowRenderers stores in
 * _renderRowHeaderContent, _renderRowItemContent and _renderRowFooterContent. Header, item,
 * placeholder and footer rows emit their cells in one order (drag slot, selection slot, one cell
 * per rendered column, actions slot where present), with widths from shared CSS variables, so
 * cells line up vertically.
 */
using Telvevan.Common.Models;
using Telvevan.Components.Buttons;
using Telvevan.Components.DropdownMenus;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Inputs;
using Telvevan.Components.Progress;
using Telvevan.Components.Tooltips;
using Telvevan.Components.Typography;
using Telvevan.Components.Virtualization;
using Telvevan.MVVM.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.Datatable;

public partial class HexeDatatable<TIdentifier, TItem, TFilters>
{
    /// <summary>
    /// The sequence numbers are fixed per call site, as Blazor diffs require; reusing or
    /// reordering them breaks diffing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // _tableElementId is the id the code-behind passes to HexeJsInterops and uses in its
        // header-width selector, so this root element has to keep it.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", _tableElementId);
        builder.AddAttribute(2, "class", "hexe-datatable");
        // The root style holds _columnWidthCSSVariables, which defines the CSS variables that
        // every header, row, placeholder and footer cell reads through width:var(...);
        // OnHeaderColumnsResize only rebuilds this string to change widths.
        builder.AddAttribute(3, "style", _columnWidthCSSVariables);
        // Running ToolbarContent during this render also refreshes _isToolbarVisible, which
        // UpdateVisibleTableRowCount reads to subtract the toolbar height from the measured space.
        builder.AddContent(4, ToolbarContent);
        builder.AddMarkupContent(5, "\r\n\r\n    ");

        //Hidden input that receives the keyboard focus of the table
        builder.OpenElement(6, "input");
        // Zero size and zero opacity keep the input invisible while it can still hold focus; all
        // table keyboard handling (moving, toggling, confirming) arrives through its onkeydown.
        builder.AddAttribute(7, "style", "width:0px; height:0px; opacity:0; overflow:hidden; display:inherit;");
        builder.AddAttribute(8, "tabindex", TabIndex);
        // These handlers request their own renders: OnKeyDownInternalAsync ends with
        // RequireRender, and OnFocus and OnBlur call ForceRender.
        builder.AddAttribute(9, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, EventHelper.AsNonRenderingEventHandler<KeyboardEventArgs>(OnKeyDownInternalAsync)));
        builder.AddAttribute(10, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, EventHelper.AsNonRenderingEventHandler(OnFocus)));
        builder.AddAttribute(11, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, EventHelper.AsNonRenderingEventHandler(OnBlur)));
        builder.CloseElement();
        builder.AddMarkupContent(12, "\r\n\r\n    ");

        builder.OpenElement(13, "div");
        // The focused class follows _hasFocus, which OnFocus and OnBlur set; without focus the
        // null concatenates to nothing and leaves a trailing space.
        builder.AddAttribute(14, "class", "hexe-datatable-container " + (_hasFocus ? "focused" : null));

        //Header
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "hexe-datatable-header");
        // This empty cell stands in for the drag-indicator column that ordering adds to every row,
        // keeping header cells aligned with row cells.
        if (Configuration.AllowOrdering)
        {
            builder.AddMarkupContent(17, @"<div class=""hexe-datatable-header-cell empty""></div>");
        }

        if (Configuration.AllowMultiSelection)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "hexe-datatable-header-cell selection");
            // The select-all box appears only once the provider is ready, has rows and select-all
            // is not disabled; otherwise the selection cell is still emitted empty so the header
            // keeps its width.
            if (ItemsProvider.IsReady && ItemsProvider.RowsCount > 0 && !Configuration.DisableMultiselectionAll)
            {
                builder.OpenComponent<HexeTriStateCheckBox>(20);
                // _allItemsCheckState is recomputed from the selection counts in
                // MultiselectionManager_OnRenderRequired and set directly by
                // OnAllItemsCheckStateChange when this box changes.
                builder.AddComponentParameter(21, "State", _allItemsCheckState.Get());
                builder.AddComponentParameter(22, "StateChanged", EventCallback.Factory.Create<HexeTriStateValue>(this, OnAllItemsCheckStateChange));
                // TabIndex -1 keeps the checkbox out of the tab order, leaving keyboard focus to
                // the hidden input.
                builder.AddComponentParameter(23, "TabIndex", -1);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        // Only the visible columns in _columnsToRender, in display order, get a header cell; the
        // key on column.Id lets Blazor move cells instead of rebuilding them when columns are
        // reordered, shown or hidden.
        foreach (HexeDatatableColumnDefinition<TItem> column in _columnsToRender)
        {
            builder.OpenElement(24, "div");
            // data-column-id carries the same integer id that the IDatatableInterops resize and
            // click callbacks receive.
            builder.AddAttribute(25, "data-column-id", column.Id);
            builder.AddAttribute(26, "class", column.GetCssClasses(true));
            builder.AddAttribute(27, "style", "width:var(" + column.CssColumnWidthVariable + ");");
            builder.SetKey(column.Id);

            builder.OpenComponent<HexeTooltip>(28);
            builder.AddComponentParameter(29, "Delay", 500);
            // The title is used both as the tooltip text and as the visible label inside the
            // tooltip.
            builder.AddComponentParameter(30, "Text", column.Title);
            builder.AddComponentParameter(31, "Class", "hexe-typography-ellipsis");
            builder.AddAttribute(32, "ChildContent", (RenderFragment)((builder2) =>
            {
                builder2.AddContent(0, column.Title);
            }));
            builder.CloseComponent();

            if (column.IsOrderable)
            {
                (string orderCssClass, int? orderIndex) = GetColumnOrderData(column);

                // GetColumnOrderData yields order-indicator plus hide when the column is not in
                // ItemsProvider.OrderBy, plus asc when ascending, and no suffix when descending;
                // orderIndex is the column's zero-based position in that list.
                builder.OpenElement(33, "div");
                builder.AddAttribute(34, "class", orderCssClass);
                if (orderIndex is not null)
                {
                    builder.OpenElement(35, "span");
                    builder.AddAttribute(36, "class", "order-index");
                    // The priority is shown one-based: a column second in ItemsProvider.OrderBy
                    // has index 1 and displays 2.
                    builder.AddContent(37, orderIndex.Value + 1);
                    builder.CloseElement();
                }

                builder.OpenComponent<HexeIcon>(38);
                builder.AddComponentParameter(39, "Icon", new HexeIconName(HexeWellKnownIconType.ArrowUpwardAlt));
                builder.AddComponentParameter(40, "Variant", HexeIconVariantType.Outlined);
                builder.AddComponentParameter(41, "Size", HexeIconSizeType.ExtraSmall);
                builder.AddComponentParameter(42, "Class", "order-icon");
                builder.CloseComponent();
                builder.CloseElement();
            }

            // Every column header ends with a resize-handle div.
            builder.AddMarkupContent(43, @"<div class=""resize-handle""></div>");
            builder.CloseElement();
        }

        if (Configuration.RowActions.Count > 0)
        {
            // The spacer uses the same width formula as AddRenderRowItemActions, so the header
            // stays aligned with the actions cell of each row.
            int actionsWidthPixels = DatatableHelper.GetRowActionsColumnWidth(Configuration.RowActions.Count);
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "hexe-datatable-header-cell empty");
            builder.AddAttribute(46, "style", "width:" + actionsWidthPixels + "px;");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(47, "\r\n\r\n        ");

        //Body
        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "d-flex");

        // Height is _availableHeight, which UpdateVisibleTableRowCount always sets to
        // _itemsPerPage times DatatableHelper.ROW_HEIGHT, so the viewport holds a whole number of
        // rows; PlaceholderCount uses the same page size.
        builder.OpenComponent<HexeVirtualize<HexeDatatableRenderRow<TItem>>>(50);
        builder.AddComponentParameter(51, "Name", Name);
        builder.AddComponentParameter(52, "Height", _availableHeight);
        builder.AddComponentParameter(53, "ItemHeight", DatatableHelper.ROW_HEIGHT);
        // The same provider object feeds the virtualizer, so header, item and footer render rows
        // all come from ItemsProvider.
        builder.AddComponentParameter(54, "ItemsProvider", (HexeVirtualizeItemsProvider<HexeDatatableRenderRow<TItem>>)ItemsProvider);
        builder.AddComponentParameter(55, "Overscan", OVERSCAN);
        builder.AddComponentParameter(56, "PlaceholderCount", _itemsPerPage);
        // With a ready provider and no rows the virtualizer is hidden rather than left out, so the
        // component and the _virtualizeRef captured below remain while the no-data panel shows.
        builder.AddComponentParameter(57, "Style", ItemsProvider.IsReady && ItemsProvider.RowsCount == 0 ? "display:none;" : null);
        builder.AddAttribute(58, "ItemContent", (RenderFragment<HexeDatatableRenderRow<TItem>>)(row => (builder2) =>
        {
            // Each row type has its own sequence number, so a slot whose row changes type is
            // diffed as different content; a row of any other type renders nothing.
            switch (row.Type)
            {
                case HexeDatatableRenderRowType.Header:
                    builder2.AddContent(0, _renderRowHeader(row));
                    break;
                case HexeDatatableRenderRowType.Item:
                    builder2.AddContent(1, _renderRowItem(row));
                    break;
                case HexeDatatableRenderRowType.Footer:
                    builder2.AddContent(2, _renderRowFooter(row));
                    break;
            }
        }));
        builder.AddAttribute(59, "PlaceholderContent", (RenderFragment<(string Key, int Index)>)(context => (builder2) =>
        {
            // The 40 skeleton-width sets are reused in turn: placeholder index 45 reads slot 5.
            // UpdateColumnsToRender refills the cache whenever the rendered columns change.
            Dictionary<int, string> skeletonWidths = _placeholderRowsSkeletonWidthsCache[context.Index % 40];

            builder2.OpenElement(0, "div");
            builder2.AddAttribute(1, "class", "hexe-datatable-row placeholder");
            builder2.SetKey(context.Key);
            // The placeholder mirrors an item row's leading cells, left empty, so skeletons sit
            // under the same columns.
            if (Configuration.AllowOrdering)
            {
                builder2.AddMarkupContent(2, @"<div class=""hexe-datatable-cell drag-indicator""></div>");
            }

            if (Configuration.AllowMultiSelection)
            {
                builder2.AddMarkupContent(3, @"<div class=""hexe-datatable-cell selection""></div>");
            }

            foreach (HexeDatatableColumnDefinition<TItem> column in _columnsToRender)
            {
                // A column missing from the cached set falls back to a 20% skeleton bar.
                string skeletonWidth = skeletonWidths.GetValueOrDefault(column.Id) ?? "20%";

                builder2.OpenElement(4, "div");
                builder2.AddAttribute(5, "class", "hexe-datatable-cell hexe-skeleton");
                // NoGrow columns add flex-grow:0; for other columns the null concatenates to
                // nothing.
                builder2.AddAttribute(6, "style", "width:var(" + column.CssColumnWidthVariable + "); " + (column.NoGrow ? "flex-grow:0;" : null));
                builder2.SetKey(column.Id);
                builder2.OpenElement(7, "div");
                builder2.AddAttribute(8, "class", "p-4 full-width");
                builder2.OpenElement(9, "span");
                builder2.AddAttribute(10, "class", "d-block hexe-skeleton-layout");
                builder2.AddAttribute(11, "style", "width:" + skeletonWidth + "; height:15px;");
                builder2.CloseElement();
                builder2.CloseElement();
                builder2.CloseElement();
            }

            if (Configuration.RowActions.Count > 0)
            {
                int actionsWidthPixels = DatatableHelper.GetRowActionsColumnWidth(Configuration.RowActions.Count);
                builder2.OpenElement(12, "div");
                builder2.AddAttribute(13, "class", "hexe-datatable-cell empty");
                builder2.AddAttribute(14, "style", "width:" + actionsWidthPixels + "px;");
                builder2.CloseElement();
            }

            builder2.CloseElement();
        }));
        // _virtualizeRef is only assigned by this capture, so it exists from the first render on;
        // the code-behind then reads its element ids, visible range and ForceRender.
        builder.AddComponentReferenceCapture(60, value => _virtualizeRef = (HexeVirtualize<HexeDatatableRenderRow<TItem>>)value);
        builder.CloseComponent();

        // The no-data panel takes the height the rows would have had, so the table keeps its size
        // when empty.
        if (ItemsProvider.IsReady && ItemsProvider.RowsCount == 0)
        {
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "hexe-datatable-no-items-container");
            builder.AddAttribute(63, "style", "height:" + _availableHeight + "px;");
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "hexe-datatable-no-items-content");
            builder.OpenComponent<HexeIcon>(66);
            builder.AddComponentParameter(67, "Icon", new HexeIconName(HexeWellKnownIconType.Inbox));
            builder.AddComponentParameter(68, "Size", HexeIconSizeType.Small);
            builder.CloseComponent();
            builder.AddMarkupContent(69, "\r\n                        ");
            builder.OpenElement(70, "span");
            builder.AddAttribute(71, "style", "font-size:1rem;");
            builder.AddAttribute(72, "class", "ml-4");
            builder.AddContent(73, (string)_stringLocalizer["NoData"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        //Scroll scrubber
        builder.OpenElement(74, "div");
        builder.AddAttribute(75, "id", _scrollScrubberElementId);
        builder.AddAttribute(76, "class", "hexe-datatable-scroll-scrubber");
        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "hexe-datatable-scroll-scrubber-container");
        // When no scrubber is needed the container is hidden, while the list below still renders
        // whatever points UpdateScrollScrubberAsync built last.
        builder.AddAttribute(79, "style", !_showScrollScrubber ? "display:none;" : null);
        // The first marker starts labelled 1, the first page.
        builder.AddMarkupContent(80, "<div class=\"hexe-datatable-scroll-scrubber-marker\"><div class=\"hexe-datatable-scroll-scrubber-marker-label\">1</div></div>\r\n\r\n                    ");
        builder.OpenElement(81, "ul");
        builder.AddAttribute(82, "class", "hexe-datatable-scroll-scrubber-points");
        // One point per page from _scrollScrubberPagePoints, keyed by page number; TopPosition
        // already includes its px unit, and points collapsed by UpdateScrollScrubberAsync stay in
        // the DOM with display none.
        for (int i = 0; i < _scrollScrubberPagePoints.Count; i++)
        {
            DatatableScrollScrubberPagePoint pagePoint = _scrollScrubberPagePoints[i];

            builder.OpenElement(83, "li");
            builder.AddAttribute(84, "data-value", pagePoint.Number);
            builder.AddAttribute(85, "class", "hexe-datatable-scroll-scrubber-point " + (pagePoint.Type == DatatableScrollScrubberPagePointType.Primary ? "primary" : "secondary"));
            builder.AddAttribute(86, "style", "top:" + pagePoint.TopPosition + "; display: " + (pagePoint.IsVisible ? "block" : "none"));
            builder.SetKey(pagePoint.Number);
            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "hexe-datatable-scroll-scrubber-point-label");
            builder.AddContent(89, pagePoint.Number);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.AddMarkupContent(90, "\r\n\r\n        ");

        //Footer
        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "hexe-datatable-footer");
        // These footer rows sit outside the virtualizer; each is built from a render row created
        // here with ItemsProvider.Summary and the footer index, and goes through the same
        // _renderRowFooterContent fragment as the virtualized footer rows.
        for (int footerRowIndex = 0; footerRowIndex < _footerRowsToRender.Count; footerRowIndex++)
        {
            builder.OpenElement(93, "div");
            builder.AddAttribute(94, "class", "hexe-datatable-row");
            builder.AddContent(95, _renderRowFooterContent(new HexeDatatableRenderRow<TItem>(0, (string?)null, ItemsProvider.Summary, footerRowIndex)));
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(96, "\r\n\r\n        ");

        //Bottom bar
        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "class", "hexe-datatable-bottombar");
        // The item count appears only once the provider is ready.
        if (ItemsProvider.IsReady)
        {
            builder.OpenElement(99, "div");
            builder.AddAttribute(100, "class", "hexe-datatable-bottombar-info");
            builder.OpenComponent<HexeText>(101);
            builder.AddComponentParameter(102, "Type", HexeTextType.Body2);
            builder.AddComponentParameter(103, "Class", "hexe-typography-ellipsis");
            builder.AddAttribute(104, "ChildContent", (RenderFragment)((builder2) =>
            {
                builder2.AddContent(0, BottombarInformationContent);
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        if (Configuration.AllowMultiSelection)
        {
            builder.OpenElement(105, "div");
            // The multiselection bar gets the visible class when at least one item is checked or
            // select-all has set ForceAllItemToCheckedState.
            builder.AddAttribute(106, "class", "hexe-datatable-bottombar-multiselection " + (_multiselectionManager.SelectedItemsCount > 0 || _multiselectionManager.ForceAllItemToCheckedState ? "visible" : null));

            // The calculator button is offered only when UpdateColumnsToRender found a rendered
            // number column with a Value function; it switches between the totals view and the
            // actions view, and its tooltip, position and color follow
            // _areMultiselectionTotalAmountsVisible.
            if (_areTotalAmountsToComputeOnMultiselection)
            {
                builder.OpenComponent<HexeTooltip>(107);
                builder.AddComponentParameter(108, "Text", _areMultiselectionTotalAmountsVisible ? "Mostra azioni" : "Mostra totali");
                builder.AddAttribute(109, "ChildContent", (RenderFragment)((builder2) =>
                {
                    builder2.OpenComponent<HexeIconButton>(0);
                    builder2.AddComponentParameter(1, "Icon", new HexeIconName(HexeWellKnownIconType.Calculate));
                    builder2.AddComponentParameter(2, "Class", "mx-4 p-0");
                    builder2.AddComponentParameter(3, "Style", _areMultiselectionTotalAmountsVisible ? "position:absolute; top:7px;" : string.Empty);
                    builder2.AddComponentParameter(4, "Color", _areMultiselectionTotalAmountsVisible ? ButtonColor.Neutral : ButtonColor.Primary);
                    builder2.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(ToggleMultiselectionMode)));
                    builder2.CloseComponent();
                }));
                builder.CloseComponent();
            }

            builder.OpenElement(110, "div");
            builder.AddAttribute(111, "class", "hexe-datatable-bottombar-info");
            // The totals view mirrors a data row: empty drag and selection slots, one cell per
            // rendered column, then a spacer; the enclosing check already requires
            // AllowMultiSelection, so the selection slot always appears here.
            if (_areMultiselectionTotalAmountsVisible)
            {
                if (Configuration.AllowOrdering)
                {
                    builder.AddMarkupContent(112, @"<div class=""hexe-datatable-cell drag-indicator""></div>");
                }

                if (Configuration.AllowMultiSelection)
                {
                    builder.AddMarkupContent(113, @"<div class=""hexe-datatable-cell selection""></div>");
                }

                foreach (HexeDatatableColumnDefinition<TItem> column in _columnsToRender)
                {
                    builder.OpenElement(114, "div");
                    builder.AddAttribute(115, "class", column.GetCssClasses(false));
                    builder.AddAttribute(116, "style", "width:var(" + column.CssColumnWidthVariable + ");");
                    builder.SetKey(column.Id);
                    builder.OpenElement(117, "div");
                    builder.AddAttribute(118, "class", "hexe-typography-ellipsis p-4");
                    // Only columns with an entry in _columnsToRenderTotalAmounts show an amount,
                    // formatted as currency; OnItemRowCheckChange fills the entries and
                    // OnAllItemsCheckStateChange empties them.
                    if (_columnsToRenderTotalAmounts.TryGetValue(column.Id, out decimal totalAmount))
                    {
                        builder.AddContent(119, _applicationConfiguration.FormatCurrency(totalAmount, null, false, null));
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.OpenElement(120, "div");
                builder.AddAttribute(121, "class", "hexe-datatable-cell empty");
                // This spacer is SCROLL_SCRUBBER_WIDTH (25 px) wide, not the row-actions width
                // used in the rows.
                builder.AddAttribute(122, "style", "width:" + SCROLL_SCRUBBER_WIDTH + "px;");
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<HexeText>(123);
                builder.AddComponentParameter(124, "Type", HexeTextType.Body2);
                builder.AddComponentParameter(125, "Class", "hexe-typography-ellipsis mt-2");
                builder.AddAttribute(126, "ChildContent", (RenderFragment)((builder2) =>
                {
                    // A partial selection, e.g. 3 of 10 items, writes the count text; a full
                    // selection (10 of 10) or the forced select-all state writes the fixed text;
                    // any other case writes nothing.
                    if (_multiselectionManager.SelectedItemsCount > 0 && _multiselectionManager.SelectedItemsCount < ItemsProvider.ItemsCount)
                    {
                        builder2.AddContent(0, $"{_multiselectionManager.SelectedItemsCount} elementi selezionati");
                    }
                    else if (_multiselectionManager.ForceAllItemToCheckedState || _multiselectionManager.SelectedItemsCount == ItemsProvider.ItemsCount)
                    {
                        builder2.AddContent(1, "Tutti gli elementi sono stati selezionati");
                    }
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();

            if (!_areMultiselectionTotalAmountsVisible)
            {
                builder.OpenElement(127, "div");
                builder.AddAttribute(128, "class", "hexe-datatable-bottombar-multiselection-actions ml-8 mr-4");
                // One button per configured multiselection action, each running through
                // InvokeMultiselectionActionAsync with the current selection.
                foreach (HexeDatatableMultiselectionAction<TItem> multiselectionAction in Configuration.MultiselectionActions)
                {
                    builder.OpenComponent<HexeButton>(129);
                    builder.AddComponentParameter(130, "Color", multiselectionAction.Color);
                    builder.AddComponentParameter(131, "Variant", ButtonVariant.Filled);
                    builder.AddComponentParameter(132, "ShowLoading", multiselectionAction.IsInProgress);
                    // A button is disabled while its own action runs or when IsDisabled returns
                    // true; a null IsDisabled leaves it enabled.
                    builder.AddComponentParameter(133, "Disabled", multiselectionAction.IsDisabled?.Invoke() is true || multiselectionAction.IsInProgress);
                    builder.AddComponentParameter(134, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => InvokeMultiselectionActionAsync(multiselectionAction))));
                    builder.AddAttribute(135, "ChildContent", (RenderFragment)((builder2) =>
                    {
                        builder2.AddContent(0, multiselectionAction.Description);
                    }));
                    builder.CloseComponent();
                }
                builder.CloseElement();
            }

            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Group header rows get the highlighted class whenever their ItemIndex matches
    /// _highlightedListItemIndex, focus or not; item rows also need _hasFocus.
    /// </summary>
    private RenderFragment<HexeDatatableRenderRow<TItem>> _renderRowHeader => (row =>
        (builder) =>
        {
            string? cssClass = null;
            if (row.ItemIndex == _highlightedListItemIndex)
            {
                cssClass = "highlighted";
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "hexe-datatable-row group-header " + cssClass);
            builder.AddContent(2, _renderRowHeaderContent(row));
            builder.CloseElement();
        });

    private RenderFragment<HexeDatatableRenderRow<TItem>> _renderRowItem => (row =>
        (builder) =>
        {
            // One StringBuilder serves every item row; it is cleared first and turned into a
            // string before the element is written, so each row starts from an empty class list.
            _renderRowItemClassBuilder.Clear().Append("hexe-datatable-row ");
            if (OnRowClick.HasDelegate)
            {
                _renderRowItemClassBuilder.Append("clickable-row ");
            }

            // Striping follows ItemIndex parity: indexes 0, 2 and 4 get the even class.
            if (row.ItemIndex % 2 == 0)
            {
                _renderRowItemClassBuilder.Append("even ");
            }

            // A row counts as selected when it equals the single selected item by the
            // IIdentificable comparer or when the multiselection manager has it checked.
            if (IIdentificableEqualityComparer<TIdentifier, TItem>.Default.Equals((TItem?)_selectedItem, row.Item!) ||
                _multiselectionManager.IsItemChecked(row.Item!))
            {
                _renderRowItemClassBuilder.Append("selected ");
            }

            if (_hasFocus && row.ItemIndex == _highlightedListItemIndex)
            {
                _renderRowItemClassBuilder.Append("highlighted ");
            }

            // _handleObsolete is true only when TItem implements IObsoleteEntity, which keeps this
            // cast valid.
            if (_handleObsolete && row.Item is not null && ((MVVM.Abstractions.IObsoleteEntity)row.Item).IsObsolete())
            {
                _renderRowItemClassBuilder.Append("hexe-obsolete ");
            }

            // A caller-supplied RowClass string is appended last, after the built-in classes.
            if (RowClass is not null)
            {
                _renderRowItemClassBuilder.Append(RowClass(row.Item!));
                _renderRowItemClassBuilder.Append(' ');
            }

            builder.OpenElement(0, "div");
            // The id ends in the row's RenderId; HighlightItemAsync scrolls to the virtualizer's
            // wrapper element whose id ends in the same RenderId.
            builder.AddAttribute(1, "id", "hexe-datatable-row-" + row.RenderId);
            builder.AddAttribute(2, "class", _renderRowItemClassBuilder.ToString());
            builder.AddAttribute(3, "style", RowStyle?.Invoke(row.Item!));
            // Every item row wires onclick, but OnRowClickInternalAsync returns at once when
            // OnRowClick has no delegate, so rows then neither select nor call back.
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler(() => OnRowClickInternalAsync(row))));
            builder.AddContent(5, _renderRowItemContent(row));
            builder.CloseElement();
        });

    private RenderFragment<HexeDatatableRenderRow<TItem>> _renderRowFooter => (row =>
        (builder) =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "hexe-datatable-row group-footer");
            builder.AddContent(2, _renderRowFooterContent(row));
            builder.CloseElement();
        });

    //Header templates
    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowHeaderContentOrderingMultiselection => (row
        => (builder) =>
    {
        // Header content variants emit the drag slot, then the group checkbox, then the label, in
        // the cell order of item rows; UpdateRowRenderers picks one of the four by AllowOrdering
        // and AllowMultiSelection, and none of them adds a row-actions slot.
        AddRenderRowHeaderDragHandlerSpace(builder);
        AddRenderRowHeaderCheckbox(builder, row);
        AddRenderRowHeader(builder, row);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowHeaderContentOrdering => (row
        => (builder) =>
    {
        AddRenderRowHeaderDragHandlerSpace(builder);
        AddRenderRowHeader(builder, row);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowHeaderContentMultiselection => (
        row => (builder) =>
        {
            AddRenderRowHeaderCheckbox(builder, row);
            AddRenderRowHeader(builder, row);
        });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowHeaderContentOnly => (row =>
        (builder) =>
        {
            AddRenderRowHeader(builder, row);
        });

    /// <summary>
    /// Header rows reserve the drag column with an empty cell instead of a drag icon.
    /// </summary>
    private void AddRenderRowHeaderDragHandlerSpace(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, @"<div class=""hexe-datatable-cell empty""></div>");
    }

    /// <summary>
    /// The group checkbox shows the manager's tri-state for the items under this header; a change
    /// goes to OnHeaderRowCheckChange, which checks or unchecks those items together.
    /// </summary>
    private void AddRenderRowHeaderCheckbox(RenderTreeBuilder builder, HexeDatatableRenderRow<TItem> row)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "hexe-datatable-cell selection");
        builder.OpenComponent<HexeTriStateCheckBox>(2);
        builder.AddComponentParameter(3, "State", _multiselectionManager.GetHeaderRowCheckStatus(row));
        builder.AddComponentParameter(4, "StateChanged",
            EventCallback.Factory.Create<HexeTriStateValue>(this, EventHelper.AsNonRenderingEventHandler<HexeTriStateValue>(value => OnHeaderRowCheckChange(row, value))));
        builder.AddComponentParameter(5, "TabIndex", -1);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Group labels indent 6 px plus 10 px per level: level 0 gives 6 px, level 2 gives 26 px.
    /// </summary>
    private void AddRenderRowHeader(RenderTreeBuilder builder, HexeDatatableRenderRow<TItem> row)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "style", "padding-left:" + (6 + (10 * row.Level)) + "px");
        builder.AddContent(2, row.Text);
        builder.CloseElement();
    }

    //Row item templates
    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowItemContentOrderingMultiselectionActions => (row
        => (builder) =>
    {
        // Item content variants emit, when enabled, the drag handle, checkbox, column cells and
        // actions cell in that order, the order the header row and footer variants use;
        // UpdateRowRenderers selects one of the eight by ordering, multiselection and whether
        // RowActions is empty.
        AddRenderRowItemDragHandler(builder);
        AddRenderRowItemCheckbox(builder, row);
        AddRenderRowItemColumns(builder, row);
        AddRenderRowItemActions(builder, row);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowItemContentOrderingMultiselection => (row
        => (builder) =>
    {
        AddRenderRowItemDragHandler(builder);
        AddRenderRowItemCheckbox(builder, row);
        AddRenderRowItemColumns(builder, row);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowItemContentOrderingActions => (row => (builder) =>
    {
        AddRenderRowItemDragHandler(builder);
        AddRenderRowItemColumns(builder, row);
        AddRenderRowItemActions(builder, row);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowItemContentOrdering => (row => (builder) =>
    {
        AddRenderRowItemDragHandler(builder);
        AddRenderRowItemColumns(builder, row);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowItemContentMultiselectionActions => (row => (builder) =>
    {
        AddRenderRowItemCheckbox(builder, row);
        AddRenderRowItemColumns(builder, row);
        AddRenderRowItemActions(builder, row);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowItemContentMultiselection => (row => (builder) =>
    {
        AddRenderRowItemCheckbox(builder, row);
        AddRenderRowItemColumns(builder, row);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowItemContentActions => (row => (builder) =>
    {
        AddRenderRowItemColumns(builder, row);
        AddRenderRowItemActions(builder, row);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowItemContentOnly => (row => (builder) =>
    {
        AddRenderRowItemColumns(builder, row);
    });

    /// <summary>
    /// Ordering rows show a drag icon in their first cell.
    /// </summary>
    private void AddRenderRowItemDragHandler(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "hexe-datatable-cell drag-indicator");
        builder.OpenComponent<HexeIcon>(2);
        builder.AddComponentParameter(3, "Icon", new HexeIconName(HexeWellKnownIconType.DragIndicator));
        builder.AddComponentParameter(4, "Size", HexeIconSizeType.ExtraSmall);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// The checkbox is plain markup; its checked class, checked attribute and icon all come from
    /// one IsItemChecked call for this row's item.
    /// </summary>
    private void AddRenderRowItemCheckbox(RenderTreeBuilder builder, HexeDatatableRenderRow<TItem> row)
    {
        bool isItemChecked = _multiselectionManager.IsItemChecked(row.Item!);
        HexeWellKnownIconType itemIcon = isItemChecked ? HexeWellKnownIconType.CheckBox : HexeWellKnownIconType.CheckBoxOutlineBlank;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "hexe-datatable-cell selection");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "hexe-checkbox " + (isItemChecked ? "checked" : null));
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "hexe-checkbox-check");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "hexe-ripple");
        builder.OpenElement(8, "input");
        builder.AddAttribute(9, "type", "checkbox");
        builder.AddAttribute(10, "class", "hexe-checkbox-input");
        builder.AddAttribute(11, "tabindex", "-1");
        builder.AddAttribute(12, "checked", isItemChecked);
        // The change value is read as a bool, with null taken as unchecked, and forwarded to
        // OnItemRowCheckChange.
        builder.AddAttribute(13, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, EventHelper.AsNonRenderingEventHandler<ChangeEventArgs>(value => OnItemRowCheckChange(row, ((bool?)value.Value).GetValueOrDefault()))));
        // Stopping click propagation keeps a checkbox click from also reaching the row's onclick
        // and OnRowClickInternalAsync.
        builder.AddEventStopPropagationAttribute(14, "onclick", true);
        builder.CloseElement();

        builder.AddMarkupContent(15, "\r\n\r\n                        ");

        builder.OpenComponent<HexeIcon>(16);
        builder.AddComponentParameter(17, "Icon", new HexeIconName(itemIcon));
        builder.CloseComponent();

        builder.CloseElement();

        builder.AddMarkupContent(18, "\r\n\r\n                    <div class=\"hexe-non-input-focus-feedback\"></div>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Only the first column is indented for nested rows, by 10 px per level: level 2 gives
    /// padding-left:20px ahead of the width; cells are keyed by column id as in the header.
    /// </summary>
    private void AddRenderRowItemColumns(RenderTreeBuilder builder, HexeDatatableRenderRow<TItem> row)
    {
        for (int i = 0; i < _columnsToRender.Count; i++)
        {
            HexeDatatableColumnDefinition<TItem> column = _columnsToRender[i];

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", column.GetCssClasses(false));
            builder.AddAttribute(2, "style", ((i == 0 && row.Level > 0) ? $"padding-left:{10 * row.Level}px; " : null) + "width:var(" + column.CssColumnWidthVariable + ");");
            builder.SetKey(column.Id);
            builder.AddContent(3, column.RenderContent(row.Item!));
            builder.CloseElement();
        }
    }

    /// <summary>
    /// The actions cell is fixed to the width for the full RowActions count, even when some actions
    /// are hidden for this item, so it lines up with the header spacer.
    /// </summary>
    private void AddRenderRowItemActions(RenderTreeBuilder builder, HexeDatatableRenderRow<TItem> row)
    {
        int actionsWidthPixels = DatatableHelper.GetRowActionsColumnWidth(Configuration.RowActions.Count);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", $"width:auto; min-width:{actionsWidthPixels}px; max-width:{actionsWidthPixels}px;");
        builder.AddAttribute(2, "class", "hexe-datatable-cell row-actions gap-x-4");
        // Up to three actions show as separate icon buttons; four or more collapse into a dropdown
        // opened by a more-options button.
        if (Configuration.RowActions.Count <= 3)
        {
            for (int i = 0; i < Configuration.RowActions.Count; i++)
            {
                HexeDatatableItemAction<TItem> action = Configuration.RowActions[i];

                // IsHidden is evaluated per item; a null IsHidden shows the action.
                if (action.IsHidden?.Invoke(row.Item!) is true)
                {
                    continue;
                }

                builder.OpenComponent<HexeTooltip>(0);
                builder.AddComponentParameter(1, "Text", action.Description);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)((builder2) =>
                {
                    builder2.OpenComponent<HexeIconButton>(0);
                    builder2.AddComponentParameter(1, "TabIndex", -1);
                    builder2.AddComponentParameter(2, "Icon", action.Icon);
                    builder2.AddComponentParameter(3, "Color", action.Color);
                    // The action receives this row's item.
                    builder2.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => action.Action.Invoke(row.Item!))));
                    builder2.CloseComponent();
                }));

                builder.CloseComponent();
            }
        }
        else
        {
            builder.OpenComponent<HexeDropdownMenu>(0);
            // The Reference fragment receives the menu itself, whose Toggle opens and closes it
            // from the trigger button.
            builder.AddAttribute(1, "Reference", (RenderFragment<HexeDropdownMenu>)((context) =>
            {
                return (builder2) =>
                {
                    builder2.OpenComponent<HexeIconButton>(0);
                    builder2.AddComponentParameter(1, "Icon", new HexeIconName(HexeWellKnownIconType.MoreVert));
                    builder2.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(context.Toggle)));
                    builder2.CloseComponent();
                };
            }));
            builder.AddAttribute(2, "Content", (RenderFragment)((builder2) =>
            {
                foreach (HexeDatatableItemAction<TItem> action in Configuration.RowActions)
                {
                    if (action.IsHidden?.Invoke(row.Item!) is true)
                    {
                        continue;
                    }

                    builder2.OpenComponent<HexeDropdownMenuItem>(0);
                    builder2.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => action.Action.Invoke(row.Item!))));
                    builder2.AddAttribute(2, "ChildContent", (RenderFragment)((builder3) =>
                    {
                        builder3.AddContent(0, action.Description);
                    }));
                    builder2.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    //Row footer templates
    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowFooterContentOrderingMultiselectionActions => (row
        => (builder) =>
    {
        // Footer content variants emit empty drag and selection slots, the footer cells and, when
        // RowActions is not empty, an actions spacer, so footer cells fall under the same columns
        // as item cells.
        AddRenderRowFooterDragHandlerSpace(builder);
        AddRenderRowFooterCheckboxSpace(builder);
        AddRenderRowFooter(builder, row);
        AddRenderRowFooterRowActionsSpace(builder);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowFooterContentOrderingMultiselection => (row
        => (builder) =>
    {
        AddRenderRowFooterDragHandlerSpace(builder);
        AddRenderRowFooterCheckboxSpace(builder);
        AddRenderRowFooter(builder, row);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowFooterContentOrderingActions => (row => (builder) =>
    {
        AddRenderRowFooterDragHandlerSpace(builder);
        AddRenderRowFooter(builder, row);
        AddRenderRowFooterRowActionsSpace(builder);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowFooterContentOrdering => (row => (builder) =>
    {
        AddRenderRowFooterDragHandlerSpace(builder);
        AddRenderRowFooter(builder, row);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowFooterContentMultiselectionActions => (row
        => (builder) =>
    {
        AddRenderRowFooterCheckboxSpace(builder);
        AddRenderRowFooter(builder, row);
        AddRenderRowFooterRowActionsSpace(builder);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowFooterContentMultiselection => (row =>
        (builder) =>
        {
            AddRenderRowFooterCheckboxSpace(builder);
            AddRenderRowFooter(builder, row);
        });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowFooterContentActions => (row => (builder) =>
    {
        AddRenderRowFooter(builder, row);
        AddRenderRowFooterRowActionsSpace(builder);
    });

    private RenderFragment<HexeDatatableRenderRow<TItem>> RenderRowFooterContentOnly => (row => (builder) =>
    {
        AddRenderRowFooter(builder, row);
    });

    private void AddRenderRowFooterDragHandlerSpace(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, @"<div class=""hexe-datatable-cell drag-indicator""></div>");
    }

    private void AddRenderRowFooterCheckboxSpace(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, @"<div class=""hexe-datatable-cell selection""></div>");
    }

    /// <summary>
    /// Builds one footer row from the colspan styles precomputed by UpdateColumnsToRender: a
    /// leading cell spanning from the first rendered column, then, for each rendered column with a
    /// footer column above it, a content cell and a right filler. With no precomputed styles
    /// nothing is written.
    /// </summary>
    private void AddRenderRowFooter(RenderTreeBuilder builder, HexeDatatableRenderRow<TItem> row)
    {
        if (_footerRowsColspans.Count == 0)
        {
            return;
        }

        // Footer render rows must carry FooterDefinitionIndex; it selects both the footer
        // definition and the colspan keys.
        int footerRowIndex = row.FooterDefinitionIndex!.Value;
        IHexeDatatableFooterRowDefinition footerRow = _footerRowsToRender[footerRowIndex];

        // Column key -1 marks the leading cell of each footer row.
        string leftColspanStyle = _footerRowsColspans[(footerRowIndex, -1, false)];

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "hexe-datatable-cell");
        builder.AddAttribute(2, "style", leftColspanStyle);

        builder.OpenElement(3, "span");
        builder.AddAttribute(4, "class", "hexe-typography-ellipsis p-4");
        if (!string.IsNullOrEmpty(row.Text))
        {
            // When the row has its own text, such as a group label Region A, the title follows it
            // as Region A - Total.
            builder.AddContent(5, row.Text + " - ");
        }
        builder.AddContent(6, footerRow.Title);
        builder.CloseElement();
        builder.CloseElement();

        foreach (var columnToRender in _columnsToRender)
        {
            IHexeDatatableFooterColumnDefinition? footerColumnDefinition = footerRow.ColumnDefinitions
                .FirstOrDefault(footerColumnDefinition => footerColumnDefinition.ShowAboveColumnId == columnToRender.Id);

            // Columns without a footer column above them get no cell here; their width is covered
            // by the spanning cell before them.
            if (footerColumnDefinition is not null)
            {
                string columnLeftColspanStyle = _footerRowsColspans[(footerRowIndex, columnToRender.Id, false)];
                string columnRightColspanStyle = _footerRowsColspans[(footerRowIndex, columnToRender.Id, true)];

                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", columnToRender.GetCssClasses(false));
                builder.AddAttribute(2, "style", columnLeftColspanStyle);
                builder.SetKey(columnToRender.Id);

                // The cell is emitted even before data arrives, keeping the layout; content
                // appears only once the provider is ready and a summary exists.
                if (ItemsProvider.IsReady && row.Summary is not null)
                {
                    builder.AddContent(3, footerColumnDefinition.RenderContent(row.Summary));
                }

                builder.CloseElement();

                // The right filler either spans the following columns or carries display:none when
                // GetFooterColumnRightColspanStyle found nothing to cover.
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "hexe-datatable-cell");
                builder.AddAttribute(2, "style", columnRightColspanStyle);
                builder.CloseElement();
            }
        }
    }

    /// <summary>
    /// Same width formula as the row actions cell, so footer rows line up with it.
    /// </summary>
    private void AddRenderRowFooterRowActionsSpace(RenderTreeBuilder builder)
    {
        int actionsWidthPixels = DatatableHelper.GetRowActionsColumnWidth(Configuration.RowActions.Count);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "hexe-datatable-cell");
        builder.AddAttribute(2, "style", "width:" + actionsWidthPixels + "px;");
        builder.CloseElement();
    }

    /// <summary>
    /// Recomputes _isToolbarVisible on every render from the toolbar actions and the export
    /// setting; when shown, the toolbar always ends with the settings button. Derived tables can
    /// override it.
    /// </summary>
    protected internal virtual RenderFragment ToolbarContent => (builder) =>
    {
        _isToolbarVisible = Configuration.ToolbarActions.Count > 0 || Configuration.AllowExportForEntity is not null;
        if (!_isToolbarVisible)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "hexe-datatable-toolbar d-flex flex-row align-center justify-end");

        foreach (HexeDatatableAction toolbarAction in Configuration.ToolbarActions)
        {
            // IsHidden is checked on each render and a null IsHidden keeps the action; hidden
            // actions still count toward toolbar visibility above.
            if (toolbarAction.IsHidden?.Invoke() == true)
            {
                continue;
            }

            builder.OpenComponent<HexeTooltip>(0);
            builder.AddComponentParameter(1, "Text", toolbarAction.Description);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)((builder2) =>
            {
                builder2.OpenComponent<HexeIconButton>(0);
                builder2.AddComponentParameter(1, "Icon", toolbarAction.Icon);
                builder2.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(toolbarAction.Action)));
                builder2.AddComponentParameter(3, "TabIndex", -1);
                builder2.CloseComponent();
            }));

            builder.CloseComponent();
        }

        if (Configuration.AllowExportForEntity is not null)
        {
            // Export sits between the custom actions and the settings button.
            builder.AddContent(0, ExportContent);
        }

        builder.OpenComponent<HexeTooltip>(0);
        builder.AddComponentParameter(1, "Text", (string)_stringLocalizer["Settings"]);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)((builder2) =>
        {
            builder2.OpenComponent<HexeIconButton>(0);
            builder2.AddComponentParameter(1, "Icon", new HexeIconName(HexeWellKnownIconType.Settings));
            builder2.AddComponentParameter(2, "IconVariant", HexeIconVariantType.Outlined);
            // The settings button opens the configuration sidenav through OpenConfigurationAsync.
            builder2.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(OpenConfigurationAsync)));
            builder2.AddComponentParameter(4, "Color", ButtonColor.Neutral);
            builder2.AddComponentParameter(5, "TabIndex", -1);
            builder2.CloseComponent();
        }));

        builder.CloseComponent();

        builder.CloseElement();
    };

    /// <summary>
    /// Shows the export dropdown, or a spinner in its place while _isExportInProgress is set by
    /// ExportEntitiesAsync.
    /// </summary>
    protected internal RenderFragment ExportContent => builder =>
    {
        if (!_isExportInProgress)
        {
            builder.OpenComponent<HexeDropdownMenu>(0);
            builder.AddAttribute(1, "Reference", (RenderFragment<HexeDropdownMenu>)((context) =>
            {
                return (builder) =>
                {
                    builder.OpenComponent<HexeTooltip>(0);
                    builder.AddComponentParameter(1, "Text", (string)_stringLocalizer["ExportTable"]);
                    builder.AddAttribute(2, "ChildContent", (RenderFragment)((builder2) =>
                    {
                        builder2.OpenComponent<HexeIconButton>(0);
                        builder2.AddComponentParameter(1, "Icon", new HexeIconName(HexeWellKnownIconType.Download));
                        builder2.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(context.Toggle)));
                        builder2.AddComponentParameter(3, "Color", ButtonColor.Neutral);
                        builder2.AddComponentParameter(4, "TabIndex", -1);
                        builder2.CloseComponent();
                    }));
                    builder.CloseComponent();
                };
            }));
            builder.AddAttribute(2, "Content", (RenderFragment)((builder) =>
            {
                builder.OpenComponent<HexeDropdownMenuItem>(2);
                // Each menu item passes its format to ExportEntitiesAsync and shows the enum
                // member's name as its label.
                builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => ExportEntitiesAsync(MVVM.Enums.EntityExportFormat.Csv))));
                builder.AddAttribute(4, "ChildContent", (RenderFragment)((builder2) =>
                {
                    builder2.AddContent(6, MVVM.Enums.EntityExportFormat.Csv.ToString());
                }));
                builder.CloseComponent();

                builder.AddMarkupContent(7, "\r\n\r\n                    ");

                builder.OpenComponent<HexeDropdownMenuItem>(8);
                builder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => ExportEntitiesAsync(MVVM.Enums.EntityExportFormat.Excel))));
                builder.AddAttribute(10, "ChildContent", (RenderFragment)((builder2) =>
                {
                    builder2.AddContent(12, MVVM.Enums.EntityExportFormat.Excel.ToString());
                }));
                builder.CloseComponent();

                builder.AddMarkupContent(13, "\r\n\r\n                    ");

                builder.OpenComponent<HexeDropdownMenuItem>(14);
                builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => ExportEntitiesAsync(MVVM.Enums.EntityExportFormat.Xml))));
                builder.AddAttribute(16, "ChildContent", (RenderFragment)((builder2) =>
                {
                    builder2.AddContent(18, MVVM.Enums.EntityExportFormat.Xml.ToString());
                }));
                builder.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        // The spinner fills the export menu's place until the export finishes.
        builder.OpenComponent<HexeProgressCircular>(0);
        builder.AddComponentParameter(1, "IsIndeterminate", true);
        builder.AddComponentParameter(2, "Color", ProgressColor.Contrast);
        builder.AddComponentParameter(3, "Class", "mr-8");
        builder.AddComponentParameter(4, "Size", 20);
        builder.CloseComponent();
    };

    /// <summary>
    /// The singular label is used only for exactly one item; zero and every other count use the
    /// plural.
    /// </summary>
    protected internal virtual RenderFragment BottombarInformationContent => (builder) =>
    {
        if (ItemsProvider.ItemsCount == 1)
        {
            builder.AddContent(0, $"{ItemsProvider.ItemsCount} {_stringLocalizer["Item"]}");
        }
        else
        {
            builder.AddContent(1, $"{ItemsProvider.ItemsCount} {_stringLocalizer["Items"]}");
        }
    };
}
