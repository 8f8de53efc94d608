/*
 * Provides a Blazor input whose string value is one icon name picked from a popover grid. A
 * zero-size text input holds focus and takes keys. A visible box shows the current icon. The
 * popover holds a search box and a virtualized list of seven-icon rows built by the nested
 * IconPickerItemsProvider. Search text passes through a debounced Subject that rebuilds the rows
 * and re-marks the selected item. Mouse hover and hot keys move _highlightedIconIndex, a flat
 * index into the filtered icons. Picking an item raises ValueChanged and closes the popover. The
 * popover and virtualizer references are captured while rendering, and the toggle and highlight
 * code uses them without null checks.
 */
using Telvevan.Common.Extensions;
using Telvevan.Components.Dividers;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Popovers;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;
using Telvevan.Components.Typography;
using Telvevan.Components.Virtualization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using R3;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using static Telvevan.Components.Interops.HexeJsInterops;

namespace Telvevan.Components.Inputs;

public class HexeInputIcon : HexeInputComponentBase<string>, IDisposable
{
    private const string DROPDOWN_ICON_BASE_CLASS = "icon-picker-expansion-icon";
    /// <summary>
    /// Icons per grid row. It is the step for up and down moves and the divisor that turns a flat
    /// icon index into a row index, e.g. index 15 gives row 2.
    /// </summary>
    private const int    ICONS_PER_ROW            = 7;
    /// <summary>
    /// Extra rows requested on each side of the visible range; RequestItems applies it.
    /// </summary>
    private const int    OVERSCAN                 = 2;
    /// <summary>
    /// Pixel height of one row as given to the virtualizer; scroll offsets below are a row index
    /// times this value.
    /// </summary>
    private const int    ICON_HEIGHT              = 40;
    private const int    ROWS_VISIBLE             = 7;
    private const int    POPOVER_HEIGHT           = 280;

    /// <summary>
    /// Support flag to check if the highlight movement for the virtualized is in progress
    /// </summary>
    private bool                                    _highlightInProgress;
    /// <summary>
    /// Flat index of the highlighted icon within the current filtered list. It is -1 when Value is
    /// empty or not in that list, and it is reset to 0 when the popover closes.
    /// </summary>
    private int                                     _highlightedIconIndex;
    private HexePopover                             _popoverRef;
    private HexeVirtualize<IconPickerRenderRow>     _virtualizeRef;
    /// <summary>
    /// Emitted as the preventDefault flag of the hidden input's keydown and recomputed on every
    /// keydown.
    /// </summary>
    private bool                                    _preventDefault;
    /// <summary>
    /// Text bound to the search box; null or empty means no filter.
    /// </summary>
    private string                                    _searchText;
    private readonly Subject<string>                  _searchTextSubject = new();
    private readonly IDisposable                      _searchTextSubscription;
    private readonly IconPickerItemsProvider          _iconsProvider;
    private readonly IHexeIconProvider                _iconProvider;
    private readonly IClientApplicationConfiguration  _applicationConfiguration;
    private readonly IStringLocalizer<Translations>   _stringLocalizer;

    private string                                    _dropdownIconClass = DROPDOWN_ICON_BASE_CLASS;

    //******************************************
    // Component public properties
    //******************************************
    public override string InputElementId { get; } = ComponentHelper.CreateUniqueId("inpicn");

    //******************************************
    // Constructor
    //******************************************
    public HexeInputIcon(IHexeIconProvider iconProvider, IClientApplicationConfiguration applicationConfiguration, IStringLocalizer<Translations> stringLocalizer)
    {
        _iconProvider             = iconProvider;
        _applicationConfiguration = applicationConfiguration;
        _stringLocalizer          = stringLocalizer;
        _iconsProvider            = new IconPickerItemsProvider(iconProvider);
        // DistinctUntilChanged drops a value equal to the previous one, then Debounce passes on
        // only the last value after 300 ms without a new one. Typing "s", "st", "sta" quickly
        // therefore yields a single "sta".
        _searchTextSubscription   = _searchTextSubject.DistinctUntilChanged().Debounce(TimeSpan.FromMilliseconds(300)).Subscribe(searchText =>
        {
            // If search text min is 2 characters
            if(!string.IsNullOrEmpty(searchText) && searchText.Length < 2)
            {
                // A single character leaves the previous filter in place, while null or empty
                // passes through and removes the filter: "a" is dropped, "ar" filters.
                return;
            }

            // Rebuilding renumbers every item from 0, so the selected flags and the highlight
            // index must be recomputed against the new list right after.
            _iconsProvider.ApplySearchTextFilter(searchText);

            UpdateSelectItemsStateByCurrentValue();

            if(_popoverRef?.IsVisible ?? false)
            {
                // The forced virtualizer render is needed only while the popover is shown; on
                // opening, OnDropdownVisibilityChangeAsync forces one anyway.
                _virtualizeRef?.ForceRender();
            }

            RequireRender();
            StateHasChanged();
        });
    }

    //******************************************
    // Component life cycle
    //******************************************
    public void Dispose()
    {
        // Stops the search pipeline first, then releases the subject it listens to.
        _searchTextSubscription?.Dispose();
        _searchTextSubject?.Dispose();
        GC.SuppressFinalize(this);
    }

    //******************************************
    // Component private methods
    //******************************************
    protected internal override void OnValueChanged()
    {
        // Keeps the selected flags and the highlight index in step with a new Value.
        UpdateSelectItemsStateByCurrentValue();
    }

    private void SetItemAsHighlighted(int index)
    {
        // Mouse hover moves the same highlight the keys use, so a later Confirm picks the hovered
        // icon; only item classes change, hence the forced virtualizer render.
        _highlightedIconIndex = index;
        UpdateHighlightItemsState();
        _virtualizeRef.ForceRender();
    }

    private void OnItemClick(string iconName)
    {
        // Choosing the icon that is already the value only closes the popover; Ordinal comparison
        // treats names differing in case as different icons.
        if(string.Equals(Value, iconName, StringComparison.Ordinal))
        {
            ToggleDropdown(forceOpen: false);
            return;
        }

        // Value is not assigned here; the new name goes out through ValueChanged, and the popover
        // closes without awaiting that call.
        ValueChanged.InvokeAsync(iconName).AndForget();
        ToggleDropdown(forceOpen: false);
    }

    private void OnClick(MouseEventArgs args)
    {
        if(Disabled || IsReadOnly)
        {
            return;
        }

        // A click never closes an open popover, because ToggleDropdown returns early when the
        // popover is already visible.
        ToggleDropdown(forceOpen: true);
        Focus(false);
    }

    private void ToggleDropdown(bool? forceOpen = null)
    {
        // Skip the popup toggle if the input is disabled or
        // is in read only mode
        if(Disabled || IsReadOnly)
        {
            return;
        }

        // If a force open value is passed, open the popover has an explicit choice
        var openPopover = forceOpen ?? !_popoverRef.IsVisible;

        // Nothing to do when the popover already has the requested state, e.g. forceOpen false
        // while it is closed.
        if(_popoverRef.IsVisible == openPopover)
        {
            return;
        }

        if(openPopover)
        {
            _popoverRef.Toggle(forceVisible: true);
            // ReInitDom is called only when opening, after the popover has been made visible.
            _virtualizeRef?.ReInitDom();
        }
        else
        {
            _popoverRef.Toggle(forceVisible: false);
        }

        // The event handlers are registered through EventHelper.AsNonRenderingEventHandler, and
        // each path here asks for its own render with RequireRender and StateHasChanged.
        RequireRender();
        StateHasChanged();
    }

    private async Task OnInputKeyDownAsync(KeyboardEventArgs args)
    {
        // Blazor applies preventDefault from the rendered attribute in the browser, so the value
        // computed here takes effect on later keydowns once the render at the end of this handler
        // has run.
        _preventDefault = false;

        // Skip the popup toggle if the input is disabled or
        // is in read only mode
        if(!Disabled && !IsReadOnly)
        {
            // Check if the key is the toggle hot key and prevent
            // the default behavior if we're going to open or close it
            if(args.Key == _applicationConfiguration.DefaultHotKeys.Confirm.KeyEventValue || args.Key == _applicationConfiguration.DefaultHotKeys.Toggle.KeyEventValue)
            {
                _preventDefault = true;

                // Confirm or Toggle opens a closed popover; on an open one it picks the
                // highlighted icon, which does nothing when the index is -1.
                if(!_popoverRef.IsVisible)
                {
                    ToggleDropdown(forceOpen: true);
                }
                else
                {
                    SetCurrentHighlightedItemAsSelected();
                }
            }
            else if(args.Key == _applicationConfiguration.DefaultHotKeys.NavigateNext.KeyEventValue && _popoverRef.IsVisible)
            {
                _preventDefault = true;
                // NavigateNext also picks the highlighted icon, but only while the popover is
                // open.
                SetCurrentHighlightedItemAsSelected();
            }
            else if(args.Key == _applicationConfiguration.DefaultHotKeys.MoveDown.KeyEventValue && _popoverRef.IsVisible && !_highlightInProgress)
            {
                _preventDefault = true;
                await HighlightNextItemAsync(ICONS_PER_ROW);
            }
            else if(args.Key == _applicationConfiguration.DefaultHotKeys.MoveUp.KeyEventValue && _popoverRef.IsVisible && !_highlightInProgress)
            {
                _preventDefault = true;
                await HighlightNextItemAsync(-ICONS_PER_ROW);
            }
            else if(args.Key == _applicationConfiguration.DefaultHotKeys.MoveLeft.KeyEventValue && _popoverRef.IsVisible && !_highlightInProgress)
            {
                _preventDefault = true;
                await HighlightNextItemAsync(-1);
            }
            else if(args.Key == _applicationConfiguration.DefaultHotKeys.MoveRight.KeyEventValue && _popoverRef.IsVisible && !_highlightInProgress)
            {
                _preventDefault = true;
                await HighlightNextItemAsync(+1);
            }
            else if(args.Key == _applicationConfiguration.DefaultHotKeys.Close.KeyEventValue && _popoverRef.IsVisible)
            {
                _preventDefault = true;
                ToggleDropdown(forceOpen: false);
            }
        }

        // Renders even when no key matched, so _preventDefault reset to false reaches the input.
        RequireRender();
        StateHasChanged();
    }

    private async ValueTask HighlightNextItemAsync(int increment)
    {
        // Also returns when the popover reference is null or hidden.
        if(!_iconsProvider.IsReady || !(_popoverRef?.IsVisible ?? false))
        {
            return;
        }

        _highlightInProgress    = true;
        _highlightedIconIndex   += increment;
        // Clamps into 0..IconsCount-1, e.g. index 3 with increment -7 gives -4 and then 0, and
        // index 93 plus 7 with 95 icons gives 94. With no icons, Min yields -1 and Max lifts it
        // back to 0.
        _highlightedIconIndex   = Math.Max(0, Math.Min(_iconsProvider.IconsCount - 1, _highlightedIconIndex));

        UpdateHighlightItemsState();
        _virtualizeRef.ForceRender();

        // Row of the highlighted icon, e.g. index 20 gives row 2.
        var rowIndex  = (int)Math.Floor(_highlightedIconIndex / (double)ICONS_PER_ROW);
        var sleepTime = 100;

        // Check if the scroll is necessary
        if(rowIndex < _virtualizeRef.StartVisibleIndex || rowIndex > _virtualizeRef.StartVisibleIndex + _virtualizeRef.VisibleItemsCount - 1)
        {
            // Two rows above the first visible one, in pixels, e.g. StartVisibleIndex 5 gives 200
            // - 80 = 120.
            var destination = _virtualizeRef.StartVisibleIndex * ICON_HEIGHT - (ICON_HEIGHT * 2);
            Interops.HexeJsInterops.Dom.ScrollToElement($"hexe-virtualize-item-{_iconsProvider.RenderRows[rowIndex].RenderId}", _virtualizeRef.ScrollableElementId, true, "smooth", destination);
            sleepTime += 100;
        }

        // Waits 100 ms, or 200 ms when a smooth scroll was started, before another move is
        // accepted.
        await Task.Delay(sleepTime);

        _highlightInProgress = false;
    }

    private async Task OnDropdownVisibilityChangeAsync()
    {
        // Yields before reading IsVisible, so the rest runs after the current call stack returns.
        await Task.Yield();

        if(_popoverRef.IsVisible)
        {
            _dropdownIconClass =  $"{DROPDOWN_ICON_BASE_CLASS} expanded";
            _virtualizeRef.ForceRender();
            UpdateHighlightItemsState();
        }
        else
        {
            _dropdownIconClass     = DROPDOWN_ICON_BASE_CLASS;
            // On close the highlight returns to the first icon; a later search rebuild or value
            // change sets it from Value again.
            _highlightedIconIndex  = 0;
        }

        RequireRender();
        StateHasChanged();

        // Jumps straight to the highlighted row when the index is above 49, e.g. index 56 gives
        // row 8 and scrollTop 320.
        if(_popoverRef.IsVisible && _highlightedIconIndex > 49)
        {
            var rowIndex  = (int)Math.Floor(_highlightedIconIndex / (double)ICONS_PER_ROW);
            Dom.SetPropertyValue(_virtualizeRef.ScrollableElementId, "scrollTop", rowIndex * ICON_HEIGHT);
        }
        else if(!string.IsNullOrEmpty(_searchText))
        {
            // Any other case clears a non-empty search. The null passes the length check in the
            // subscription, so after the debounce the full list is rebuilt and the highlight is
            // recomputed from Value.
            _searchText = null;
            _searchTextSubject.OnNext(null!);
        }
    }

    private void SetCurrentHighlightedItemAsSelected()
    {
        // Index -1, or one past the filtered list, finds no item, and nothing is chosen.
        var highlightedItem = _iconsProvider.RenderRows.SelectMany(row => row.Items).FirstOrDefault(item => item.Index == _highlightedIconIndex);

        if(highlightedItem == null)
        {
            return;
        }

        OnItemClick(highlightedItem.IconName);
    }

    private void UpdateHighlightItemsState()
    {
        // Walks every row, not only the rendered ones, so exactly the item whose Index matches
        // gets the highlighted class, or none when the index is -1.
        _iconsProvider.RenderRows.ForEach(row =>
        {
            row.Items.ForEach(item =>
            {
                item.SetHighlighted(item.Index == _highlightedIconIndex);
            });
        });
    }

    private void UpdateSelectItemsStateByCurrentValue()
    {
        // Moves the highlight to the selected icon, or to -1 when it is not in the current
        // filtered list; item highlight flags are left for UpdateHighlightItemsState.
        _highlightedIconIndex = GetIconIndex(Value);

        _iconsProvider.RenderRows.ForEach(row =>
        {
            row.Items.ForEach(item =>
            {
                item.SetSelected(string.Equals(item.IconName, Value, StringComparison.Ordinal));
            });
        });
    }

    private int GetIconIndex(string iconName)
    {
        if(string.IsNullOrEmpty(iconName))
        {
            // Empty or null names never match an item.
            return -1;
        }

        // Linear search in row order; the first item with the exact name wins.
        var iconItem = _iconsProvider.RenderRows.SelectMany(row => row.Items).FirstOrDefault(item => string.Equals(item.IconName, iconName, StringComparison.Ordinal));

        return iconItem?.Index ?? -1;
    }

    private void OnSearchTextChanged()
    {
        // Pushes every edit into the debounced pipeline set up in the constructor.
        _searchTextSubject.OnNext(_searchText);
    }

    //******************************************
    // Component rendering
    //******************************************
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals, and Blazor's diffing relies on each position
        // keeping its number, so added frames need new unique numbers.
        builder.OpenComponent<HexeInputContainer>(0);
        builder.AddComponentParameter(1, "ChildInputId", InputElementId);
        builder.AddComponentParameter(2, "Class", Class);
        builder.AddComponentParameter(3, "Style", Style);
        builder.AddComponentParameter(4, "Disabled", Disabled);
        builder.AddComponentParameter(5, "IsReadOnly", IsReadOnly);
        builder.AddComponentParameter(6, "Label", Label);
        builder.AddComponentParameter(7, "HelperText", HelperText);
        builder.AddComponentParameter(8, "FieldIdentifier", FieldIdentifier);
        builder.AddComponentParameter(9, "IsMandatory", IsMandatory);
        builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(containerBuilder =>
        {
            containerBuilder.OpenElement(11, "input");
            containerBuilder.AddAttribute(12, "id", InputElementId);
            containerBuilder.AddAttribute(13, "type", "text");
            // Zero size and opacity keep the input invisible while it still holds focus, tab order
            // and keydown events for the picker.
            containerBuilder.AddAttribute(14, "style", "width:0px; height:0px; opacity:0; overflow:hidden;");
            containerBuilder.AddAttribute(15, "disabled", Disabled);
            containerBuilder.AddAttribute(16, "readonly", IsReadOnly);
            containerBuilder.AddAttribute(17, "tabindex", TabIndex);
            containerBuilder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler<MouseEventArgs>(OnClick)));
            containerBuilder.AddAttribute(19, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, EventHelper.AsNonRenderingEventHandler<KeyboardEventArgs>(OnInputKeyDownAsync)));
            // Bound to _preventDefault, which OnInputKeyDownAsync sets for the keys it handles.
            containerBuilder.AddEventPreventDefaultAttribute(20, "onkeydown", _preventDefault);
            containerBuilder.CloseElement();

            // The clickable icon box, whose id the popover uses as its reference element, is
            // rendered only when the input is enabled and editable.
            if(!Disabled && !IsReadOnly)
            {
                containerBuilder.OpenElement(21, "div");
                containerBuilder.AddAttribute(22, "id", $"{InputElementId}-icon-picker");
                containerBuilder.AddAttribute(23, "class", "hexe-icon-picker hexe-input-root");
                containerBuilder.AddAttribute(24, "style", "cursor:pointer");
                containerBuilder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler<MouseEventArgs>(OnClick)));

                containerBuilder.OpenElement(26, "span");
                containerBuilder.AddAttribute(27, "class", "hexe-typography-ellipsis flex-100 d-flex");
                containerBuilder.OpenComponent<HexeIcon>(28);
                // Shows the currently chosen icon from Value.
                containerBuilder.AddComponentParameter(29, "Icon", new HexeIconName(Value));
                containerBuilder.AddComponentParameter(30, "Variant", default(HexeIconVariantType));
                containerBuilder.CloseComponent();
                containerBuilder.CloseElement();

                containerBuilder.AddMarkupContent(31, "\r\n\r\n            ");

                containerBuilder.OpenComponent<HexeIcon>(32);
                // Carries the extra "expanded" class while the popover is open; see
                // OnDropdownVisibilityChangeAsync.
                containerBuilder.AddComponentParameter(33, "Class", _dropdownIconClass);
                containerBuilder.AddComponentParameter(34, "Icon", new HexeIconName(HexeWellKnownIconType.KeyboardArrowDown));
                containerBuilder.CloseComponent();

                containerBuilder.CloseElement();
            }
        }));
        builder.AddComponentReferenceCapture(35, component => _inputContainerRef = (HexeInputContainer)component);
        builder.CloseComponent();

        builder.AddMarkupContent(36, "\r\n\r\n");

        builder.OpenComponent<HexePopover>(37);
        builder.AddComponentParameter(38, "ReferenceElementId", $"{InputElementId}-icon-picker");
        // Open and close of the popover both run OnDropdownVisibilityChangeAsync, which resets or
        // restores the highlight and scroll.
        builder.AddComponentParameter(39, "OnVisibilityChange", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(OnDropdownVisibilityChangeAsync)));
        builder.AddComponentParameter(40, "Placement", HexePopoverPlacementType.Bottom);
        builder.AddComponentParameter(41, "Class", "hexe-elevation-3 hexe-icon-picker-popover");
        builder.AddComponentParameter(42, "Content", (RenderFragment)(popoverBuilder =>
        {
            popoverBuilder.OpenElement(43, "div");
            popoverBuilder.AddAttribute(44, "class", "p-8");

            popoverBuilder.OpenComponent<HexeInputText>(45);
            popoverBuilder.AddComponentParameter(46, "Placeholder", _stringLocalizer["Search"].Value);
            popoverBuilder.AddComponentParameter(47, "BindEvent", HexeInputBindEventType.OnInput);
            popoverBuilder.AddComponentParameter(48, "HelperText", "Min. 2 caratteri");
            // Two-way binding by hand: Value is read from _searchText, and each input event stores
            // the new text and feeds the search pipeline.
            popoverBuilder.AddComponentParameter(49, "Value", _searchText);
            popoverBuilder.AddComponentParameter(50, "ValueChanged", EventCallback.Factory.Create<string>(this, searchText =>
            {
                _searchText = searchText;
                OnSearchTextChanged();
            }));
            popoverBuilder.AddComponentParameter(51, "ValueExpression", (Expression<Func<string>>)(() => _searchText));
            popoverBuilder.CloseComponent();

            popoverBuilder.AddMarkupContent(52, "\r\n\r\n            ");

            popoverBuilder.OpenComponent<HexeDivider>(53);
            popoverBuilder.AddComponentParameter(54, "Class", "mt-4");
            popoverBuilder.CloseComponent();

            popoverBuilder.CloseElement();

            // Shown alongside the virtualizer when the filter matches nothing.
            if(_iconsProvider.RowsCount == 0)
            {
                popoverBuilder.OpenElement(55, "div");
                popoverBuilder.AddAttribute(56, "class", "p-16 d-flex align-center justify-center");
                popoverBuilder.OpenComponent<HexeText>(57);
                popoverBuilder.AddComponentParameter(58, "Type", HexeTextType.Body2);
                popoverBuilder.AddComponentParameter(59, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(60, "Nessun risultato")));
                popoverBuilder.CloseComponent();
                popoverBuilder.CloseElement();
            }

            popoverBuilder.OpenComponent<HexeVirtualize<IconPickerRenderRow>>(61);
            popoverBuilder.AddComponentParameter(62, "Name", "IconPickerVirtualize");
            popoverBuilder.AddComponentParameter(63, "Height", POPOVER_HEIGHT);
            popoverBuilder.AddComponentParameter(64, "ItemHeight", ICON_HEIGHT);
            popoverBuilder.AddComponentParameter(65, "ItemsProvider", _iconsProvider);
            popoverBuilder.AddComponentParameter(66, "Overscan", OVERSCAN);
            // The virtualizer stays in the tree, only hidden, when there are no rows, so
            // _virtualizeRef keeps referring to a live instance used by highlight and scroll code.
            popoverBuilder.AddComponentParameter(67, "Style", _iconsProvider.RowsCount == 0 ? "display:none;" : null);
            popoverBuilder.AddComponentParameter(68, "ItemContent", (RenderFragment<IconPickerRenderRow>)(row => rowBuilder =>
            {
                rowBuilder.OpenElement(69, "div");
                rowBuilder.AddAttribute(70, "id", row.RenderId);
                rowBuilder.AddAttribute(71, "class", "icon-picker-row");

                foreach(var rowItem in row.Items)
                {
                    rowBuilder.OpenElement(72, "i");
                    rowBuilder.AddAttribute(73, "id", rowItem.RenderId);
                    rowBuilder.AddAttribute(74, "class", rowItem.Class);
                    rowBuilder.AddAttribute(75, "translate", "no");
                    rowBuilder.AddAttribute(76, "aria-hidden", "true");
                    rowBuilder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler(() => OnItemClick(rowItem.IconName))));
                    // Hovering an icon makes it the highlighted one; clicking picks it.
                    rowBuilder.AddAttribute(78, "onmouseenter", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler(() => SetItemAsHighlighted(rowItem.Index))));
                    // Keyed by icon name, so after a filter change the diff matches elements by
                    // icon rather than by position.
                    rowBuilder.SetKey(rowItem.IconName);
                    rowBuilder.AddContent(79, rowItem.Glyph);
                    rowBuilder.CloseElement();
                }

                rowBuilder.CloseElement();
            }));
            popoverBuilder.AddComponentReferenceCapture(80, component => _virtualizeRef = (HexeVirtualize<IconPickerRenderRow>)component);
            popoverBuilder.CloseComponent();
        }));
        builder.AddComponentReferenceCapture(81, component => _popoverRef = (HexePopover)component);
        builder.CloseComponent();
    }

    //******************************************
    // Nested items
    //******************************************
    private class IconPickerItemsProvider : HexeVirtualizeItemsProvider<IconPickerRenderRow>
    {
        private readonly IHexeIconProvider _iconProvider;

        /// <summary>
        /// Starts true and is not changed by this class, so HighlightNextItemAsync is never blocked
        /// by it here.
        /// </summary>
        public override bool                 IsReady            { get; private protected set; } = true;
        public          int                  IconsCount         { get; private set; }
        public          List<IconPickerRenderRow> RenderRows   { get; private set; }

        public IconPickerItemsProvider(IHexeIconProvider iconProvider)
        {
            _iconProvider  = iconProvider;
            UpdateRenderRows();
        }

        public override int RowsCount => RenderRows.Count;

        internal override IEnumerable<IconPickerRenderRow> RequestItems(int start, int count, int overscan)
        {
            // Returns the requested window widened by overscan on each side, e.g. start 10, count
            // 7, overscan 2 skips 8 rows and takes 11 (rows 8 to 18); start 1 skips 0.
            return RenderRows.Skip(Math.Max(0, start - overscan)).Take(count + (overscan * 2));
        }

        internal void ApplySearchTextFilter(string searchText)
        {
            UpdateRenderRows(searchText);
        }

        #region Private methods
        /// <summary>
        /// Sets RenderRows on every call, which satisfies nullable analysis for the constructor
        /// call.
        /// </summary>
        [MemberNotNull(nameof(RenderRows))]
        private void UpdateRenderRows(string? searchTextFilter = null)
        {
            // Null or empty text keeps every icon name; other text keeps names that contain it,
            // ignoring case.
            var applySearchTextFilter = !string.IsNullOrEmpty(searchTextFilter);

            // IconsCount and iconIndex restart at 0 on every rebuild, so Index and RenderId follow
            // the order of the filtered list.
            IconsCount                = 0;
            var iconIndex             = 0;
            var itemBaseClass         = _iconProvider.GetBaseCssClass();

            IconPickerRenderRowItem CreateRow(string iconName)
            {
                return new IconPickerRenderRowItem(itemBaseClass, _iconProvider.GetIconGlyph(new HexeIconName(iconName)))
                {
                    // Both counters advance once per created item, so the numeric part of RenderId
                    // equals Index.
                    RenderId  = $"icon-picker-item-{iconIndex++}",
                    Index     = IconsCount++,
                    IconName  = iconName
                };
            }

            // Names are grouped into rows by DivideInBatch with ICONS_PER_ROW. Both ToList calls
            // run at once, so counters and RenderRows are final when the method returns. With
            // batches of seven, 15 matches give rows of 7, 7 and 1 icons, and IconsCount is 15.
            RenderRows = _iconProvider.GetIconNames()
                                      .Where(iconName => !applySearchTextFilter || iconName.Contains(searchTextFilter, StringComparison.OrdinalIgnoreCase))
                                      .DivideInBatch(ICONS_PER_ROW)
                                      .Select((batch, index) => new IconPickerRenderRow
                                      {
                                          RenderId  = $"icon-picker-row-{index}",
                                          Items     = batch.Select(iconName => CreateRow(iconName)).ToList(),
                                      }).ToList();
        }
        #endregion
    }
}
