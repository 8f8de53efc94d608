/*
 * Code-behind of the generic datatable component. Parameter-change observers subscribe to
 * ItemsProvider and Configuration events and keep a user-editable _displayConfiguration (visible
 * columns, ordering, grouping), optionally restored from a parent state handler; from it
 * Initialize and the change handlers derive the rendered columns, CSS width variables, footer
 * colspan styles and row fragments that BuildRenderTree reads. After the first render
 * HexeJsInterops measures the header and available height, which sets column widths and rows per
 * page and starts loading. Keyboard navigation, single and multi selection with totals, export and
 * the scroll scrubber build on this state.
 */
using System.Runtime.CompilerServices;
using System.Text;
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.DropdownMenus;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Inputs;
using Telvevan.Components.Interops;
using Telvevan.Components.Progress;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Services.Dialog;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.Sidenav;
using Telvevan.Components.Services.Toast;
using Telvevan.Components.Shared;
using Telvevan.Components.Tooltips;
using Telvevan.Components.Typography;
using Telvevan.Components.Virtualization;
using Telvevan.MVVM.Extensions;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;

namespace Telvevan.Components.Datatable;

[OptimizeRender]
[OptimizeSetParameters(SkipCallBaseImpl = true)]
[HexeInteropBundleType(HexeInteropBundleType.Full)]
public partial class HexeDatatable<TIdentifier, TItem, TFilters> : ComponentBase, IDisposable, IOnWheelListenerComponent, IDatatableInterops
    where TItem : class, IIdentificable<TIdentifier>
    where TFilters : IFilters
{
    /// <summary>
    /// Pixel height subtracted from the measured space when the toolbar is shown.
    /// </summary>
    private const int TOOLBAR_HEIGHT = 41;
    /// <summary>
    /// Width kept free for the scroll scrubber, both in the column width budget and as the
    /// totals-row spacer.
    /// </summary>
    private const int SCROLL_SCRUBBER_WIDTH = 25;
    /// <summary>
    /// Extra rows passed as Overscan to the virtualizer and to the HTTP initialization request.
    /// </summary>
    private const int OVERSCAN = 3;
    /// <summary>
    /// Floor for _itemsPerPage, so the page size never drops below one row however little height is
    /// measured.
    /// </summary>
    private const int MIN_ITEMS_PER_PAGE = 1;

    //**** These are the magic number used for showing the datatable scrubber ****
    private static readonly decimal PAGE_COLLAPSE_MAGIC_NUMBER_OFFSET = 37; //The offset of each datatable row scrubber container from the respective scrollbar "thumb". If no scrolling is available, it remains fixed at the top
    private static readonly decimal PAGE_COLLAPSE_MAGIC_NUMBER_BREAKPOINT = 17; //The median of a datatable page is calculated from the top of the scrollbar component (340px) to when the thumb or "glass components" begins (283px)

    /// <summary>
    /// _isToolbarVisible is written by ToolbarContent during rendering and read by
    /// UpdateVisibleTableRowCount; _isStateRestored is set when the parent state handler restored
    /// saved state, and then the configuration handlers keep the restored display settings.
    /// </summary>
    protected internal bool _isToolbarVisible;
    protected internal bool _hasFocus;
    protected internal bool _isStateRestored;
    protected internal bool _isExportInProgress;
    private readonly string _scrollScrubberElementId;
    /// <summary>
    /// Set after the first ScrollScrubber.Initialize call; later scrubber changes go through
    /// ScrollScrubber.Update.
    /// </summary>
    protected internal bool _isScrollScrubberInitialized;
    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree, so it stays null until the first
    /// render.
    /// </summary>
    private HexeVirtualize<HexeDatatableRenderRow<TItem>> _virtualizeRef = null!;
    private int _itemsPerPage;
    private int _availableHeight;
    /// <summary>
    /// Set while HighlightItemAsync runs, including its closing delay; move keys are ignored during
    /// that time.
    /// </summary>
    private bool _highlightInProgress;
    /// <summary>
    /// ItemIndex of the keyboard-highlighted render row, or null when nothing is highlighted; a
    /// wheel scroll clears it.
    /// </summary>
    private int? _highlightedListItemIndex;
    /// <summary>
    /// Keeps ItemsProvider_OnError to one open error dialog; errors raised meanwhile are not shown.
    /// </summary>
    private bool _isErrorVisible;
    /// <summary>
    /// Last measured header width; OnResize recomputes column widths only when the new measurement
    /// differs.
    /// </summary>
    private int _currentAvailableMaxColumnsWidth;
    private string _columnWidthCSSVariables = string.Empty;
    /// <summary>
    /// Set when the column set or widths change without a window resize; the next non-first
    /// OnAfterRenderAsync clears it and calls Datatable.Update once.
    /// </summary>
    private bool _isInteropUpdateRequired;
    /// <summary>
    /// Computed once in the constructor from TItem, so the obsolete check in item rows never casts
    /// an item lacking IObsoleteEntity.
    /// </summary>
    private readonly bool _handleObsolete;
    protected readonly IStringLocalizer<Translations> _stringLocalizer;
    protected readonly IClientApplicationConfiguration _applicationConfiguration;
    protected readonly IHexeSidenavService _sidenavService;
    private readonly IHexeDialogService _dialogService;
    private readonly WebServerHttpClient _httpClient;
    private readonly IHexeToastService _toastService;
    private readonly IOptions<RenbetiaComponentOptions> _options;
    /// <summary>
    /// Row content fragments chosen by UpdateRowRenderers from ordering, multiselection and row
    /// actions; they stay unset until Initialize.
    /// </summary>
    private RenderFragment<HexeDatatableRenderRow<TItem>> _renderRowHeaderContent = null!;
    private RenderFragment<HexeDatatableRenderRow<TItem>> _renderRowItemContent = null!;
    private RenderFragment<HexeDatatableRenderRow<TItem>> _renderRowFooterContent = null!;
    /// <summary>
    /// Unique element id shared by the root div, the JS bindings and the header width selector.
    /// </summary>
    protected readonly string _tableElementId = ComponentHelper.CreateUniqueId("dtb");
    /// <summary>
    /// Token passed to the export request; Dispose cancels it.
    /// </summary>
    protected readonly CancellationTokenSource _cancellationTokenSource = new();
    private readonly List<DatatableScrollScrubberPagePoint> _scrollScrubberPagePoints = [];

    [PreserveState]
    private readonly ComponentStateReference<bool> _showScrollScrubber = new(false);

    /// <summary>
    /// Tracks checked items and the ForceAllItemToCheckedState flag used by select-all; Initialize
    /// subscribes to its OnRenderRequired event and Dispose releases it.
    /// </summary>
    [PreserveState]
    private readonly DatatableMultiselectionManager<TIdentifier, TItem> _multiselectionManager = new();

    /// <summary>
    /// Tri-state of the header select-all box, recomputed from selection counts by
    /// MultiselectionManager_OnRenderRequired; GetSelection reports it as AllItemsCheckChecked when
    /// Checked.
    /// </summary>
    [PreserveState]
    private readonly ComponentStateReference<HexeTriStateValue> _allItemsCheckState = new(HexeTriStateValue.Unchecked);

    /// <summary>
    /// Single selected item, set by row clicks and SelectItem, and the start row for focus and
    /// keyboard moves.
    /// </summary>
    [PreserveState]
    private readonly ComponentStateReference<TItem?> _selectedItem = new(null);

    [PreserveState]
    private readonly ComponentStateReference<bool> _areMultiselectionTotalAmountsVisible = new(false);

    [PreserveState]
    private readonly ComponentStateReference<bool> _areTotalAmountsToComputeOnMultiselection = new(false);

    /// <summary>
    /// Sum of each number column over the selected items, keyed by column id.
    /// </summary>
    [PreserveState]
    private readonly Dictionary<int, decimal> _columnsToRenderTotalAmounts = [];

    /// <summary>
    /// User-facing view settings: column visibility and order, groupings, orderings and the
    /// filter-edit flag; they are pushed to ItemsProvider.OrderBy and GroupBy and edited through a
    /// clone in the configuration sidenav.
    /// </summary>
    [PreserveState]
    private protected readonly DatatableDisplayConfiguration _displayConfiguration = new();

    /// <summary>
    /// Visible columns in display order, rebuilt by UpdateColumnsToRender; header, rows,
    /// placeholders and footers all iterate this list.
    /// </summary>
    private readonly List<HexeDatatableColumnDefinition<TItem>> _columnsToRender = [];
    private readonly List<IHexeDatatableFooterRowDefinition> _footerRowsToRender = [];
    /// <summary>
    /// Forty skeleton-width sets for placeholder rows, chosen by placeholder index modulo 40 and
    /// refilled when the columns change.
    /// </summary>
    private readonly Dictionary<int, string>[] _placeholderRowsSkeletonWidthsCache = new Dictionary<int, string>[40];
    /// <summary>
    /// Footer cell width styles keyed by footer row index, column id (-1 for the leading cell) and
    /// whether the style is for the right filler.
    /// </summary>
    private readonly Dictionary<(int FooterRowIndex, int ColumnDefinitionId, bool IsRight), string> _footerRowsColspans = [];
    private readonly StringBuilder _renderRowItemClassBuilder = new();
    private bool _trackParameterChanges = true;

    public HexeDatatable(
        IStringLocalizer<Translations> stringLocalizer,
        IClientApplicationConfiguration applicationConfiguration,
        IHexeDialogService dialogService,
        WebServerHttpClient httpClient,
        IHexeToastService toastService,
        IHexeSidenavService sidenavService,
        IOptions<RenbetiaComponentOptions> options)
    {
        _stringLocalizer = stringLocalizer;
        _applicationConfiguration = applicationConfiguration;
        _dialogService = dialogService;
        _httpClient = httpClient;
        _toastService = toastService;
        _sidenavService = sidenavService;
        _options = options;
        // The scrubber id derives from the unique table id, so each table instance gets its own.
        _scrollScrubberElementId = _tableElementId + "_scroll_scrubber";
        _handleObsolete = typeof(TItem).IsAssignableTo(typeof(MVVM.Abstractions.IObsoleteEntity));
    }

    /// <summary>
    /// Used in the state store key and passed to the virtualizer as its Name.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public string Name { get; set; } = null!;

    [CascadingParameter]
    public ITelleVotateHandler? ParentStateHandler { get; set; }

    [Parameter]
    [EditorRequired]
    public HexeDatatableItemsProvider<TItem, TFilters> ItemsProvider { get; set; } = null!;

    [Parameter]
    [EditorRequired]
    public HexeDatatableConfiguration<TItem> Configuration { get; set; } = null!;

    [Parameter]
    public EventCallback<TItem> OnRowClick { get; set; }

    /// <summary>
    /// Extra classes per item, appended after the built-in row classes.
    /// </summary>
    [Parameter]
    public Func<TItem, string>? RowClass { get; set; }

    [Parameter]
    public Func<TItem, string>? RowStyle { get; set; }

    /// <summary>
    /// Tab index of the hidden input that takes the table's keyboard focus.
    /// </summary>
    [Parameter]
    public int? TabIndex { get; set; }

    /// <summary>
    /// Builds a per-table store key from the parent key and Name, e.g. StoreKey orders and Name
    /// main give orders_tbl_main, restores any saved state into this instance, then registers the
    /// instance under that key; the restore result decides whether later configuration changes may
    /// overwrite the display settings.
    /// </summary>
    [ObserveParameterChange(nameof(ParentStateHandler))]
    private void OnParentStateHandlerChanged(ITelleVotateHandler? _)
    {
        if (ParentStateHandler is not null)
        {
            string storeKey = ParentStateHandler.StoreKey + "_tbl_" + Name;
            _isStateRestored = TelleVotateService.RestoreState<HexeDatatable<TIdentifier, TItem, TFilters>>(storeKey, this);
            TelleVotateService.StoreState(storeKey, this);
        }
    }

    /// <summary>
    /// Moves event subscriptions from the old provider to the new one and cancels the old
    /// provider's pending HTTP requests.
    /// </summary>
    [ObserveParameterChange(nameof(ItemsProvider))]
    private async Task OnItemsProviderChanged(HexeDatatableItemsProvider<TItem, TFilters>? oldValue)
    {
        if (oldValue is not null)
        {
            oldValue.OnItemsChanged -= ItemsProvider_OnItemsChanged;
            oldValue.OnInvalidated -= ItemsProvider_OnInvalidated;
            oldValue.OnError -= ItemsProvider_OnError;

            if (oldValue is IHexeDatatableHttpItemsProvider oldHttpItemsProvider)
            {
                oldHttpItemsProvider.CancelPendingItemsRequests();
            }
        }

        // Each footer row index is registered again on the new provider, one definition per entry
        // in _footerRowsToRender.
        ItemsProvider.ClearFooterDefinitions();
        for (int i = 0; i < _footerRowsToRender.Count; i++)
        {
            ItemsProvider.AddFooterDefinition(new HexeDatatableItemsProviderFooterDefinition { DefinitionIndex = i });
        }

        ItemsProvider.OnItemsChanged += ItemsProvider_OnItemsChanged;
        ItemsProvider.OnInvalidated += ItemsProvider_OnInvalidated;
        ItemsProvider.OnError += ItemsProvider_OnError;

        // Before initialization, loading and the scrubber are left to the first
        // OnAfterRenderAsync.
        if (IsInitialized)
        {
            CheckHttpItemsProviderInitialization();
            await UpdateScrollScrubberAsync();
        }
    }

    /// <summary>
    /// Unless saved state was restored, the display configuration is reset from the new
    /// Configuration: filter-edit flag, allowed groupings and the columns whose IsHidden is null or
    /// returns false. Footer rows are always re-read and registered on ItemsProvider.
    /// </summary>
    [ObserveParameterChange(nameof(Configuration))]
    private void OnConfigurationChanged(HexeDatatableConfiguration<TItem>? oldValue)
    {
        if (oldValue is not null)
        {
            oldValue.OnChanges -= Configuration_OnChangeAsync;
        }

        Configuration.OnChanges += Configuration_OnChangeAsync;

        if (!_isStateRestored)
        {
            _displayConfiguration.DisableFiltersEdit = Configuration.DisableFiltersEdit;

            _displayConfiguration.AllowedGroupings.Clear();
            _displayConfiguration.AllowedGroupings.AddRange(Configuration.AllowedGroupings);

            _displayConfiguration.ClearColumnDefinitions();
            foreach (var columnDefinition in Configuration
                         .ColumnDefinitions
                         .Where(columnDefinition => columnDefinition.IsHidden is null || !columnDefinition.IsHidden()))
            {
                _displayConfiguration.AddColumnDefinition(columnDefinition);
            }
        }

        _footerRowsToRender.Clear();
        ItemsProvider.ClearFooterDefinitions();
        if (Configuration is IHexeDatatableConfigurationFooterDefinitions configFooterData)
        {
            _footerRowsToRender.AddRange(configFooterData.FooterRowDefinitions);
            for (int i = 0; i < _footerRowsToRender.Count; i++)
            {
                ItemsProvider.AddFooterDefinition(new HexeDatatableItemsProviderFooterDefinition { DefinitionIndex = i });
            }
        }

        if (IsInitialized)
        {
            // Not awaited: Configuration_OnChangeAsync is async void, so its work after its first
            // await continues after this method returns.
            Configuration_OnChangeAsync();
        }
    }

    /// <summary>
    /// Runs when either Configuration or ItemsProvider changes. Without restored state the
    /// provider's groupings and orderings seed the display configuration, which then checks its own
    /// integrity; in every case the provider receives new lists copied from the display
    /// configuration, so restored settings win over the provider's.
    /// </summary>
    [ObserveParameterChange(nameof(Configuration), nameof(ItemsProvider))]
    private void OnItemsProviderDisplayParametersInvalidated()
    {
        if (!_isStateRestored)
        {
            _displayConfiguration.SelectedGroupings.Clear();
            _displayConfiguration.SelectedGroupings.AddRange(ItemsProvider.GroupBy);

            _displayConfiguration.SelectedOrdering.Clear();
            _displayConfiguration.SelectedOrdering.AddRange(ItemsProvider.OrderBy.Select(orderByData => new DatatableConfigurationOrdering
            {
                ColumnId = orderByData.Id,
                IsDescendant = orderByData.IsDesc
            }));
            _displayConfiguration.CheckIntegrityAndUpdateDataIfNeeded();
        }

        ItemsProvider.GroupBy = [.. _displayConfiguration.SelectedGroupings];
        ItemsProvider.OrderBy = [.. _displayConfiguration.SelectedOrdering
            .Select(selectedOrdering => new OrderBy(selectedOrdering.ColumnId, selectedOrdering.IsDescendant))];
    }

    /// <summary>
    /// The first parameter notification initializes the component; later ones do nothing here.
    /// </summary>
    [ObserveParameterChange()]
    private void OnParametersChanged(RenbetiaParameterChanges _)
    {
        if (!IsInitialized)
        {
            Initialize();
        }
    }

    /// <summary>
    /// The first render is the earliest point where the header can be measured and _virtualizeRef
    /// exists, so column widths, the JS datatable binding, the wheel listener and the page size are
    /// set up here before loading starts.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (firstRender)
        {
            _currentAvailableMaxColumnsWidth = GetAvailableMaxColumnsWidth();
            ComputeColumnsWidth();
            HexeJsInterops.Datatable.Initialize(_tableElementId, this);
            HexeJsInterops.Dom.RegisterEventListener(_virtualizeRef.ScrollableElementId, this, "wheel");
            // Loading and the scrubber start only when the page size or height changed.
            if (UpdateVisibleTableRowCount())
            {
                CheckHttpItemsProviderInitialization();
                await UpdateScrollScrubberAsync();
            }
        }
        else if (_isInteropUpdateRequired)
        {
            // Cleared before the call so each request triggers one interop update.
            _isInteropUpdateRequired = false;
            HexeJsInterops.Datatable.Update(_tableElementId);
        }
    }

    /// <summary>
    /// Cancels the export token, removes the wheel listener only if the virtualizer was ever
    /// captured, disposes both JS bindings, detaches provider, configuration and manager events,
    /// and cancels pending HTTP requests.
    /// </summary>
    public virtual void Dispose()
    {
        GC.SuppressFinalize(this);

        _cancellationTokenSource.Cancel();

        if (_virtualizeRef is not null)
        {
            HexeJsInterops.Dom.UnregisterEventListener(_virtualizeRef.ScrollableElementId, "wheel");
        }

        HexeJsInterops.Datatable.Dispose(_tableElementId);
        HexeJsInterops.ScrollScrubber.Dispose(_scrollScrubberElementId);

        ItemsProvider.OnItemsChanged -= ItemsProvider_OnItemsChanged;
        ItemsProvider.OnInvalidated -= ItemsProvider_OnInvalidated;
        ItemsProvider.OnError -= ItemsProvider_OnError;

        if (ItemsProvider is IHexeDatatableHttpItemsProvider httpItemsProvider)
        {
            httpItemsProvider.CancelPendingItemsRequests();
        }

        Configuration.OnChanges -= Configuration_OnChangeAsync;
        _multiselectionManager.OnRenderRequired -= MultiselectionManager_OnRenderRequired;
    }

    /// <summary>
    /// A wheel scroll drops the keyboard highlight; the next move key re-derives the start row from
    /// the selected item or the first visible row.
    /// </summary>
    void IOnWheelListenerComponent.OnWheel()
    {
        _highlightedListItemIndex = null;
    }

    /// <summary>
    /// Column widths are recomputed only when the measured header width changed; the page size is
    /// recomputed only when Configuration.VisibleItemsCount does not fix it, and a change there
    /// rebuilds the scrubber and re-renders the rows.
    /// </summary>
    async Task IDatatableInterops.OnResize()
    {
        int latestAvailableWidth = GetAvailableMaxColumnsWidth();

        if (latestAvailableWidth != _currentAvailableMaxColumnsWidth)
        {
            _currentAvailableMaxColumnsWidth = latestAvailableWidth;
            ComputeColumnsWidth();
            ForceRender();
        }

        if (Configuration.VisibleItemsCount is null && UpdateVisibleTableRowCount())
        {
            await UpdateScrollScrubberAsync();
            _virtualizeRef?.ForceRender();
        }
    }

    /// <summary>
    /// Resize data for ids not among the rendered columns is skipped; each matched column stores
    /// its new width in px, and the root's CSS variable string is rebuilt from all rendered
    /// columns.
    /// </summary>
    void IDatatableInterops.OnHeaderColumnsResize(IDatatableInterops.DatatableInteropColumnResizeData[] columnsData)
    {
        foreach (IDatatableInterops.DatatableInteropColumnResizeData columnData in columnsData)
        {
            HexeDatatableColumnDefinition<TItem>? columnToResize = _columnsToRender
                .FirstOrDefault(columnToRender => columnToRender.Id == columnData.ColumnId);

            if (columnToResize is null)
            {
                continue;
            }

            columnToResize.RenderWidth = $"{columnData.Width}px";
        }

        _columnWidthCSSVariables = DatatableHelper.BuildColumnsWidthCssVariables(_columnsToRender);
    }

    /// <summary>
    /// Clicking an orderable header cycles its ordering: absent, ascending, descending, absent. New
    /// orderings are appended, so click order sets priority: clicking A then B gives A ascending
    /// then B ascending, and B shows 2. An ordering locked by groupings (LockedByGroupIds not
    /// empty) only flips direction and is never removed.
    /// </summary>
    void IDatatableInterops.OnHeaderColumnClick(int columnId)
    {
        bool? isOrderable = Configuration.ColumnDefinitions
            .FirstOrDefault(columnDefinition => columnDefinition.Id == columnId)?.IsOrderable;

        // Unknown column ids and non-orderable columns are ignored.
        if (isOrderable is null or false)
        {
            return;
        }

        DatatableConfigurationOrdering? selectedOrderingData = _displayConfiguration.SelectedOrdering
            .FirstOrDefault(selectedOrdering => selectedOrdering.ColumnId == columnId);

        if (selectedOrderingData is null)
        {
            _displayConfiguration.SelectedOrdering.Add(new DatatableConfigurationOrdering
            {
                ColumnId = columnId,
                IsDescendant = false,
            });
        }
        else
        {
            if (selectedOrderingData.LockedByGroupIds.Count > 0)
            {
                selectedOrderingData.IsDescendant = !selectedOrderingData.IsDescendant;
            }
            else if (!selectedOrderingData.IsDescendant)
            {
                selectedOrderingData.IsDescendant = true;
            }
            else
            {
                _displayConfiguration.SelectedOrdering.Remove(selectedOrderingData);
            }
        }

        // The provider's OrderBy list is refilled in place from the display configuration, then
        // the provider is invalidated.
        ItemsProvider.OrderBy.Clear();
        ItemsProvider.OrderBy.AddRange(_displayConfiguration.SelectedOrdering
            .Select(selectedOrdering => new OrderBy(selectedOrdering.ColumnId, selectedOrdering.IsDescendant)));
        ItemsProvider.Invalidate();
    }

    /// <summary>
    /// Sets the single selected item and re-renders the virtualized rows; it needs _virtualizeRef,
    /// so it must be called after the first render.
    /// </summary>
    public void SelectItem(TItem item)
    {
        _selectedItem.Set(item);
        _virtualizeRef.ForceRender();
    }

    /// <summary>
    /// Ignored when multiselection is off.
    /// </summary>
    public void SetMultiSelection(IEnumerable<TItem> itemsToSelect)
    {
        if (!Configuration.AllowMultiSelection)
        {
            return;
        }

        _multiselectionManager.SetSelection(itemsToSelect);
    }

    /// <summary>
    /// With multiselection, returns whether select-all is checked plus the manager's selected
    /// items; otherwise a selection holding the single selected item, or none.
    /// </summary>
    public HexeDatatableSelection<TItem> GetSelection()
    {
        if (Configuration.AllowMultiSelection)
        {
            return new HexeDatatableSelection<TItem>
            {
                AllItemsCheckChecked = _allItemsCheckState == HexeTriStateValue.Checked,
                SelectedItems = _multiselectionManager.GetSelectedItems()
            };
        }

        var selection = new HexeDatatableSelection<TItem>();
        TItem? item = _selectedItem.Get();

        if (item is not null)
        {
            selection.SelectedItems.Add(item);
        }

        return selection;
    }

    /// <summary>
    /// Subscribes to the selection manager, then builds the rendered columns before the row
    /// fragments; BuildRenderTree needs both.
    /// </summary>
    protected internal virtual void Initialize()
    {
        _multiselectionManager.OnRenderRequired += MultiselectionManager_OnRenderRequired;
        UpdateColumnsToRender();
        UpdateRowRenderers();
    }

    /// <summary>
    /// Does nothing when export is not configured, no export endpoint is set, or an export is
    /// already running. Otherwise sets _isExportInProgress and re-renders so the spinner replaces
    /// the menu, asks for confirmation, posts the export parameters and reports the outcome, then
    /// clears the flag.
    /// </summary>
    protected async Task ExportEntitiesAsync(MVVM.Enums.EntityExportFormat entityExportFormat)
    {
        if (Configuration.AllowExportForEntity is null ||
            string.IsNullOrEmpty(_options.Value.ExportEntityEndpoint) ||
            _isExportInProgress)
        {
            return;
        }

        _isExportInProgress = true;
        ForceRender();

        bool confirmed = await _dialogService.ShowWarningAlertAsync(
                             "Continuando verrà richiesta l'esportazione dei dati in base agli attuali filtri, " +
                             "ordinamenti, raggruppamenti e colonne visualizzate. Riceverai una notifica quando il file " +
                             "sarà pronto per essere scaricato.",
                             _stringLocalizer["Warning"],
                             null,
                             _stringLocalizer["Export"],
                             _stringLocalizer["Cancel"],
                             width: "600px") == 0;

        // Only a dialog result of 0 counts as confirmation; otherwise the request is skipped and
        // the flag is still cleared below.
        if (confirmed)
        {
            // The request mirrors the current view in the chosen format: filters, visible column
            // ids from the display configuration, orderings and groupings.
            Result<MVVM.ViewModels.EditEntityResultViewModel<long>> requestResult =
                await _httpClient.PostAsync<MVVM.ViewModels.EntityExportParamsViewModel,
                    MVVM.ViewModels.EditEntityResultViewModel<long>>(_options.Value.ExportEntityEndpoint,
                    new MVVM.ViewModels.EntityExportParamsViewModel
                    {
                        Format = entityExportFormat,
                        EntityType = Configuration.AllowExportForEntity.Value,
                        Filters = ItemsProvider.Filters,
                        ColumnIds = _displayConfiguration.ColumnVisibilities
                            .Where(columnVisibility => columnVisibility.IsVisible)
                            .Select(columnVisibility => columnVisibility.ColumnId).ToArray(),
                        OrderBy = _displayConfiguration.SelectedOrdering.Select(selectedOrdering => new MVVM.ViewModels.OrderByViewModel
                        {
                            Id = selectedOrdering.ColumnId,
                            IsDesc = selectedOrdering.IsDescendant
                        }).ToArray(),
                        GroupBy = [.. _displayConfiguration.SelectedGroupings]
                    },
                    _cancellationTokenSource.Token);

            if (requestResult.HasNonSuccessCode)
            {
                await _dialogService.ShowErrorAlertAsync(requestResult.Message, null, null, false, "600px");
            }
            else
            {
                _toastService.ShowToast("Operazione completata", null, HexeSeverity.Success);
            }
        }

        _isExportInProgress = false;
        ForceRender();
    }

    /// <summary>
    /// Derived tables see every key first through OnKeyDownAsync, and returning true skips the
    /// built-in handling. The toggle key flips the highlighted row's checkbox, confirm acts like a
    /// click, and the move keys step the highlight by one unless a move is still in progress.
    /// RequireRender runs for every key.
    /// </summary>
    protected internal async Task OnKeyDownInternalAsync(KeyboardEventArgs args)
    {
        bool shouldBlockInputFromParent = await OnKeyDownAsync(args);

        if (!shouldBlockInputFromParent)
        {
            if (args.Key == _applicationConfiguration.DefaultHotKeys.Toggle.KeyEventValue
                && Configuration.AllowMultiSelection)
            {
                //Multi toggle selection
                HexeDatatableRenderRow<TItem>? currentHighlightedRow = GetCurrentHighlightedRenderRow();
                if (currentHighlightedRow is not null)
                {
                    if (currentHighlightedRow.Type == HexeDatatableRenderRowType.Item)
                    {
                        OnItemRowCheckChange(currentHighlightedRow,
                            !_multiselectionManager.IsItemChecked(currentHighlightedRow.Item!));
                    }
                    else
                    {
                        // For a header row, a fully checked group becomes unchecked and any other
                        // state, indeterminate included, becomes checked.
                        OnHeaderRowCheckChange(currentHighlightedRow,
                            _multiselectionManager.GetHeaderRowCheckStatus(currentHighlightedRow)
                            == HexeTriStateValue.Checked
                                ? HexeTriStateValue.Unchecked
                                : HexeTriStateValue.Checked);
                    }
                }
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.Confirm.KeyEventValue
                     && _highlightedListItemIndex is not null)
            {
                //Selection
                HexeDatatableRenderRow<TItem>? currentHighlightedRow = GetCurrentHighlightedRenderRow();
                if (currentHighlightedRow is not null)
                {
                    await OnRowClickInternalAsync(currentHighlightedRow);
                }
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveDown.KeyEventValue
                     && !_highlightInProgress)
            {
                //RowDown
                await HighlightItemAsync(1);
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveUp.KeyEventValue
                     && !_highlightInProgress)
            {
                //RowUp
                await HighlightItemAsync(-1);
            }
        }

        RequireRender();
    }

    /// <summary>
    /// Hook for derived tables; the default consumes no keys.
    /// </summary>
    protected internal virtual Task<bool> OnKeyDownAsync(KeyboardEventArgs args)
    {
        return Task.FromResult(false);
    }

    /// <summary>
    /// Nothing happens once the provider is ready, and only HTTP providers are asked to start
    /// initialization, passing the page size and OVERSCAN.
    /// </summary>
    protected internal void CheckHttpItemsProviderInitialization()
    {
        if (ItemsProvider.IsReady)
        {
            return;
        }

        //Fetch initialization data
        if (ItemsProvider is IHexeDatatableHttpItemsProvider httpItemsProvider)
        {
            httpItemsProvider.StartInitializationRequest(_itemsPerPage, OVERSCAN);
        }
    }

    private void MultiselectionManager_OnRenderRequired()
    {
        //Other items may be displayed after the render of row, so we need to refresh the check all checkbox based on the selected items
        _allItemsCheckState.Set(HexeTriStateValue.Unchecked);
        // Example: 10 rows with 10 selected gives Checked, 3 selected gives Indeterminate, 0
        // selected or no rows leaves Unchecked.
        if (ItemsProvider.RowsCount > 0)
        {
            if (ItemsProvider.RowsCount == _multiselectionManager.SelectedItemsCount)
            {
                _allItemsCheckState.Set(HexeTriStateValue.Checked);
            }
            else if (_multiselectionManager.SelectedItemsCount > 0)
            {
                _allItemsCheckState.Set(HexeTriStateValue.Indeterminate);
            }
        }

        // A full render that includes the virtualized rows refreshes every row checkbox.
        ForceRender(true);
    }

    /// <summary>
    /// Any change in the provider's items rebuilds the scrubber, whose page count depends on
    /// ItemsCount.
    /// </summary>
    private async void ItemsProvider_OnItemsChanged()
    {
        await UpdateScrollScrubberAsync();
    }

    /// <summary>
    /// An invalidation empties the multiselection, starts initialization if the provider is not
    /// ready, and rebuilds the scrubber.
    /// </summary>
    private async void ItemsProvider_OnInvalidated()
    {
        _multiselectionManager.SetSelection(null, true);
        CheckHttpItemsProviderInitialization();
        await UpdateScrollScrubberAsync();
    }

    /// <summary>
    /// Errors are shown in a dialog; while one is open, further errors are dropped, not queued.
    /// </summary>
    private async void ItemsProvider_OnError(string error)
    {
        if (_isErrorVisible)
        {
            return;
        }

        _isErrorVisible = true;
        await _dialogService.ShowErrorAlertAsync(error, null, null, false, "600px");
        _isErrorVisible = false;
    }

    /// <summary>
    /// Columns are rebuilt before widths are computed because ComputeColumnsWidth works on
    /// _columnsToRender; the row fragments and page size follow, and the final render includes the
    /// virtualized rows.
    /// </summary>
    private async void Configuration_OnChangeAsync()
    {
        UpdateColumnsToRender();
        ComputeColumnsWidth();
        //The window is not resized, but an invalidation of the columns width occurs due to the visibility change
        _isInteropUpdateRequired = true;
        UpdateRowRenderers();

        if (UpdateVisibleTableRowCount())
        {
            await UpdateScrollScrubberAsync();
        }

        ForceRender(true);
    }

    /// <summary>
    /// RequireRender precedes StateHasChanged; with forceVirtualizeRender the virtualizer is
    /// re-rendered too, when it exists.
    /// </summary>
    private void ForceRender(bool forceVirtualizeRender = false)
    {
        RequireRender();
        StateHasChanged();
        if (forceVirtualizeRender)
        {
            _virtualizeRef?.ForceRender();
        }
    }

    /// <summary>
    /// Header content depends only on ordering and multiselection; item and footer content also on
    /// whether RowActions is empty. Example: ordering off, multiselection on and two row actions
    /// give the MultiselectionActions variants.
    /// </summary>
    private void UpdateRowRenderers()
    {
        switch (Configuration.AllowOrdering)
        {
            case true when Configuration.AllowMultiSelection:
                _renderRowHeaderContent = RenderRowHeaderContentOrderingMultiselection;
                break;
            case true when !Configuration.AllowMultiSelection:
                _renderRowHeaderContent = RenderRowHeaderContentOrdering;
                break;
            case false when Configuration.AllowMultiSelection:
                _renderRowHeaderContent = RenderRowHeaderContentMultiselection;
                break;
            default:
                _renderRowHeaderContent = RenderRowHeaderContentOnly;
                break;
        }

        if (Configuration.AllowOrdering && Configuration.AllowMultiSelection && Configuration.RowActions.Count > 0)
        {
            _renderRowItemContent = RenderRowItemContentOrderingMultiselectionActions;
            _renderRowFooterContent = RenderRowFooterContentOrderingMultiselectionActions;
        }
        else if (Configuration.AllowOrdering && Configuration.AllowMultiSelection &&
                 Configuration.RowActions.Count == 0)
        {
            _renderRowItemContent = RenderRowItemContentOrderingMultiselection;
            _renderRowFooterContent = RenderRowFooterContentOrderingMultiselection;
        }
        else if (Configuration.AllowOrdering && !Configuration.AllowMultiSelection &&
                 Configuration.RowActions.Count > 0)
        {
            _renderRowItemContent = RenderRowItemContentOrderingActions;
            _renderRowFooterContent = RenderRowFooterContentOrderingActions;
        }
        else if (Configuration.AllowOrdering && !Configuration.AllowMultiSelection &&
                 Configuration.RowActions.Count == 0)
        {
            _renderRowItemContent = RenderRowItemContentOrdering;
            _renderRowFooterContent = RenderRowFooterContentOrdering;
        }
        else if (!Configuration.AllowOrdering && Configuration.AllowMultiSelection &&
                 Configuration.RowActions.Count > 0)
        {
            _renderRowItemContent = RenderRowItemContentMultiselectionActions;
            _renderRowFooterContent = RenderRowFooterContentMultiselectionActions;
        }
        else if (!Configuration.AllowOrdering && Configuration.AllowMultiSelection &&
                 Configuration.RowActions.Count == 0)
        {
            _renderRowItemContent = RenderRowItemContentMultiselection;
            _renderRowFooterContent = RenderRowFooterContentMultiselection;
        }
        else if (!Configuration.AllowOrdering && !Configuration.AllowMultiSelection &&
                 Configuration.RowActions.Count > 0)
        {
            _renderRowItemContent = RenderRowItemContentActions;
            _renderRowFooterContent = RenderRowFooterContentActions;
        }
        else
        {
            _renderRowItemContent = RenderRowItemContentOnly;
            _renderRowFooterContent = RenderRowFooterContentOnly;
        }
    }

    /// <summary>
    /// Checked sets ForceAllItemToCheckedState so every item counts as checked without enumerating
    /// them; Unchecked clears it; Indeterminate leaves it as is.
    /// </summary>
    private void OnAllItemsCheckStateChange(HexeTriStateValue value)
    {
        _allItemsCheckState.Set(value);

        //Set force state, else we need to iterate all items
        if (value == HexeTriStateValue.Checked)
        {
            _multiselectionManager.ForceAllItemToCheckedState = true;
        }
        else if (value == HexeTriStateValue.Unchecked)
        {
            _multiselectionManager.ForceAllItemToCheckedState = false;
        }

        // Totals are cleared and the totals view closed on every change of the select-all box.
        _columnsToRenderTotalAmounts.Clear();
        _areMultiselectionTotalAmountsVisible.Set(false);

        //Totally force a full refresh because we need to check al row items
        ForceRender(true);
    }

    /// <summary>
    /// Unchecking a group while select-all is Checked turns the forced state into an explicit
    /// selection: every loaded item row outside the group is checked and the force flag cleared, so
    /// only the group ends up unchecked. Other changes check or uncheck the group's items directly.
    /// Only rows returned by GetRenderRows enter the explicit selection.
    /// </summary>
    private void OnHeaderRowCheckChange(HexeDatatableRenderRow<TItem> row, HexeTriStateValue value)
    {
        TItem?[] rowItems = DatatableHelper.GetRowItems<TIdentifier, TItem>(row);

        //If we are in Check all, and we want to deselect one row is better to iterate if that item is present
        //Else is easier get data from type and excludes them because this datatable already use that check
        if (_allItemsCheckState == HexeTriStateValue.Checked && value == HexeTriStateValue.Unchecked)
        {
            IIdentificableEqualityComparer<TIdentifier, TItem> itemEqualityComparer =
                IIdentificableEqualityComparer<TIdentifier, TItem>.Default;
            TItem[] rowItemsNotInSelectedRow =
            [
                .. ItemsProvider.GetRenderRows()
                    .Where(renderRow => renderRow.Type == HexeDatatableRenderRowType.Item &&
                                        !rowItems.Contains(renderRow.Item, itemEqualityComparer))
                    .Select(renderRow => renderRow.Item!)
            ];

            _multiselectionManager.ForceAllItemToCheckedState = false;
            _multiselectionManager.ChangeItemsCheckStatus(rowItemsNotInSelectedRow, true);
        }
        else
        {
            _multiselectionManager.ChangeItemsCheckStatus(rowItems, value == HexeTriStateValue.Checked);
        }
    }

    /// <summary>
    /// Same conversion as OnHeaderRowCheckChange for a single item, followed by recomputing the
    /// number-column totals over the selected items.
    /// </summary>
    private void OnItemRowCheckChange(HexeDatatableRenderRow<TItem> row, bool isChecked)
    {
        //If we are in Check all, and we want to deselect one row is better to iterate if that item is present
        //Else is easier get data from type and excludes them because this datatable already use that check
        if (_allItemsCheckState == HexeTriStateValue.Checked && !isChecked)
        {
            IIdentificableEqualityComparer<TIdentifier, TItem> itemEqualityComparer =
                IIdentificableEqualityComparer<TIdentifier, TItem>.Default;
            TItem[] rowItemsNotInSelectedRow =
            [
                .. ItemsProvider.GetRenderRows()
                    .Where(renderRow => renderRow.Type == HexeDatatableRenderRowType.Item &&
                                        !itemEqualityComparer.Equals(renderRow.Item, row.Item))
                    .Select(renderRow => renderRow.Item!)
            ];

            _multiselectionManager.ForceAllItemToCheckedState = false;
            _multiselectionManager.ChangeItemsCheckStatus(rowItemsNotInSelectedRow, true);
        }
        else
        {
            _multiselectionManager.ChangeItemCheckStatus(row.Item!, isChecked);
        }

        //Update selected items amount
        HashSet<TItem> selectedItems = _multiselectionManager.GetSelectedItems();
        // Each rendered number column with a Value function is summed over the selected items,
        // null values counting as 0: values 10, null and 5.5 give 15.5.
        foreach (HexeDatatableColumnDefinition<TItem> columnToRender in _columnsToRender.Where(static c =>
                                                                             c is HexeDatatableColumnDefinitionNumber
                                                                                 <TItem>
                                                                         ))
        {
            var numberColumn = (HexeDatatableColumnDefinitionNumber<TItem>)columnToRender;

            if (numberColumn.Value == null)
            {
                continue;
            }

            decimal sum = 0;

            foreach (TItem? item in selectedItems)
            {
                sum += numberColumn.Value(item!) ?? 0;
            }

            _columnsToRenderTotalAmounts[columnToRender.Id] = sum;
        }
    }


    /// <summary>
    /// Without an OnRowClick delegate a click does nothing, not even selection. Otherwise the row
    /// becomes the single selected item, re-rendering rows only when it changed, and the callback
    /// gets the item.
    /// </summary>
    private async Task OnRowClickInternalAsync(HexeDatatableRenderRow<TItem> row)
    {
        if (!OnRowClick.HasDelegate)
        {
            return;
        }

        IIdentificableEqualityComparer<TIdentifier, TItem> itemEqualityComparer =
            IIdentificableEqualityComparer<TIdentifier, TItem>.Default;

        if (!itemEqualityComparer.Equals(_selectedItem, row.Item!))
        {
            _selectedItem.Set(row.Item!);
            _virtualizeRef?.ForceRender();
        }

        await OnRowClick.InvokeAsync(row.Item);
    }

    /// <summary>
    /// Matches by ItemIndex; returns null when nothing is highlighted or the row is not among the
    /// provider's render rows.
    /// </summary>
    private HexeDatatableRenderRow<TItem>? GetCurrentHighlightedRenderRow()
    {
        return ItemsProvider.GetRenderRows()
            .FirstOrDefault(renderRow => renderRow.ItemIndex == _highlightedListItemIndex);
    }

    /// <summary>
    /// On focus the highlight starts at index 0 while the provider is not ready, at the selected
    /// item's row (matched by Id) when there is one, and otherwise keeps its previous value; if
    /// still null, the first visible row is used. Rows are re-rendered only when something ends up
    /// highlighted.
    /// </summary>
    private void OnFocus()
    {
        _hasFocus = true;

        TItem? selectedItem = _selectedItem.Get();

        switch (ItemsProvider.IsReady)
        {
            case false:
                _highlightedListItemIndex = 0;
                break;
            case true when selectedItem is not null:
                _highlightedListItemIndex = ItemsProvider.GetRenderRows()
                    .Where(renderRow => renderRow.Item is not null &&
                                        EqualityComparer<TIdentifier>.Default.Equals(renderRow.Item.Id,
                                            selectedItem.Id))
                    .Select(renderRow => (int?)renderRow.ItemIndex)
                    .FirstOrDefault();
                break;
        }

        if (_highlightedListItemIndex is null)
        {
            SetFirstVisibleItemAsHighlighted();
        }

        ForceRender(_highlightedListItemIndex is not null);
    }

    /// <summary>
    /// Blur removes the focus styling; rows are re-rendered only when a highlighted row may carry
    /// it.
    /// </summary>
    private void OnBlur()
    {
        _hasFocus = false;
        ForceRender(ItemsProvider.IsReady && _highlightedListItemIndex is not null);
    }

    /// <summary>
    /// Steps the highlight by increment, clamped to [0, RowsCount - 1]: with 50 rows, index 49 plus
    /// 1 stays 49. If no start row is found the step starts from 0, so the first move down lands on
    /// 1. A row outside the virtualizer's visible range is scrolled into view, and the method waits
    /// 50 ms, or 150 ms after a scroll, before the next move is accepted.
    /// </summary>
    private async ValueTask HighlightItemAsync(int increment)
    {
        if (!ItemsProvider.IsReady || ItemsProvider.RowsCount == 0)
        {
            return;
        }

        _highlightInProgress = true;

        // In single selection mode the first move starts from the selected item's row.
        if (_highlightedListItemIndex is null && !Configuration.AllowMultiSelection)
        {
            IIdentificableEqualityComparer<TIdentifier, TItem> itemEqualityComparer =
                IIdentificableEqualityComparer<TIdentifier, TItem>.Default;
            _highlightedListItemIndex = ItemsProvider.GetRenderRows()
                .Where(renderRow => renderRow.Item is not null &&
                                    itemEqualityComparer.Equals(renderRow.Item, _selectedItem!))
                .Select(renderRow => (int?)renderRow.ItemIndex)
                .FirstOrDefault();
        }

        if (_highlightedListItemIndex is null)
        {
            SetFirstVisibleItemAsHighlighted();
        }

        _highlightedListItemIndex = Math.Max(0,
            Math.Min(ItemsProvider.RowsCount - 1, (_highlightedListItemIndex ?? 0) + increment));
        _virtualizeRef.ForceRender();
        int intervalDelay = 50;

        string? highlightedItemElementId = GetCurrentHighlightedRenderRow()?.RenderId;
        if (!string.IsNullOrEmpty(highlightedItemElementId))
        {
            // Visible range example: start 10 with 12 visible rows covers 10 to 21, so
            // highlighting 22 scrolls.
            if (_highlightedListItemIndex < _virtualizeRef.StartVisibleIndex ||
                _highlightedListItemIndex >
                _virtualizeRef.StartVisibleIndex + _virtualizeRef.VisibleItemsCount - 1)
            {
                // Scrolls the virtualizer's wrapper element for the row, with a -90 px offset,
                // inside the scrollable element.
                HexeJsInterops.Dom.ScrollToElement(
                    "hexe-virtualize-item-" + highlightedItemElementId,
                    _virtualizeRef.ScrollableElementId,
                    true,
                    "smooth",
                    -90);

                intervalDelay += 100;
            }
        }

        await Task.Delay(intervalDelay);
        _highlightInProgress = false;
    }

    /// <summary>
    /// Asks the DOM for the first visible element in the virtualizer, strips the
    /// hexe-virtualize-item- prefix to get a RenderId and highlights the render row with that id,
    /// compared case-insensitively. An empty answer leaves the highlight unchanged; an id with no
    /// matching row sets it to null.
    /// </summary>
    private void SetFirstVisibleItemAsHighlighted()
    {
        string? firstVisibleItemId = HexeJsInterops.Dom.GetFirstVisibleElementId(_virtualizeRef!.ContainerElementId,
            _virtualizeRef!.ScrollableElementId);

        if (string.IsNullOrEmpty(firstVisibleItemId))
        {
            return;
        }

        firstVisibleItemId = firstVisibleItemId.Replace("hexe-virtualize-item-", null);
        _highlightedListItemIndex = ItemsProvider.GetRenderRows()
            .Where(renderRow => renderRow.RenderId.Equals(firstVisibleItemId, StringComparison.OrdinalIgnoreCase))
            .Select(renderRow => (int?)renderRow.ItemIndex)
            .FirstOrDefault();
    }

    /// <summary>
    /// Computes _itemsPerPage and _availableHeight and reports whether either changed. A fixed
    /// VisibleItemsCount counts footer rows against it: 10 with 2 footer rows gives 8 item rows.
    /// Otherwise the measured height minus toolbar, borders, footer rows and bottom bar is divided
    /// by ROW_HEIGHT and rounded down, but not below MinVisibleItemsCount.
    /// </summary>
    private bool UpdateVisibleTableRowCount()
    {
        int footerRowsToRenderCount = 0;
        // TryGetNonEnumeratedCount avoids enumerating when the footer collection knows its count;
        // otherwise Count() enumerates it.
        if (Configuration is IHexeDatatableConfigurationFooterDefinitions footerDefinitions &&
            !footerDefinitions.FooterRowDefinitions.TryGetNonEnumeratedCount(out footerRowsToRenderCount))
        {
            footerRowsToRenderCount = footerDefinitions.FooterRowDefinitions.Count();
        }

        int oldItemsPerPage = _itemsPerPage;
        int oldAvailableHeight = _availableHeight;

        if (Configuration.VisibleItemsCount is not null)
        {
            _itemsPerPage = Configuration.VisibleItemsCount.Value - footerRowsToRenderCount;
        }
        else
        {
            decimal availableHeight =
                HexeJsInterops.Dom.GetElementAvailableFullHeight(
                    _tableElementId) //Remove the container margin
                - (_isToolbarVisible ? TOOLBAR_HEIGHT : 0) //Remove the toolbar height
                - 30 //Remove the table container border
                - DatatableHelper.ROW_HEIGHT * footerRowsToRenderCount //Remove the footer rows height
                - DatatableHelper.BOTTOMBAR_HEIGHT //Remove the bottom bar height
                - 2; //Remove the bottom container bottom border

            _itemsPerPage = Math.Max(Configuration.MinVisibleItemsCount ?? 0, (int)(availableHeight / DatatableHelper.ROW_HEIGHT));
        }

        // The floor of one row also covers a fixed count smaller than the footer rows: 2 visible
        // with 3 footer rows gives -1, raised to 1.
        _itemsPerPage = Math.Max(MIN_ITEMS_PER_PAGE, _itemsPerPage);
        _availableHeight = _itemsPerPage * DatatableHelper.ROW_HEIGHT;

        // On the first call _itemsPerPage is still 0 and is raised to at least 1, so the result is
        // true.
        return oldItemsPerPage != _itemsPerPage || oldAvailableHeight != _availableHeight;
    }

    /// <summary>
    /// Rebuilds the scrubber's page points. Pages are ceil(ItemsCount / _itemsPerPage), and the
    /// scrubber shows only for more than one, so 0 items never show it. With 95 items, 10 per page
    /// and _availableHeight 400: 10 pages, 8 inner points, a 360 px track split into 9 chunks of 40
    /// px, so page 1 sits at 0px, pages 2 to 9 at 40px to 320px and page 10 at 360px.
    /// </summary>
    private async ValueTask UpdateScrollScrubberAsync()
    {
        // Yielding first lets the caller continue before the scrubber is rebuilt.
        await Task.Yield();
        _showScrollScrubber.Set((int)Math.Ceiling((double)ItemsProvider.ItemsCount / _itemsPerPage) > 1);

        if (_showScrollScrubber)
        {
            int trackAvailableHeight = _availableHeight - 40;
            decimal totalPages = Math.Ceiling((decimal)ItemsProvider.ItemsCount / _itemsPerPage) - 2;
            decimal pageChunkSizeHeight = trackAvailableHeight / (totalPages + 1);
            bool needCollapsePage = false;
            decimal primaryStep = 0;

            //if total page is > (Height of the scrubber component (340px) divided by 17)
            if (totalPages > _availableHeight / PAGE_COLLAPSE_MAGIC_NUMBER_BREAKPOINT)
            {
                // Collapse example: 1000 items at 10 per page and 400 px give 98 inner points,
                // above 400/17 ≈ 23.5, so primaryStep = round(98 / (400/37)) = 9 and only inner
                // points 9, 18 and so on (pages 10, 19, ...) stay visible as primary. Because this
                // branch needs totalPages above _availableHeight/17, the ratio exceeds 37/17 and
                // primaryStep is at least 2.
                needCollapsePage = true;

                //Number of "important" steps is equivalent to the height of the av. space divided by 37
                primaryStep = (int)Math.Round(totalPages / (_availableHeight / PAGE_COLLAPSE_MAGIC_NUMBER_OFFSET));
            }

            _scrollScrubberPagePoints.Clear();
            // The first point is page 1 at the top of the track; the last, added after the loop,
            // is the final page at the track's bottom.
            _scrollScrubberPagePoints.Add(new DatatableScrollScrubberPagePoint
            {
                Number = 1,
                TopPosition = "0px"
            });
            for (int i = 1; i <= (int)totalPages; i++)
            {
                bool isPageVisible = !needCollapsePage;
                DatatableScrollScrubberPagePointType pointType = DatatableScrollScrubberPagePointType.Secondary;
                if (needCollapsePage && i % primaryStep == 0)
                {
                    isPageVisible = true;
                    pointType = DatatableScrollScrubberPagePointType.Primary;
                }

                decimal topPosition = Math.Round(pageChunkSizeHeight * i, 3);

                _scrollScrubberPagePoints.Add(new DatatableScrollScrubberPagePoint
                {
                    Number = i + 1,
                    TopPosition = $"{topPosition.ToString(System.Globalization.CultureInfo.InvariantCulture)}px",
                    IsVisible = isPageVisible,
                    Type = pointType
                });
            }

            _scrollScrubberPagePoints.Add(new DatatableScrollScrubberPagePoint
            {
                Number = (int)totalPages + 2,
                TopPosition = $"{trackAvailableHeight}px"
            });
        }

        ForceRender();

        // The JS scrubber is initialized once, even while hidden; afterwards it is updated only
        // while shown.
        if (!_isScrollScrubberInitialized)
        {
            HexeJsInterops.ScrollScrubber.Initialize(_scrollScrubberElementId, DatatableHelper.ROW_HEIGHT, ItemsProvider.RowsCount,
                _itemsPerPage, ItemsProvider.ItemTypes);
            _isScrollScrubberInitialized = true;
        }
        else if (_showScrollScrubber)
        {
            HexeJsInterops.ScrollScrubber.Update(_scrollScrubberElementId, ItemsProvider.RowsCount, _itemsPerPage,
                ItemsProvider.ItemTypes);
        }
    }

    /// <summary>
    /// Rebuilds _columnsToRender from the visible entries of the display configuration, ordered by
    /// Order and then ColumnId. Every visible column id must exist in
    /// Configuration.ColumnDefinitions, since First throws otherwise. IsHidden is checked again
    /// here, so a column marked visible can still be hidden at runtime.
    /// </summary>
    private void UpdateColumnsToRender()
    {
        _columnsToRender.Clear();
        _areTotalAmountsToComputeOnMultiselection.Set(false);

        foreach (int columnId in _displayConfiguration.ColumnVisibilities
                     .Where(columnVisibility => columnVisibility.IsVisible)
                     .OrderBy(columnVisibility => columnVisibility.Order)
                     .ThenBy(columnVisibility => columnVisibility.ColumnId)
                     .Select(columnVisibility => columnVisibility.ColumnId))
        {
            HexeDatatableColumnDefinition<TItem> columnToRender = Configuration.ColumnDefinitions
                .First(columnDefinition => columnDefinition.Id == columnId);
            bool isHidden = columnToRender.IsHidden is not null && columnToRender.IsHidden();

            if (isHidden)
            {
                continue;
            }

            _columnsToRender.Add(columnToRender);

            // A number column with a Value function enables the totals toggle in the bottom bar.
            if (columnToRender is HexeDatatableColumnDefinitionNumber<TItem> { Value: not null })
            {
                _areTotalAmountsToComputeOnMultiselection.Set(true);
            }
        }

        //Placeholder row cache
        DatatableHelper.UpdateRowPlaceholderCache(_placeholderRowsSkeletonWidthsCache, _columnsToRender);

        //Footer rows
        _footerRowsColspans.Clear();
        // Colspan styles are precomputed per footer row: the leading cell always, and for rendered
        // columns from the second onward a left and a right style when a footer column targets
        // them.
        if (Configuration is IHexeDatatableConfigurationFooterDefinitions)
        {
            for (int footerRowsIndex = 0; footerRowsIndex < _footerRowsToRender.Count; footerRowsIndex++)
            {
                IHexeDatatableFooterRowDefinition footerRowDefinition = _footerRowsToRender[footerRowsIndex];

                //We need to insert always the first column from the left
                _footerRowsColspans.Add((footerRowsIndex, -1, false),
                    GetFooterColumnLeftColspanStyle(footerRowDefinition));

                //Check if there are footer columns definition that have as reference one of the rendered columns
                for (int i = 1; i < _columnsToRender.Count; i++)
                {
                    HexeDatatableColumnDefinition<TItem> columnToRender = _columnsToRender[i];
                    if (footerRowDefinition.ColumnDefinitions.Any(footerColumnDefinition =>
                            footerColumnDefinition.ShowAboveColumnId == columnToRender.Id))
                    {
                        _footerRowsColspans.Add((footerRowsIndex, columnToRender.Id, false),
                            GetFooterColumnLeftColspanStyle(footerRowDefinition, columnToRender));
                        _footerRowsColspans.Add((footerRowsIndex, columnToRender.Id, true),
                            GetFooterColumnRightColspanStyle(footerRowDefinition, columnToRender));
                    }
                }
            }
        }
    }

    /// <summary>
    /// The width budget is the measured header width minus the selection cell when multiselection
    /// is on, the scrubber width and the row-actions width; DatatableHelper.ComputeColumnsWidth
    /// turns it into the CSS variable string set on the root.
    /// </summary>
    private void ComputeColumnsWidth()
    {
        _columnWidthCSSVariables = DatatableHelper.ComputeColumnsWidth(_columnsToRender,
            //Remove selection checkbox width if present
            _currentAvailableMaxColumnsWidth
            - (Configuration.AllowMultiSelection ? DatatableHelper.SELECTION_CELL_WIDTH : 0)
            - SCROLL_SCRUBBER_WIDTH //Remove the scroll scrubber width
            - DatatableHelper.GetRowActionsColumnWidth(Configuration
                .RowActions
                .Count)); //Remove row actions width if present
    }

    /// <summary>
    /// Returns the column's entry in ItemsProvider.OrderBy with its zero-based position, or null
    /// with a null index.
    /// </summary>
    private MVVM.Models.OrderBy? IsColumnOrdered(int columnId, out int? index)
    {
        index = null;
        foreach ((int i, MVVM.Models.OrderBy orderby) in ItemsProvider.OrderBy.Index())
        {
            if (orderby.Id != columnId)
            {
                continue;
            }

            index = i;
            return orderby;
        }

        return null;
    }

    /// <summary>
    /// Maps ordering state to the indicator class: not ordered gives order-indicator hide,
    /// ascending gives order-indicator asc, descending gives plain order-indicator.
    /// </summary>
    private (string CssClass, int? OrderIndex) GetColumnOrderData(HexeDatatableColumnDefinition column)
    {
        string? cssClass = null;
        MVVM.Models.OrderBy? orderBy = IsColumnOrdered(column.Id, out int? index);
        switch (orderBy)
        {
            case null:
                cssClass = " hide";
                break;
            case { IsDesc: false }:
                cssClass = " asc";
                break;
        }

        return ("order-indicator" + cssClass, index);
    }

    /// <summary>
    /// Marks the action as running so its button shows loading and is disabled, passes a snapshot
    /// of the selection to the action, and when the action returns true resets select-all and
    /// empties the selection.
    /// </summary>
    private async Task InvokeMultiselectionActionAsync(HexeDatatableMultiselectionAction<TItem> multiselectionAction)
    {
        multiselectionAction.IsInProgress = true;
        ForceRender();

        var multiselectionData = new HexeDatatableSelection<TItem>
        {
            AllItemsCheckChecked = _multiselectionManager.ForceAllItemToCheckedState,
            SelectedItems = _multiselectionManager.GetSelectedItems()
        };

        if (await multiselectionAction.Action(multiselectionData))
        {
            //Reset check all item
            _allItemsCheckState.Set(
                HexeTriStateValue
                    .Unchecked);
            _multiselectionManager.SetSelection(null, true); //Reset existing items
        }

        multiselectionAction.IsInProgress = false;
        ForceRender();
    }

    /// <summary>
    /// Without a reference column the style spans from the first rendered column; with a reference
    /// aligned left or right it is only that column's width; otherwise it spans from the reference
    /// rightward until the next column with its own footer column. With columns A, B, C, D and a
    /// footer column above C only, the leading cell gets width:calc(var(A) + var(B)) and a centred
    /// C gets calc(var(C) + var(D)).
    /// </summary>
    private string GetFooterColumnLeftColspanStyle(IHexeDatatableFooterRowDefinition footerRowDefinition,
        HexeDatatableColumnDefinition? positionRefColumnDefinition = null)
    {
        if (positionRefColumnDefinition is not null)
        {
            //If the reference column is centered the columns with definition are also rendered in the center
            if (positionRefColumnDefinition.Alignment is MVVM.Enums.DatatableCellContentAlignment.Left
                or MVVM.Enums.DatatableCellContentAlignment.Right)
            {
                return $"width:var({positionRefColumnDefinition.CssColumnWidthVariable});";
            }
        }

        var colspanCssWidth = new List<string>();

        //The item is not relative to a reference column, so the style must apply the first column that is rendered
        int firstColumnToRenderIndex;
        if (positionRefColumnDefinition is null)
        {
            colspanCssWidth.Add(_columnsToRender[0].CssColumnWidthVariable);
            firstColumnToRenderIndex = 0;
        }
        else
        {
            colspanCssWidth.Add(positionRefColumnDefinition.CssColumnWidthVariable);
            firstColumnToRenderIndex =
                _columnsToRender.FindIndex(columnToRender => columnToRender.Id == positionRefColumnDefinition.Id);
        }

        for (int renderColumnIndex = firstColumnToRenderIndex + 1;
             renderColumnIndex < _columnsToRender.Count;
             renderColumnIndex++)
        {
            HexeDatatableColumnDefinition<TItem> columnToRender = _columnsToRender[renderColumnIndex];
            //If there is another footer column that must be rendered above the column, we need to stop generate the colspan style
            if (footerRowDefinition.ColumnDefinitions.Any(footerColumnDefinition =>
                    footerColumnDefinition.ShowAboveColumnId == columnToRender.Id))
            {
                break;
            }

            colspanCssWidth.Add(columnToRender.CssColumnWidthVariable);
        }

        return "width:calc(" + string.Join(" + ",
                   colspanCssWidth.Select(colspanSize => "var(" + colspanSize + ")")) + ");";
    }

    /// <summary>
    /// The right filler spans columns only for left- or right-aligned references, up to the next
    /// column with its own footer column; with C aligned left in the example above it spans D.
    /// Centred references, and left or right ones with nothing to span, get display:none.
    /// </summary>
    private string GetFooterColumnRightColspanStyle(IHexeDatatableFooterRowDefinition footerRowDefinition,
        HexeDatatableColumnDefinition positionRefColumnDefinition)
    {
        var colspanCssWidth = new List<string>();

        //Search the first column to render by the footer row definition
        int firstColumnToRenderIndex =
            _columnsToRender.FindIndex(columnToRender => columnToRender.Id == positionRefColumnDefinition.Id);

        //We need to render the colspan right only if it's not the first column, so we need to render also the placeholder column
        if (positionRefColumnDefinition.Alignment is MVVM.Enums.DatatableCellContentAlignment.Left
            or MVVM.Enums.DatatableCellContentAlignment.Right)
        {
            //Else we can check all the columns to render column ids, and skip the reference column id,
            //and search the columns with the definitions
            for (int renderColumnIndex = firstColumnToRenderIndex + 1;
                 renderColumnIndex < _columnsToRender.Count;
                 renderColumnIndex++)
            {
                int renderColumnId = _columnsToRender[renderColumnIndex].Id;
                //If there is another footer column that must be rendered above the column, we need to stop generate the colspan style
                if (
                    footerRowDefinition.ColumnDefinitions.Any(footerColumnDefinition =>
                        footerColumnDefinition.ShowAboveColumnId == renderColumnId))
                {
                    break;
                }

                colspanCssWidth.Add(_columnsToRender[renderColumnIndex].CssColumnWidthVariable);
            }
        }

        //If no columns must be rendered on the right, we need to add an empty div with no width
        //Or the items are not well distributed like a GRID (if the required columns are not found before the reference column
        if (colspanCssWidth.Count <= 0)
        {
            return "display:none;";
        }

        return "width:calc(" + string.Join(" + ",
                   colspanCssWidth.Select(colspanSize => "var(" + colspanSize + ")")) + ");";
    }

    /// <summary>
    /// Switches the bottom bar between the totals row and the action buttons.
    /// </summary>
    private void ToggleMultiselectionMode()
    {
        _areMultiselectionTotalAmountsVisible.Set(!_areMultiselectionTotalAmountsVisible);
        ForceRender();
    }

    /// <summary>
    /// The sidenav edits a clone of the display configuration, so cancelling leaves the table
    /// unchanged; only a positive result is applied, after which the table re-renders, the provider
    /// is invalidated and HTTP initialization is started if needed.
    /// </summary>
    private async Task OpenConfigurationAsync()
    {
        //The result comes from the configuration sidenav, then handle the result and update the displayed columns
        RenbetiaSidenavResult<HexeDatatableConfigurationSidenavResult?> result =
            await _sidenavService.ShowAsync<HexeDatatableConfigurationSidenavContentComponent,
                HexeDatatableConfigurationSidenavResult?>(new RenbetiaSidenavOptions
                {
                    Title = _stringLocalizer["TableConfiguration"],
                    PositiveButtonText = _stringLocalizer["Apply"],
                    Width = "30%"
                }, new Dictionary<string, object?>
                {
                    {
                        nameof(HexeDatatableConfigurationSidenavContentComponent.Configuration),
                        _displayConfiguration.Clone()
                    }
                });

        if (result.Kind != HexeSidenavResultKind.Positive)
        {
            return;
        }

        HandleDatatableConfigurationSidenavResultData(result.Data!);
        RequireRender();
        StateHasChanged();
        ItemsProvider.Invalidate();
        CheckHttpItemsProviderInitialization();
    }

    /// <summary>
    /// Columns are recomputed only when some visibility entry differs; Zip compares entries
    /// position by position up to the shorter list. Groupings and orderings are always pushed to
    /// the provider as new lists.
    /// </summary>
    private protected void HandleDatatableConfigurationSidenavResultData(HexeDatatableConfigurationSidenavResult resultData)
    {
        bool requireColumnsChange = _displayConfiguration.ColumnVisibilities
            .Zip(resultData.Configuration.ColumnVisibilities, (first, second) => first == second)
            .Any(isSameVisibility => !isSameVisibility);

        _displayConfiguration.ReplaceFrom(resultData.Configuration);

        if (requireColumnsChange)
        {
            UpdateColumnsToRender();
            ComputeColumnsWidth();
            _isInteropUpdateRequired = true;
        }

        ItemsProvider.GroupBy = [.. resultData.Configuration.SelectedGroupings];
        ItemsProvider.OrderBy = [.. resultData.Configuration.SelectedOrdering
            .Select(OrderBy (selectedSorting) => new OrderBy(selectedSorting.ColumnId, selectedSorting.IsDescendant))];
    }

    /// <summary>
    /// Reads offsetWidth of this table's header through its id selector; the header must already be
    /// in the DOM, since the nullable result is unwrapped with Value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private int GetAvailableMaxColumnsWidth()
    {
        return HexeJsInterops.Dom
            .GetPropertyIntValueBySelector($"#{_tableElementId} .hexe-datatable-header",
                "offsetWidth")!.Value;
    }
}
