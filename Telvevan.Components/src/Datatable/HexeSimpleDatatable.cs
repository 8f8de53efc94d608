/*
 * Renders a Blazor data table that shows a list of items as rows, with optional multi-selection
 * checkboxes, per-row action buttons, bottom-bar actions and per-column totals over the selected
 * rows. The render tree is built by hand from a configuration object whose column list is filtered
 * once into `_columnsToRender`; column widths, body height and visible-row count are then derived
 * from DOM measurements taken through JS interop. After the first render the component registers a
 * wheel listener and a datatable interop, which call back into it on resize and on header column
 * resize. Keyboard navigation runs through a hidden input that holds focus and moves a highlighted
 * row index, scrolling the row into view when it leaves the visible window. Selection state,
 * totals and the header checkbox state live in `PreserveState` fields so they can be restored
 * under a key built from the parent state handler.
 */
using CommunityToolkit.HighPerformance;
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.DropdownMenus;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Inputs;
using Telvevan.Components.Interops;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Shared;
using Telvevan.Components.Tooltips;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Runtime.CompilerServices;
using System.Text;

namespace Telvevan.Components.Datatable;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
[HexeInteropBundleType(HexeInteropBundleType.Full)]
public partial class HexeSimpleDatatable<TIdentifier, TItem>
        : ComponentBase, IOnWheelListenerComponent, IDatatableInterops, IDisposable
        where TItem : class, IIdentificable<TIdentifier>
{
    /// <summary>
    /// Row elements get this prefix plus the item Id as their DOM id, and `GetFirstVisibleItemId`
    /// strips the same prefix to map a DOM id back to an item, so both uses must agree.
    /// </summary>
    private const string ROW_DOM_ELEMENT_ID_PREFIX = "hexe-datatable-row-";

    [Parameter, EditorRequired]
    public string Name { get; set; }

    [CascadingParameter]
    public ITelleVotateHandler ParentStateHandler { get; set; }

    [Parameter, EditorRequired]
    public HexeSimpleDatatableConfiguration<TItem> Configuration { get; set; }

    [Parameter]
    public bool IsLoading { get; set; } = false;

    [Parameter, EditorRequired]
    public List<TItem> Items { get; set; }

    [Parameter]
    public EventCallback<TItem> OnRowClick { get; set; }

    [Parameter]
    public int? TabIndex { get; set; }

    [Parameter]
    public Func<TItem, string> RowClass { get; set; }

    [Parameter]
    public Func<TItem, string> RowStyle { get; set; }

    [Parameter]
    public string Class { get; set; }

    /// <summary>
    /// Pixel height of the scrollable body, recomputed by `UpdateVisibleRowCount` as visible rows
    /// times the row height.
    /// </summary>
    private int _height = 0;

    /// <summary>
    /// Number of rows that fit in the body, either fixed by configuration or derived from the
    /// measured height; also the number of placeholder rows drawn while loading.
    /// </summary>
    private int _visibleItemsCount = 0;

    private bool _hasFocus = false;

    /// <summary>
    /// Last measured width available to the columns; compared on resize so widths are only
    /// recomputed when it actually changes.
    /// </summary>
    private int _currentAvailableMaxColumnsWidth = 0;

    /// <summary>
    /// Inline style for the root element holding the per-column width CSS variables that header,
    /// body and totals cells read through `var(...)`.
    /// </summary>
    private string _columnWidthCSSVariables = null;

    [PreserveState]
    private readonly ComponentStateReference<HexeTriStateValue> _allItemsCheckState = new(HexeTriStateValue.Unchecked);

    /// <summary>
    /// Set by `Redraw` and consumed once in the next `OnAfterRender`, so the JS datatable update
    /// runs only after the DOM reflects the new columns.
    /// </summary>
    private bool _isInteropUpdateRequired = false;

    /// <summary>
    /// True while `HighlightItemAsync` is moving and waiting; arrow keys pressed in that window are
    /// ignored.
    /// </summary>
    private bool _highlightInProgress = false;

    /// <summary>
    /// Index into `Items` of the keyboard-highlighted row; null means nothing highlighted, and -1
    /// can occur when no row matches the first visible DOM element.
    /// </summary>
    private int? _highlightedListItemIndex = null;

    private readonly string _tableElementId;

    private readonly string _scrollableElementId;

    private readonly string _containerElementId;

    private readonly IClientApplicationConfiguration _applicationConfiguration;

    private readonly IStringLocalizer<Translations> _stringLocalizer;

    [PreserveState]
    private readonly DatatableMultiselectionManager<TIdentifier, TItem> _multiselectionManager = new();

    [PreserveState]
    private readonly ComponentStateReference<TItem> _selectedItem = new(default(TItem));

    [PreserveState]
    private readonly ComponentStateReference<bool> _areMultiselectionTotalAmountsVisible = new(false);

    [PreserveState]
    private readonly ComponentStateReference<bool> _areTotalAmountsToComputeOnMultiselection = new(false);

    [PreserveState]
    private readonly Dictionary<int, decimal> _columnsToRenderTotalAmounts = [];

    private readonly StringBuilder _renderRowItemClassBuilder = new();

    private readonly List<HexeDatatableColumnDefinition<TItem>> _columnsToRender = [];

    private int? _oldItemsCount = null;

    /// <summary>
    /// One skeleton-width map per placeholder row, keyed by column Id; rows beyond 40 reuse entries
    /// through a modulo.
    /// </summary>
    private readonly Dictionary<int, string>[] _placeholderRowsSkeletonWidthsCache = new Dictionary<int, string>[40];

    public HexeSimpleDatatable(
            IClientApplicationConfiguration applicationConfiguration,
            IStringLocalizer<Translations> stringLocalizer)
    {
        // The three element ids all derive from one unique id, so several tables on a page do not
        // collide; for a base id "sdtb1" the body is "sdtb1-table-body" and its inner container
        // "sdtb1-table-container".
        _applicationConfiguration = applicationConfiguration;
        _stringLocalizer = stringLocalizer;
        _tableElementId = ComponentHelper.CreateUniqueId("sdtb");
        _scrollableElementId = _tableElementId + "-table-body";
        _containerElementId = _tableElementId + "-table-container";
    }

    [ObserveParameterChange(nameof(ParentStateHandler))]
    private void OnParentStateHandlerChanged(ITelleVotateHandler oldValue)
    {
        if (ParentStateHandler is not null)
        {
            // The store key nests this table under the parent's key, e.g. parent key "orders" and
            // Name "Main" give "orders_tbl_Main"; state is restored first and then stored under
            // the same key.
            var storeKey = ParentStateHandler.StoreKey + "_tbl_" + Name;
            TelleVotateService.RestoreState(storeKey, this);
            TelleVotateService.StoreState(storeKey, this);
        }
    }

    [ObserveParameterChange(nameof(Configuration))]
    private void OnConfigurationChanged(HexeSimpleDatatableConfiguration<TItem> oldValue)
    {
        // The handler is moved from the old configuration to the new one, so only the current
        // configuration can trigger `Redraw`.
        if (oldValue is not null)
        {
            oldValue.OnChanges -= Configuration_OnChange;
        }

        Configuration.OnChanges += Configuration_OnChange;

        // Before initialization there is nothing to redraw yet: `Initialize` builds the column
        // list itself, and widths need the DOM that only exists after the first render.
        if (IsInitialized)
        {
            Configuration_OnChange();
        }
    }

    [ObserveParameterChange()]
    private void OnParametersChanged(RenbetiaParameterChanges changes)
    {
        // Runs `Initialize` only on the first parameter set, so the manager subscription is added
        // once.
        if (!IsInitialized)
        {
            Initialize();
        }
    }

    private void Initialize()
    {
        // The manager raises this event when its selection changes, which recomputes the header
        // tri-state checkbox and re-renders.
        _multiselectionManager.OnRenderRequired += MultiselectionManager_OnRenderRequired;

        UpdateColumnsToRender();
    }

    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);

        // The first render is the earliest point where the table elements exist, so measurements
        // and interop setup happen here, followed by a second render that applies the computed
        // widths and height.
        if (firstRender)
        {
            HexeJsInterops.Dom.RegisterEventListener(_scrollableElementId, this, "wheel");
            _currentAvailableMaxColumnsWidth = GetAvailableMaxColumnsWidth();
            ComputeColumnsWidth();
            HexeJsInterops.Datatable.Initialize(_tableElementId, this);
            UpdateVisibleRowCount();
            StateHasChanged();
        }
        else if (_isInteropUpdateRequired)
        {
            // The flag is cleared before the call so the update runs once per `Redraw`, not on
            // every later render.
            _isInteropUpdateRequired = false;
            HexeJsInterops.Datatable.Update(_tableElementId);
        }
    }

    void IOnWheelListenerComponent.OnWheel()
    {
        if (_highlightedListItemIndex is not null)
        {
            // we clear the highlight on scroll because it will
            // allow the visible item to be changed according to the current scroll position.
            // This will give to the user a more coherent user experience 
            _highlightedListItemIndex = null;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Called from JS when the table is resized; a render is requested only if the available width
    /// or the row count changed.
    /// </summary>
    Task IDatatableInterops.OnResize()
    {
        var isRenderRequired = false;

        // recompute columns widths to check if it differs from the previous one
        var availableMaxColumnsWidth = GetAvailableMaxColumnsWidth();
        // Column widths depend only on the available width, so an unchanged width skips
        // `ComputeColumnsWidth`.
        if (availableMaxColumnsWidth != _currentAvailableMaxColumnsWidth)
        {
            _currentAvailableMaxColumnsWidth = availableMaxColumnsWidth;
            ComputeColumnsWidth();
            isRenderRequired = true;
        }

        // Update visible items count if not DynamicRows
        if (Configuration.VisibleItemsCount is null)
        {
            // With a fixed `VisibleItemsCount` the row count cannot change on resize, so only the
            // measured case is recomputed; the returned flag is true when the body height changed.
            isRenderRequired |= UpdateVisibleRowCount();
        }

        if (isRenderRequired)
        {
            StateHasChanged();
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Receives the new pixel widths after the user drags header resize handles; ids not among the
    /// rendered columns are skipped.
    /// </summary>
    void IDatatableInterops.OnHeaderColumnsResize(IDatatableInterops.DatatableInteropColumnResizeData[] columnsData)
    {
        foreach (var columnData in columnsData)
        {
            var columnToRender = _columnsToRender.FirstOrDefault(columnToRender => columnToRender.Id == columnData.ColumnId);
            if (columnToRender is null)
            {
                continue;
            }

            columnToRender.RenderWidth = $"{columnData.Width}px";
        }

        // No render is requested here; the rebuilt variables reach the root style attribute on the
        // next render.
        _columnWidthCSSVariables = DatatableHelper.BuildColumnsWidthCssVariables(_columnsToRender);
    }

    void IDatatableInterops.OnHeaderColumnClick(int columnId)
    {
    }

    public virtual void Dispose()
    {
        // Detaches from both event sources and releases the wheel listener and JS datatable
        // registered in the first `OnAfterRender`.
        Configuration.OnChanges -= Configuration_OnChange;
        _multiselectionManager.OnRenderRequired -= MultiselectionManager_OnRenderRequired;

        HexeJsInterops.Dom.UnregisterEventListener(_scrollableElementId, "wheel");
        HexeJsInterops.Datatable.Dispose(_tableElementId);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Steps run in dependency order: the column list is rebuilt first because
    /// `ComputeColumnsWidth` reads it, the interop flag makes the next `OnAfterRender` refresh the
    /// JS side, and the row count sets the body height for the same render.
    /// </summary>
    public void Redraw()
    {
        UpdateColumnsToRender();
        ComputeColumnsWidth();
        _isInteropUpdateRequired = true;
        UpdateVisibleRowCount();
        StateHasChanged();
    }

    /// <summary>
    /// Sets the single-selection item programmatically; it does not go through `OnRowClick`.
    /// </summary>
    public void SelectItem(TItem item)
    {
        _selectedItem.Set(item);
        StateHasChanged();
    }

    public void SetMultiSelection(IEnumerable<TItem> itemsToSelect)
    {
        // Ignored when multi-selection is off, so single-selection state is never touched by this
        // method.
        if (!Configuration.AllowMultiSelection)
        {
            return;
        }

        _multiselectionManager.SetSelection(itemsToSelect);
    }

    /// <summary>
    /// In multi-selection mode the result carries the manager's items and whether the header
    /// checkbox is fully checked; otherwise it holds zero or one item, the current single
    /// selection.
    /// </summary>
    public HexeDatatableSelection<TItem> GetSelection()
    {
        if (Configuration.AllowMultiSelection)
        {
            return new()
            {
                AllItemsCheckChecked = _allItemsCheckState == HexeTriStateValue.Checked,
                SelectedItems = _multiselectionManager.GetSelectedItems(),
            };
        }

        var selection = new HexeDatatableSelection<TItem>();
        if (_selectedItem.Get() is { } selectedItem)
        {
            selection.SelectedItems.Add(selectedItem);
        }

        return selection;
    }

    private void MultiselectionManager_OnRenderRequired()
    {
        // Tri-state rule: no items or nothing selected gives Unchecked, every item selected gives
        // Checked, and any other positive count gives Indeterminate; e.g. 3 of 10 selected is
        // Indeterminate, 10 of 10 is Checked.
        _allItemsCheckState.Set(HexeTriStateValue.Unchecked);

        if (Items.Count > 0)
        {
            if (Items.Count == _multiselectionManager.SelectedItemsCount)
            {
                _allItemsCheckState.Set(HexeTriStateValue.Checked);
            }
            else if (_multiselectionManager.SelectedItemsCount > 0)
            {
                _allItemsCheckState.Set(HexeTriStateValue.Indeterminate);
            }
        }
        StateHasChanged();
    }

    private void Configuration_OnChange()
    {
        Redraw();
    }

    /// <summary>
    /// Without an `OnRowClick` delegate rows are not selectable by click at all, so selection state
    /// stays as it is.
    /// </summary>
    private async Task OnRowClickInternalAsync(TItem item)
    {
        if (OnRowClick.HasDelegate is false)
        {
            return;
        }

        // Clicking the already selected row only raises the callback, avoiding a needless render.
        if (IIdentificableEqualityComparer<TIdentifier, TItem>.Default.Equals(_selectedItem, item))
        {
            await OnRowClick.InvokeAsync(item);
            return;
        }

        // The selection is rendered before the callback is awaited, so the row shows as selected
        // while the consumer's handler runs.
        _selectedItem.Set(item);
        StateHasChanged();

        await OnRowClick.InvokeAsync(item);
    }

    private void OnFocus()
    {
        _hasFocus = true;
        if (Items.Count == 0)
        {
            _highlightedListItemIndex = 0;
        }

        // Highlight starts at the first row visible in the scroll area, so focusing the table does
        // not jump the view.
        if (_highlightedListItemIndex is null)
        {
            SetFirstVisibleItemAsHighlighted();
        }

        StateHasChanged();
    }

    private void OnBlur()
    {
        _hasFocus = false;
        StateHasChanged();
    }

    private async Task OnKeyDownAsync(KeyboardEventArgs args)
    {
        // Key order matters: the toggle key is checked first and only acts in multi-selection
        // mode, flipping the highlighted row's checkbox.
        if (args.Key == _applicationConfiguration.DefaultHotKeys.Toggle.KeyEventValue
            && Configuration.AllowMultiSelection)
        {
            var currentHighlightedItem = GetCurrentHighlitedItem();
            if (currentHighlightedItem is not null)
            {
                OnItemRowCheckChange(currentHighlightedItem, !_multiselectionManager.IsItemChecked(currentHighlightedItem));
            }
            return;
        }

        // Confirm acts like a click on the highlighted row, so it goes through the same selection
        // and callback logic.
        if (_highlightedListItemIndex is not null
            && args.Key == _applicationConfiguration.DefaultHotKeys.Confirm.KeyEventValue)
        {
            var currentHighlightedItem = GetCurrentHighlitedItem();
            if (currentHighlightedItem is not null)
            {
                await OnRowClickInternalAsync(currentHighlightedItem);
            }
            return;
        }

        // Arrow keys are dropped while a previous move is still waiting on its delay, which keeps
        // fast repeats from outrunning the smooth scroll.
        if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveDown.KeyEventValue && !_highlightInProgress)
        {
            await HighlightItemAsync(1);
        }
        else if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveUp.KeyEventValue && !_highlightInProgress)
        {
            await HighlightItemAsync(-1);
        }
    }

    /// <summary>
    /// Marks the action busy and renders before awaiting it, so its button shows loading and is
    /// disabled (Disabled also checks `IsInProgress`) while the action runs.
    /// </summary>
    private async Task InvokeMultiselectionActionAsync(HexeDatatableMultiselectionAction<TItem> multiselectionAction)
    {
        multiselectionAction.IsInProgress = true;
        StateHasChanged();

        // The action receives whether all items are forced to checked plus the explicit selected
        // items, letting it handle "all" without a full list.
        var isDataChanged = await multiselectionAction.Action(new()
        {
            AllItemsCheckChecked = _multiselectionManager.ForceAllItemToCheckedState,
            SelectedItems = _multiselectionManager.GetSelectedItems()
        });
        multiselectionAction.IsInProgress = false;

        // When the action reports changed data the header checkbox is reset and the manager gets a
        // null selection with its second flag set, since the old selection may no longer match the
        // items.
        if (isDataChanged)
        {
            _allItemsCheckState.Set(HexeTriStateValue.Unchecked);
            _multiselectionManager.SetSelection(null, true);
        }

        StateHasChanged();
    }

    private TItem GetCurrentHighlitedItem()
    {
        // A null index makes both lifted comparisons false, so null, -1 or an index past the end
        // all yield null.
        return _highlightedListItemIndex >= 0 && _highlightedListItemIndex < Items.Count
            ? Items[_highlightedListItemIndex.Value]
            : null;
    }

    private string GetFirstVisibleItemId()
    {
        // The interop returns the DOM id of the first row element visible in the scroll area, or
        // an empty value when none is found.
        var firstVisibleElementId = HexeJsInterops.Dom.GetFirstVisibleElementId(_containerElementId, _scrollableElementId);

        // `Replace` with null removes the prefix, e.g. "hexe-datatable-row-42" becomes "42", which
        // is then matched against `item.Id.ToString()`.
        return string.IsNullOrEmpty(firstVisibleElementId)
            ? null
            : firstVisibleElementId.Replace(ROW_DOM_ELEMENT_ID_PREFIX, null);
    }

    /// <summary>
    /// Moves the highlight by `increment` rows, scrolls the row into view if it left the visible
    /// window, then waits so the scroll can finish before the next move is accepted.
    /// </summary>
    private async ValueTask HighlightItemAsync(int increment)
    {
        if (Items.Count == 0)
        {
            return;
        }

        _highlightInProgress = true;

        // When entering in selectable datatable we first need to highlight the
        // selected item, so when we move up or down we are moving from the selected item.
        if (_highlightedListItemIndex is null && !Configuration.AllowMultiSelection)
        {
            // Items are matched by identifier through the comparer rather than by reference.
            var itemEqualityComparer = IIdentificableEqualityComparer<TIdentifier, TItem>.Default;
            var selectedItemIndex = Items.FindIndex(item => itemEqualityComparer.Equals(item, _selectedItem));
            if (selectedItemIndex != -1)
            {
                _highlightedListItemIndex = selectedItemIndex;
            }
        }

        if (_highlightedListItemIndex is null)
        {
            SetFirstVisibleItemAsHighlighted();
        }

        // The new index is clamped to the list: with 10 items, moving down from 9 stays at 9; with
        // no highlight and no visible row found, moving up gives max(0, 0 - 1) = 0.
        _highlightedListItemIndex = Math.Max(0, Math.Min(Items.Count - 1, (_highlightedListItemIndex ?? 0) + increment));

        StateHasChanged();

        var delayAmount = 50;
        var currentItem = GetCurrentHighlitedItem();
        var firstVisibleElementId = GetFirstVisibleItemId();
        int? firstVisibleItemListIndex = null;

        if (!string.IsNullOrEmpty(firstVisibleElementId))
        {
            // The DOM id text is compared to `Id.ToString()` ignoring case; no match yields -1,
            // which places the window before the list.
            firstVisibleItemListIndex = Items.FindIndex(item => item.Id.ToString()?.Equals(firstVisibleElementId, StringComparison.OrdinalIgnoreCase) ?? false);
        }

        // Scrolls only when the highlighted row is outside the visible window; with first visible
        // index 5 and 10 visible rows, it scrolls for indexes below 5 or above 13, the minus two
        // keeping the last partly visible row out of the safe range.
        if (currentItem is not null
            && firstVisibleItemListIndex is not null
            && (_highlightedListItemIndex < firstVisibleItemListIndex
                || _highlightedListItemIndex > firstVisibleItemListIndex + _visibleItemsCount - 2))
        {
            // Scrolls smoothly to the row with a -90 offset; the extra delay below gives that
            // animation time before `_highlightInProgress` is cleared.
            HexeJsInterops.Dom
                .ScrollToElement(GetItemDOMElementId(currentItem.Id), _scrollableElementId, true, "smooth", -90);
            delayAmount += 100;
        }

        // simulate a smooth scroll using a delay
        await Task.Delay(delayAmount);
        _highlightInProgress = false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static string GetItemDOMElementId(TIdentifier identifier)
    {
        // For Id 42 this gives "hexe-datatable-row-42"; ids must be unique among items since the
        // same value keys rows in the render tree.
        return $"{ROW_DOM_ELEMENT_ID_PREFIX}{identifier}";
    }

    private void SetFirstVisibleItemAsHighlighted()
    {
        var firstVisibleItemId = GetFirstVisibleItemId();
        if (string.IsNullOrEmpty(firstVisibleItemId))
        {
            return;
        }

        // Sets -1 when no item's Id matches the visible DOM id, which `GetCurrentHighlitedItem`
        // treats as no item.
        _highlightedListItemIndex = Items.FindIndex(item => item.Id.ToString()?.Equals(firstVisibleItemId, StringComparison.OrdinalIgnoreCase) ?? false);
    }

    /// <summary>
    /// Sets the visible row count and body height, returning true only if the height in pixels
    /// changed so callers can skip a render.
    /// </summary>
    private bool UpdateVisibleRowCount()
    {
        if (Configuration.VisibleItemsCount is not null)
        {
            _visibleItemsCount = Configuration.VisibleItemsCount.Value;
        }
        else
        {
            // Subtracts fixed header, footer and border heights from the measured element height
            // to get the space left for rows.
            var availableHeight = HexeJsInterops.Dom.GetElementAvailableFullHeight(_tableElementId)
                - 30  // Header height
                - 35  // Footer height
                - 2;  // To take into account borders

            decimal singleRowHeight = DatatableHelper.ROW_HEIGHT; // 26px + 4px for margin and padding 
            // The cast truncates partial rows and `MinVisibleItemsCount` sets a floor; e.g. with
            // 433px left and a 30px row height, 14.43 becomes 14 rows.
            _visibleItemsCount = Math.Max(Configuration.MinVisibleItemsCount ?? 0, (int)(availableHeight / singleRowHeight));
        }

        var newHeight = _visibleItemsCount * DatatableHelper.ROW_HEIGHT;
        var isRenderRequired = newHeight != _height;
        _height = newHeight;

        return isRenderRequired;
    }

    private void ComputeColumnsWidth()
    {
        // Space used by the checkbox cell and the row-actions cell is removed first, so only the
        // data columns share the remaining width.
        _columnWidthCSSVariables =
            DatatableHelper.ComputeColumnsWidth(
                _columnsToRender,
                _currentAvailableMaxColumnsWidth
                    - (Configuration.AllowMultiSelection ? DatatableHelper.SELECTION_CELL_WIDTH : 0) // checkbox cell width
                    - DatatableHelper.GetRowActionsColumnWidth(Configuration.RowActions.Count));
    }

    private void UpdateColumnsToRender()
    {
        // The total-amounts flag is reset with the list, so it is true only if some currently
        // visible number column has a `Value` getter.
        _columnsToRender.Clear();
        _areTotalAmountsToComputeOnMultiselection.Set(false);

        foreach (var columnDefinition in Configuration.ColumnDefinitions)
        {
            // `IsHidden` is evaluated only here; a column whose visibility changes later stays as
            // it was until the next `Redraw`.
            if (columnDefinition.IsHidden?.Invoke() is true)
            {
                continue;
            }

            _columnsToRender.Add(columnDefinition);

            if (columnDefinition is HexeDatatableColumnDefinitionNumber<TItem> columnDefinitionNumber && columnDefinitionNumber.Value is not null)
            {
                _areTotalAmountsToComputeOnMultiselection.Set(true);
            }
        }

        // Placeholder skeleton widths are refreshed for the new column set so loading rows match
        // the visible columns.
        DatatableHelper.UpdateRowPlaceholderCache(_placeholderRowsSkeletonWidthsCache, _columnsToRender);
    }

    private void OnAllItemsCheckStateChange(HexeTriStateValue value)
    {
        _allItemsCheckState.Set(value);
        // Indeterminate leaves `ForceAllItemToCheckedState` unchanged; only the explicit Checked
        // and Unchecked states switch it.
        if (value == HexeTriStateValue.Checked)
        {
            _multiselectionManager.ForceAllItemToCheckedState = true;
        }
        else if (value == HexeTriStateValue.Unchecked)
        {
            _multiselectionManager.ForceAllItemToCheckedState = false;
        }

        // Totals are dropped and the totals view hidden, since they no longer match a selection
        // that now covers all or none of the items.
        _columnsToRenderTotalAmounts.Clear();
        _areMultiselectionTotalAmountsVisible.Set(false);
    }

    private void OnItemRowCheckChange(TItem rowItem, bool isChecked)
    {
        // Unchecking one row while all are forced checked turns the forced state into an explicit
        // selection of every other item; this path returns before the totals loop below.
        if (_allItemsCheckState == HexeTriStateValue.Checked && !isChecked)
        {
            var itemEqualityComparer = IIdentificableEqualityComparer<TIdentifier, TItem>.Default;

            // when forcing all items to checked state the multiselection manager
            // adds all items to its internal list, so we need
            // to check each item to add it again to the selection.
            var itemsToCheck = Items.Where(item => !itemEqualityComparer.Equals(item, rowItem)).ToArray();
            _multiselectionManager.ForceAllItemToCheckedState = false;
            _multiselectionManager.ChangeItemsCheckStatus(itemsToCheck, true);
            return;
        }

        _multiselectionManager.ChangeItemCheckStatus(rowItem, isChecked);

        // recompute columns total amounts that respects the new matches
        var selectedItems = _multiselectionManager.GetSelectedItems();

        // Only visible number columns with a `Value` getter get totals; null values count as 0,
        // e.g. 10.5, null and 4 sum to 14.5, and each total replaces the previous one for that
        // column Id.
        foreach (var columToRender in _columnsToRender)
        {
            if (columToRender is HexeDatatableColumnDefinitionNumber<TItem> columnDefinitionNumber
                && columnDefinitionNumber.Value is not null)
            {
                decimal totalAmount = 0;
                foreach (var selectedItem in selectedItems)
                {
                    totalAmount += columnDefinitionNumber.Value(selectedItem) ?? 0;
                }

                _columnsToRenderTotalAmounts[columToRender.Id] = totalAmount;
            }
        }
    }

    private void ToggleMultiselectionMode()
    {
        // Switches the bottom bar between the multi-selection actions and the per-column totals
        // row.
        _areMultiselectionTotalAmountsVisible.Set(!_areMultiselectionTotalAmountsVisible);
        StateHasChanged();
    }

    private int GetAvailableMaxColumnsWidth()
    {
        // Missing measurements fall back to 0 through `GetValueOrDefault`.
        var tableWidth = HexeJsInterops.Dom.GetPropertyIntValueBySelector($"#{_tableElementId} .hexe-datatable-header", "offsetWidth").GetValueOrDefault();
        var tableBodyWidth = HexeJsInterops.Dom.GetPropertyIntValueBySelector($"#{_tableElementId} .hexe-datatable-body", "offsetWidth");
        var tableBodyScrollbarWidth = HexeJsInterops.Dom.GetPropertyIntValueBySelector($"#{_tableElementId} .hexe-datatable-body", "clientWidth");

        // Body offset width minus client width is the vertical scrollbar width, which the columns
        // cannot use; e.g. header 800, body 800 and client 783 give 800 - 17 = 783.
        return tableWidth - (tableBodyWidth.GetValueOrDefault() - tableBodyScrollbarWidth.GetValueOrDefault());
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers passed to the builder must stay fixed per source position, as
        // Blazor's diffing relies on them; new elements need numbers not used elsewhere in this
        // tree.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", _tableElementId);
        builder.AddAttribute(2, "class", "hexe-datatable simple " + Class);
        builder.AddAttribute(3, "style", _columnWidthCSSVariables);

        // hidden input used to capture the keyboard focus
        builder.OpenElement(4, "input");
        // The input is invisible but focusable, so key presses on the table reach `OnKeyDownAsync`
        // and focus changes drive the highlight.
        builder.AddAttribute(5, "style", "width:0px; height:0px; opacity:0; overflow:hidden; display:inherit;");
        builder.AddAttribute(6, "tabindex", TabIndex);
        builder.AddAttribute(7, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, EventHelper.AsNonRenderingEventHandler<KeyboardEventArgs>(new Func<KeyboardEventArgs, Task>(OnKeyDownAsync))));
        builder.AddAttribute(8, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, EventHelper.AsNonRenderingEventHandler(new Action(OnFocus))));
        builder.AddAttribute(9, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, EventHelper.AsNonRenderingEventHandler(new Action(OnBlur))));
        builder.CloseElement();
        builder.AddMarkupContent(10, "\r\n\r\n    ");

        builder.OpenElement(11, "div");
        // The "focused" class is suppressed while loading, even if the hidden input has focus.
        builder.AddAttribute(12, "class", "hexe-datatable-container " + (!IsLoading && _hasFocus ? "focused" : null));

        BuildHeader(builder);
        builder.AddMarkupContent(35, "\r\n\r\n        ");
        BuildBody(builder);
        builder.AddMarkupContent(91, "\r\n\r\n        ");
        BuildBottomBar(builder);

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Header cells follow the same order as body cells: selection cell, data columns, then an
    /// empty cell as wide as the row actions, keeping columns aligned.
    /// </summary>
    private void BuildHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "hexe-datatable-header");

        if (Configuration.AllowMultiSelection)
        {
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "hexe-datatable-header-cell selection");
            // The selection header cell is kept even without items so columns stay aligned; only
            // the checkbox inside is omitted while loading or when there are no rows.
            if (!IsLoading && Items.Count > 0)
            {
                builder.OpenComponent<HexeTriStateCheckBox>(17);
                builder.AddComponentParameter(18, "State", _allItemsCheckState.Get());
                builder.AddComponentParameter(19, "StateChanged", EventCallback.Factory.Create<HexeTriStateValue>(this, OnAllItemsCheckStateChange));
                builder.AddComponentParameter(20, "TabIndex", (int?)-1);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        foreach (var column in _columnsToRender)
        {
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "data-column-id", column.Id);
            builder.AddAttribute(23, "class", column.GetCssClasses(true));
            builder.AddAttribute(24, "style", "width:var(" + column.CssColumnWidthVariable + ");");
            // Keying by column Id lets Blazor keep each header cell's element when columns are
            // added, hidden or reordered.
            builder.SetKey(column.Id);

            builder.OpenComponent<HexeTooltip>(25);
            builder.AddComponentParameter(26, "Delay", (int?)500);
            builder.AddComponentParameter(27, "Text", column.Title);
            builder.AddComponentParameter(28, "Class", "hexe-typography-ellipsis");
            builder.AddAttribute(29, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(30, column.Title)));
            builder.CloseComponent();

            // The resize handle is static markup; dragging it is handled on the JS side, which
            // reports back through `OnHeaderColumnsResize`.
            builder.AddMarkupContent(31, "\r\n\r\n                    <div class=\"resize-handle\"></div>");
            builder.CloseElement();
        }

        if (Configuration.RowActions.Count > 0)
        {
            var rowActionsWidth = DatatableHelper.GetRowActionsColumnWidth(Configuration.RowActions.Count);
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "hexe-datatable-header-cell empty");
            builder.AddAttribute(34, "style", "width:" + rowActionsWidth + "px;");
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// The body has a fixed pixel height from `UpdateVisibleRowCount`, so its content scrolls; the
    /// inner container is the element the first-visible-row lookup scans.
    /// </summary>
    private void BuildBody(RenderTreeBuilder builder)
    {
        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "id", _scrollableElementId);
        builder.AddAttribute(38, "class", "hexe-datatable-body");
        builder.AddAttribute(39, "style", "height:" + _height + "px;");

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "id", _containerElementId);

        if (IsLoading)
        {
            BuildPlaceholderRows(builder);
        }
        else
        {
            BuildItemRows(builder);
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws one skeleton row per visible row while loading, so the table keeps its height; there
    /// is no selection placeholder cell.
    /// </summary>
    private void BuildPlaceholderRows(RenderTreeBuilder builder)
    {
        for (var rowIndex = 0; rowIndex < _visibleItemsCount; rowIndex++)
        {
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "hexe-datatable-row placeholder");
            builder.SetKey(rowIndex);

            // Row 45 uses cache entry 5, so skeleton widths repeat every 40 rows.
            var skeletonWidths = _placeholderRowsSkeletonWidthsCache[rowIndex % 40];
            foreach (var column in _columnsToRender)
            {
                // Columns with no cached width fall back to a 20% skeleton.
                var skeletonWidth = skeletonWidths.GetValueOrDefault(column.Id) ?? "20%";

                builder.OpenElement(44, "div");
                builder.AddAttribute(45, "class", "hexe-datatable-cell hexe-skeleton");
                builder.AddAttribute(46, "style", "width:var(" + column.CssColumnWidthVariable + "); " + (column.NoGrow ? "flex-grow:0;" : null));
                builder.SetKey(column.Id);

                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "p-4 full-width");
                builder.OpenElement(49, "span");
                builder.AddAttribute(50, "class", "d-block hexe-skeleton-layout");
                builder.AddAttribute(51, "style", "width:" + skeletonWidth + "; height:15px;");
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }

            if (Configuration.RowActions.Count > 0)
            {
                var rowActionsWidth = DatatableHelper.GetRowActionsColumnWidth(Configuration.RowActions.Count);
                builder.OpenElement(52, "div");
                builder.AddAttribute(53, "class", "hexe-datatable-cell empty");
                builder.AddAttribute(54, "style", "width:" + rowActionsWidth + "px;");
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }

    private void BuildItemRows(RenderTreeBuilder builder)
    {
        for (var itemIndex = 0; itemIndex < Items.Count; itemIndex++)
        {
            var item = Items[itemIndex];

            // The builder is reused and cleared per row; e.g. row 0 with a click handler, focus
            // and highlight gets "hexe-datatable-row multiline clickable-row even highlighted".
            _renderRowItemClassBuilder.Clear().Append("hexe-datatable-row multiline");
            if (OnRowClick.HasDelegate)
            {
                _renderRowItemClassBuilder.Append(" clickable-row");
            }

            // "even" is based on the zero-based index, so the first, third and fifth rows get it.
            if (itemIndex % 2 == 0)
            {
                _renderRowItemClassBuilder.Append(" even");
            }

            // The highlight only shows while the table has focus, although the index itself is
            // kept on blur.
            if (_hasFocus && itemIndex == _highlightedListItemIndex)
            {
                _renderRowItemClassBuilder.Append(" highlighted");
            }

            if (RowClass is not null)
            {
                _renderRowItemClassBuilder.Append(' ');
                _renderRowItemClassBuilder.Append(RowClass(item));
            }

            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "id", GetItemDOMElementId(item.Id));
            builder.AddAttribute(57, "class", _renderRowItemClassBuilder.ToString());
            builder.AddAttribute(58, "style", RowStyle?.Invoke(item));
            builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler(new Func<Task>(() => OnRowClickInternalAsync(item)))));
            // Rows are keyed by item Id so re-sorted or reloaded lists keep row elements matched
            // to their items; duplicate Ids would break this keying.
            builder.SetKey(item.Id);

            if (Configuration.AllowMultiSelection)
            {
                builder.OpenElement(60, "div");
                builder.AddAttribute(61, "class", "hexe-datatable-cell selection");
                builder.OpenComponent<HexeCheckBox>(62);
                // The checkbox state comes from the manager each render; changes go through
                // `OnItemRowCheckChange`, which also updates totals.
                builder.AddComponentParameter(63, "Checked", _multiselectionManager.IsItemChecked(item));
                builder.AddComponentParameter(64, "CheckedChanged", EventCallback.Factory.Create<bool>(this, EventHelper.AsNonRenderingEventHandler<bool>(new Action<bool>(value => OnItemRowCheckChange(item, value)))));
                builder.AddComponentParameter(65, "TabIndex", (int?)-1);
                builder.CloseComponent();
                builder.CloseElement();
            }

            foreach (var column in _columnsToRender)
            {
                builder.OpenElement(66, "div");
                builder.AddAttribute(67, "class", column.GetCssClasses(false));
                builder.AddAttribute(68, "style", "width:var(" + column.CssColumnWidthVariable + ");");
                builder.SetKey(column.Id);
                // Each column definition renders its own cell content for the item.
                builder.AddContent(69, column.RenderContent(item));
                builder.CloseElement();
            }

            if (Configuration.RowActions.Count > 0)
            {
                BuildRowActions(builder, item);
            }

            builder.CloseElement();
        }
    }

    /// <summary>
    /// The cell width is based on the total action count, including actions hidden for this item,
    /// so every row's actions cell has the same width.
    /// </summary>
    private void BuildRowActions(RenderTreeBuilder builder, TItem item)
    {
        var rowActionsWidth = DatatableHelper.GetRowActionsColumnWidth(Configuration.RowActions.Count);

        builder.OpenElement(70, "div");
        builder.AddAttribute(71, "style", "width:auto; min-width:" + rowActionsWidth + "px; max-width:" + rowActionsWidth + "px;");
        builder.AddAttribute(72, "class", "hexe-datatable-cell row-actions gap-x-4");

        // Up to three actions are shown as separate icon buttons with tooltips; four or more
        // collapse into a single dropdown menu.
        if (Configuration.RowActions.Count <= 3)
        {
            for (var actionIndex = 0; actionIndex < Configuration.RowActions.Count; actionIndex++)
            {
                var action = Configuration.RowActions[actionIndex];
                // Hidden actions are decided per item, so different rows can show different
                // actions.
                if (action.IsHidden?.Invoke(item) is true)
                {
                    continue;
                }

                builder.OpenComponent<HexeTooltip>(73);
                builder.AddComponentParameter(74, "Text", action.Description);
                builder.AddAttribute(75, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenComponent<HexeIconButton>(76);
                    contentBuilder.AddComponentParameter(77, "TabIndex", (int?)-1);
                    contentBuilder.AddComponentParameter(78, "Icon", action.Icon);
                    contentBuilder.AddComponentParameter(79, "Color", action.Color);
                    // The lambda captures this row's item and action, so each button invokes the
                    // action for its own row.
                    contentBuilder.AddComponentParameter(80, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(new Func<Task>(() => action.Action(item)))));
                    contentBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }
        else
        {
            builder.OpenComponent<HexeDropdownMenu>(81);
            // The menu's reference button toggles the menu through the context the dropdown passes
            // in.
            builder.AddAttribute(82, "Reference", (RenderFragment<HexeDropdownMenu>)(context => referenceBuilder =>
            {
                referenceBuilder.OpenComponent<HexeIconButton>(83);
                referenceBuilder.AddComponentParameter(84, "Icon", new HexeIconName(HexeWellKnownIconType.MoreVert));
                referenceBuilder.AddComponentParameter(85, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(new Action(context.Toggle))));
                referenceBuilder.CloseComponent();
            }));
            builder.AddAttribute(86, "Content", (RenderFragment)(contentBuilder =>
            {
                // Menu entries are built lazily when the dropdown renders its content, applying
                // the same per-item hidden check as the inline buttons.
                foreach (var action in Configuration.RowActions)
                {
                    if (action.IsHidden?.Invoke(item) is true)
                    {
                        continue;
                    }

                    contentBuilder.OpenComponent<HexeDropdownMenuItem>(87);
                    contentBuilder.AddComponentParameter(88, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(new Func<Task>(() => action.Action(item)))));
                    contentBuilder.AddAttribute(89, "ChildContent", (RenderFragment)(itemBuilder => itemBuilder.AddContent(90, action.Description)));
                    contentBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// The item count and bottom actions are shown only when not loading, while the multi-selection
    /// bar is appended regardless in multi-selection mode.
    /// </summary>
    private void BuildBottomBar(RenderTreeBuilder builder)
    {
        builder.OpenElement(92, "div");
        builder.AddAttribute(93, "class", "hexe-datatable-bottombar");

        if (!IsLoading)
        {
            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "class", "hexe-datatable-bottombar-info");
            builder.OpenComponent<HexeText>(96);
            builder.AddComponentParameter(97, "Type", HexeTextType.Body2);
            builder.AddComponentParameter(98, "Class", "hexe-typography-ellipsis");
            builder.AddAttribute(99, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                // Only a count of exactly 1 uses the singular label; 0 and every other count use
                // the plural.
                if (Items.Count == 1)
                {
                    contentBuilder.AddContent(100, $"{Items.Count} {_stringLocalizer["Item"]}");
                    return;
                }

                contentBuilder.AddContent(101, $"{Items.Count} {_stringLocalizer["Items"]}");
            }));
            builder.CloseComponent();
            builder.CloseElement();

            if (Configuration.BottomActions.Count > 0)
            {
                builder.OpenElement(102, "div");
                builder.AddAttribute(103, "class", "hexe-datatable-bottombar-actions ml-8");
                foreach (var bottomAction in Configuration.BottomActions)
                {
                    // Hidden and disabled checks are re-evaluated on each render, so bottom
                    // actions can react to outside state changes after a render.
                    if (bottomAction.IsHidden?.Invoke() is true)
                    {
                        continue;
                    }

                    builder.OpenComponent<HexeButton>(104);
                    builder.AddComponentParameter(105, "Color", bottomAction.Color);
                    builder.AddComponentParameter(106, "Size", ButtonSize.Small);
                    builder.AddComponentParameter(107, "Variant", ButtonVariant.Filled);
                    builder.AddComponentParameter(108, "Disabled", bottomAction.IsDisabled?.Invoke() is true);
                    builder.AddComponentParameter(109, "OnClick", EventCallback.Factory.Create(this, bottomAction.Action));
                    builder.AddAttribute(110, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(111, bottomAction.Description)));
                    builder.CloseComponent();
                }
                builder.CloseElement();
            }
        }

        if (Configuration.AllowMultiSelection)
        {
            BuildMultiselectionBar(builder);
        }

        builder.CloseElement();
    }

    /// <summary>
    /// The bar becomes visible via its class whenever something is selected or all items are forced
    /// checked; it shows either per-column totals or the selection text with actions.
    /// </summary>
    private void BuildMultiselectionBar(RenderTreeBuilder builder)
    {
        var areTotalAmountsVisible = _areMultiselectionTotalAmountsVisible.Get();

        builder.OpenElement(112, "div");
        builder.AddAttribute(113, "class", "hexe-datatable-bottombar-multiselection " + (_multiselectionManager.SelectedItemsCount > 0 || _multiselectionManager.ForceAllItemToCheckedState ? "visible" : null));

        // The totals toggle button only exists when some visible number column has values to sum.
        if (_areTotalAmountsToComputeOnMultiselection.Get())
        {
            builder.OpenComponent<HexeTooltip>(114);
            builder.AddComponentParameter(115, "Text", areTotalAmountsVisible ? "Mostra azioni" : "Mostra totali");
            builder.AddAttribute(116, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<HexeIconButton>(117);
                contentBuilder.AddComponentParameter(118, "Icon", new HexeIconName(HexeWellKnownIconType.Calculate));
                contentBuilder.AddComponentParameter(119, "Class", "mx-4 p-0");
                contentBuilder.AddComponentParameter(120, "Style", areTotalAmountsVisible ? "position:absolute; top:7px;" : string.Empty);
                contentBuilder.AddComponentParameter(121, "Color", areTotalAmountsVisible ? ButtonColor.Primary : ButtonColor.Neutral);
                contentBuilder.AddComponentParameter(122, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(new Action(ToggleMultiselectionMode))));
                contentBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        builder.OpenElement(123, "div");
        builder.AddAttribute(124, "class", "hexe-datatable-bottombar-info");
        if (areTotalAmountsVisible)
        {
            // An empty selection cell keeps the totals row aligned with the checkbox column above
            // it.
            if (Configuration.AllowMultiSelection)
            {
                builder.AddMarkupContent(125, "<div class=\"hexe-datatable-cell selection\"></div>");
            }

            foreach (var column in _columnsToRender)
            {
                builder.OpenElement(126, "div");
                builder.AddAttribute(127, "class", column.GetCssClasses(false));
                builder.AddAttribute(128, "style", "width:var(" + column.CssColumnWidthVariable + ");");
                builder.SetKey(column.Id);
                builder.OpenElement(129, "div");
                builder.AddAttribute(130, "class", "hexe-typography-ellipsis p-4");
                // Columns without a computed total render an empty cell so the rest stay in line
                // with the body columns.
                if (_columnsToRenderTotalAmounts.TryGetValue(column.Id, out var totalAmount))
                {
                    builder.AddContent(131, _applicationConfiguration.FormatCurrency(totalAmount, null, false, null));
                }
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        else
        {
            builder.OpenComponent<HexeText>(132);
            builder.AddComponentParameter(133, "Type", HexeTextType.Body2);
            builder.AddComponentParameter(134, "Class", "hexe-typography-ellipsis mt-2");
            builder.AddAttribute(135, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                // A partial selection shows the count; a full or forced selection shows a
                // different text, and zero selected with nothing forced shows nothing.
                if (_multiselectionManager.SelectedItemsCount > 0 && _multiselectionManager.SelectedItemsCount < Items.Count)
                {
                    contentBuilder.AddContent(136, $"{_multiselectionManager.SelectedItemsCount} elementi selezionati");
                    return;
                }

                if (_multiselectionManager.ForceAllItemToCheckedState || _multiselectionManager.SelectedItemsCount == Items.Count)
                {
                    contentBuilder.AddContent(137, "Tutti gli elementi sono stati selezionati");
                }
            }));
            builder.CloseComponent();
        }
        builder.CloseElement();

        // Multi-selection actions are shown only in the actions view, not alongside the totals.
        if (!areTotalAmountsVisible)
        {
            builder.OpenElement(138, "div");
            builder.AddAttribute(139, "class", "hexe-datatable-bottombar-multiselection-actions ml-8 mr-4");
            foreach (var multiselectionAction in Configuration.MultiselectionActions)
            {
                if (multiselectionAction.IsHidden?.Invoke() is true)
                {
                    continue;
                }

                builder.OpenComponent<HexeButton>(140);
                builder.AddComponentParameter(141, "Color", multiselectionAction.Color);
                builder.AddComponentParameter(142, "Variant", ButtonVariant.Filled);
                builder.AddComponentParameter(143, "Size", ButtonSize.Small);
                builder.AddComponentParameter(144, "ShowLoading", multiselectionAction.IsInProgress);
                // An action is disabled by its own predicate or while it is already running, which
                // blocks a second click until `InvokeMultiselectionActionAsync` finishes.
                builder.AddComponentParameter(145, "Disabled", multiselectionAction.IsDisabled?.Invoke() is true || multiselectionAction.IsInProgress);
                builder.AddComponentParameter(146, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(new Func<Task>(() => InvokeMultiselectionActionAsync(multiselectionAction)))));
                builder.AddAttribute(147, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(148, multiselectionAction.Description)));
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
