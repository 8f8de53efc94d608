/*
 * Generic base for an interactive SVG planner that lays out rows against day columns, listens to
 * an item provider and a configuration, and turns pointer clicks and context-menu requests into
 * callbacks. Observers on the ItemsProvider and Configuration parameters move event handlers from
 * the old instance to the new one, and the configuration observer also rebuilds the working
 * configuration and single-line mode. Setup waits for the first after-render in which both of
 * those parameters are set: it keeps a restored start date or resets it to today, builds debounced
 * highlight and search pipelines, sizes the view and loads the horizontal range. Fields marked
 * PreserveState are restored and stored through TelleVotateService under a key taken from the
 * parent state handler. Dispose cancels pending work, disposes the subjects and subscriptions, and
 * unhooks the provider and configuration events.
 */
using System.Runtime.InteropServices.JavaScript;
using Telvevan.Common.Extensions;
using Telvevan.Components.Annotations;
using Telvevan.Components.Components.Planner;
using Telvevan.Components.Extensions;
using Telvevan.Components.Filters;
using Telvevan.Components.Icons;
using Telvevan.Components.InteractableSvg;
using Telvevan.Components.Inputs;
using Telvevan.Components.Popovers;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Services.Sidenav;
using Telvevan.Components.Services.Window;
using Telvevan.Components.Shared;
using Telvevan.Components.Tabs;
using Telvevan.Common.Models;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Localization;
using R3;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Planner;

[OptimizeSetParameters]
public partial class HexePlannerComponentBase<TItem, TItemIdentifier, TRowIdentifier, TRowFilters, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TRowFiltersSidenavContentComponent>
    : HexeInteractableSvgComponentBase, IDisposable
    where TItem : HexePlannerItemBase<TItemIdentifier, TRowIdentifier>
    where TRowIdentifier : struct
    where TRowFilters : class, ICloneableFilters<TRowFilters>, IDisplayableFilters
    where TRowFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TRowFilters>
{
    /// <summary>
    /// Protected so derived planners can use it; the other layout constants are private to this
    /// class.
    /// </summary>
    protected const int ITEM_MARGIN = 2;
    private const int OUTER_BORDER_WIDTH = 1;
    private const int MONTH_NAVBAR_HEIGHT = 43;
    /// <summary>
    /// Also the single-line threshold: a configured cell height below 40 turns single-line mode on,
    /// so 30 gives single line and 40 does not.
    /// </summary>
    private const int HEADER_CELL_HEIGHT = 40;
    private const int FIXED_HEADER_ROWS = 2;
    private const int HEADER_GROUP_ROW_MARGIN = 10;
    private const int LEFT_PANEL_MINIMUM_WIDTH = 150;
    private const float LEFT_PANEL_MAX_WIDTH_PERCENTAGE = 0.3f;
    private const int TEXT_LINE_HEIGHT = 40;
    private const int SECONDARY_ICON_SIZE = 28;

    /// <summary>
    /// Starts at the local date, but Initialize replaces it with GetPlannerTodayDate unless a
    /// preserved value was restored.
    /// </summary>
    [PreserveState]
    private readonly ComponentStateReference<DateOnly> _startDate
        = new(DateTime.Now.ToDateOnly());

    /// <summary>
    /// A restored value above zero makes OnParentStateHandlerChanged request a one-time scroll
    /// restore after the first render.
    /// </summary>
    [PreserveState]
    private readonly ComponentStateReference<int> _rowToSkip = new(0);

    private int _numberOfDayColumns;
    private int _numberOfRows;

    private int _leftColumnWidth;
    private int _lockedColumnExtraWidth;
    private int _availableHeight;
    private int _totalHeight;
    private int _totalWidth;
    private int _headerRowsHeight;

    protected int _halfCellHeight;
    protected int _halfCellWidth;
    private int _filteredRowsCount;

    private DateRange _loadingPeriod;
    private bool _hasErrorOnDataLoading;
    /// <summary>
    /// Set when state is restored with a row offset, then cleared the first time OnAfterRenderAsync
    /// acts on it.
    /// </summary>
    private bool _restoreScrollPosition;

    private int? _selectionRowIndex;
    private DateOnly? _selectionStartDate;
    private SelectionArea _selectionArea;

    private HexePlannerHighlightedItem _highlightedItem;
    private HighlightedDate _highlightedDate;
    private bool _highlightDisabled;

    private HexeInputText? _searchInputRef;
    private IDisposable? _searchTextSubscription;
    private DisplayableFiltersInformation _displayableFiltersInformation;

    private IDisposable? _highlightedItemSubscription;
    private CancellationTokenSource? _highlightedItemCancellationTokenSource;

    /// <summary>
    /// Holds the result of RestoreState, so Initialize knows whether to keep the restored start
    /// date.
    /// </summary>
    private bool _isStateRestored = false;

    protected HexePlannerContextMenuItem<TItem>? _contextMenuItem;
    private protected DragItemData _dragAttachedItem;
    private PanData _panData;

    /// <summary>
    /// Guards the input handlers, the resize handler and the filter reload, so none of them act
    /// before the first successful Initialize.
    /// </summary>
    private bool _isPlannerInitialized;

    /// <summary>
    /// These ids share the SvgId prefix, which ties the scroller and date-picker elements to this
    /// instance.
    /// </summary>
    private readonly string _plannerId;
    private readonly string _plannerScrollableElementId;
    private readonly string _plannerDatePickerRefElementId;

    private HexePopover? _popoverRef;
    private HexeTabs? _tabsRef;

    protected readonly IClientApplicationConfiguration _applicationConfiguration;
    protected readonly IHexeIconProvider _iconProvider;
    private readonly IStringLocalizer<Translations> _stringLocalizer;
    private readonly IDisplayableFiltersInformationBuilder _displayableFiltersInformationBuilder;
    private readonly IHexeSidenavService _sidenavService;
    private readonly IHexeWindowService _windowService;
    private readonly IWebAssemblyHostEnvironment _environment;

    /// <summary>
    /// Rebuilt from Configuration every time that parameter changes, so any earlier working values
    /// are replaced.
    /// </summary>
    [PreserveState]
    protected ComponentStateReference<HexePlannerWorkingConfiguration> _plannerActiveConfiguration = new(HexePlannerWorkingConfiguration.Default);
    /// <summary>
    /// Derived from the working cell height in OnConfigurationParameterChanged rather than set
    /// directly.
    /// </summary>
    [PreserveState]
    protected ComponentStateReference<bool> _isSingleLineMode = new(false);

    [PreserveState]
    private readonly ComponentStateReference<int> _stickyFooterRowsCount = new(2);

    protected HexePlannerRow<TRowIdentifier>[] _visibleRows = Array.Empty<HexePlannerRow<TRowIdentifier>>();
    private DateRange _currentPeriod = new DateRange();
    /// <summary>
    /// The initial and maximum counts of 1 allow only one holder at a time.
    /// </summary>
    private readonly SemaphoreSlim _loadRowsSemaphore = new(1, 1);

    private protected readonly Dictionary<TItemIdentifier, RenderItemElementBase<TItem>> _renderItems = new();
    private protected readonly Dictionary<TRowIdentifier, RenderItemElementBase<TItem>[]> _renderItemsByRow = new();
    private protected readonly Dictionary<int, RenderItemElementBase<TItem>[]> _renderItemsByFooterRow = new();
    private readonly Dictionary<TItemIdentifier, int> _footerRowByItemId = new();
    private readonly Dictionary<RenderAreaId, RenderItemDisabledPeriod<TRowIdentifier>> _renderDisabledPeriod = new();
    private readonly Dictionary<DateOnly, Dictionary<int, HexePlannerEvent>> _renderEvents = new();
    private readonly Dictionary<DateOnly, HexePlannerCityWeather[]> _renderWeathers = new();
    private readonly Dictionary<ItemGroupKey, Dictionary<DateOnly, HexePlannerGroupData>> _renderGroupsData = new();
    private readonly Dictionary<Guid, int> _rowYCoordinatesCache = new();
    protected HashSet<TItemIdentifier> _linkedItems = new();

    [PreserveState]
    protected readonly ComponentStateReference<string?> _currentSearchText = new((string?)null);

    private protected readonly SplitMarker _splitMarkData = new();

    public HexePlannerComponentBase(
        IHexeWindowService windowService,
        IWebAssemblyHostEnvironment environment,
        IClientApplicationConfiguration applicationConfiguration,
        IStringLocalizer<Translations> stringLocalizer,
        IDisplayableFiltersInformationBuilder displayableFiltersInformationBuilder,
        IHexeSidenavService sidenavService,
        IHexeIconProvider iconProvider)
    {
        _applicationConfiguration = applicationConfiguration;
        _stringLocalizer = stringLocalizer;
        _displayableFiltersInformationBuilder = displayableFiltersInformationBuilder;

        _sidenavService = sidenavService;
        _windowService = windowService;
        _environment = environment;
        _iconProvider = iconProvider;

        // Built after SvgId is available in the constructor, so the derived ids follow the base
        // id.
        _plannerId = $"{this.SvgId}-pln";
        _plannerScrollableElementId = $"{_plannerId}-planner-scroller";
        _plannerDatePickerRefElementId = $"{_plannerId}-date-picker";
    }

    [CascadingParameter] public ITelleVotateHandler? ParentStateHandler { get; set; }
    
    [Parameter, EditorRequired] 
    public HexePlannerConfiguration<TRowIdentifier>? Configuration { get; set; } = null;
    
    [Parameter]
    public TRowFilters? RowFilters { get; set; } = null;

    [Parameter]
    public EventCallback<TRowFilters?> RowFiltersChanged { get; set; }

    [Parameter, EditorRequired]
    public HexePlannerItemProvider<TItem, TItemIdentifier, TRowIdentifier>? ItemsProvider { get; set; } = null;

    [Parameter]
    public RenderFragment<HexePlannerEventArguments<TItem>>? ItemTooltipContent { get; set; } = null;

    [Parameter]
    public EventCallback<HexePlannerEventArguments<TItem>> OnItemClick { get; set; }

    [Parameter]
    public EventCallback<HexePlannerEventArguments<HexePlannerDisabledPeriod<TRowIdentifier>>> OnDisabledItemClick { get; set; }

    [Parameter]
    public EventCallback<HexePlannerSelection<TRowIdentifier, TItem>> OnPeriodSelection { get; set; }

    [Parameter]
    public EventCallback<HexePlannerDragEndEventArguments<TRowIdentifier, TItem>> OnDragItemEnd { get; set; }

    [Parameter]
    public EventCallback<int> OnModeChanged { get; set; }

    [Parameter]
    public bool Disabled { get; set; } = false;

    /// <summary>
    /// The items layer, drawn above the disabled periods; each planner kind renders its own items.
    /// </summary>
    private protected virtual RenderFragment RenderItems => _ => { };

    /// <summary>
    /// Without unsubscribing, a replaced provider would keep raising its events into this
    /// component; the new provider is subscribed to the same six handlers that Dispose later
    /// removes.
    /// </summary>
    [ObserveParameterChange(nameof(ItemsProvider))]
    private void OnItemsProviderParametersChanged(HexePlannerItemProvider<TItem, TItemIdentifier, TRowIdentifier>? oldItemsProvider)
    {
        if (oldItemsProvider != null)
        {
            oldItemsProvider.OnDataLoaded -= OnDataLoaded;
            oldItemsProvider.OnRowsLoaded -= OnRowsLoadedAsync;
            oldItemsProvider.OnLoadingChanged -= OnLoadingPeriodChanged;
            oldItemsProvider.OnError -= OnDataLoadingError;
            oldItemsProvider.OnInvalidated -= OnInvalidatedAsync;
            oldItemsProvider.OnItemsRemoved -= RemoveRenderItems;
        }

        ItemsProvider.OnDataLoaded += OnDataLoaded;
        ItemsProvider.OnRowsLoaded += OnRowsLoadedAsync;
        ItemsProvider.OnLoadingChanged += OnLoadingPeriodChanged;
        ItemsProvider.OnError += OnDataLoadingError;
        ItemsProvider.OnInvalidated += OnInvalidatedAsync;
        ItemsProvider.OnItemsRemoved += RemoveRenderItems;
    }

    /// <summary>
    /// The old configuration is unhooked first, so only the current one raises
    /// Configuration_OnChangeAsync; the working copy and the single-line flag are recomputed before
    /// OnPlannerConfigurationChanged runs.
    /// </summary>
    [ObserveParameterChange(nameof(Configuration))]
    private void OnConfigurationParameterChanged(HexePlannerConfiguration<TRowIdentifier>? oldValue)
    {
        if (oldValue != null)
        {
            oldValue.OnChanges -= Configuration_OnChangeAsync;
        }
        Configuration!.OnChanges += Configuration_OnChangeAsync;
        _plannerActiveConfiguration.Set(HexePlannerWorkingConfiguration.InitializeFromConfiguration(Configuration));
        _isSingleLineMode.Set(_plannerActiveConfiguration.Get().CellHeight < HEADER_CELL_HEIGHT);
        OnPlannerConfigurationChanged();
    }

    /// <summary>
    /// The previous filters are not used; any change reloads from the current RowFilters.
    /// </summary>
    [ObserveParameterChange(nameof(RowFilters))]
    private async Task OnRowFiltersChangedAsync(TRowFilters? oldRowFilters)
    {
        await ReloadVisibleDataAsync();
    }

    /// <summary>
    /// New row filters change which rows are shown: the filter information and search text are
    /// refreshed, then the visible rows and their items are laid out again.
    /// </summary>
    private Task ReloadVisibleDataAsync()
    {
        UpdateRowFiltersDisplayableInformationAndSearchText();

        // Before initialization there is no layout to refresh, and the first-render path loads the
        // view itself.
        if (_isPlannerInitialized)
        {
            NotifyVerticalViewChange();
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// A null handler leaves state untouched, and the planner then always starts at today's date.
    /// </summary>
    [ObserveParameterChange(nameof(ParentStateHandler))]
    private void OnParentStateHandlerChanged(ITelleVotateHandler? oldStateHandler)
    {
        if (ParentStateHandler != null)
        {
            // The _pln suffix gives the planner its own key, separate from the parent's key.
            var stateKey = ParentStateHandler.StoreKey + "_pln";
            // Restoring comes before storing, so values already saved under the key are read back
            // first; the return value records whether that happened.
            _isStateRestored = TelleVotateService.RestoreState(stateKey, this);
            TelleVotateService.StoreState(stateKey, this);
            _restoreScrollPosition = _rowToSkip.Get() > 0;
        }
    }

    /// <summary>
    /// Initialize all planner internal state if was not already loaded
    /// </summary>
    private void Initialize()
    {
        // Returns early on repeat calls, so the subscriptions are created only once.
        if (_isPlannerInitialized)
        {
            return;
        }

        if (!_isStateRestored)
        {
            _startDate.Set(GetPlannerTodayDate());            
        }
        
        // The debounce is the tooltip delay: only the last highlighted item inside that window
        // reaches HighlightHighlightedItemAsync.
        _highlightedItemSubscription = _highlightedItemSubject
            .Debounce(TimeSpan.FromMilliseconds(Configuration!.TooltipDelayMilliseconds))
            .Subscribe(async item =>
            {
                await HighlightHighlightedItemAsync(item);
            });

        // Typing is debounced by 300 ms, so a burst of keystrokes leads to a single vertical
        // refresh with the last text.
        _searchTextSubscription = _searchTextSubject
            .Debounce(TimeSpan.FromMilliseconds(300))
            .Subscribe(searchText =>
            {
                // The text goes into the filter only in Rows search mode and only when the filters
                // support fuzzy search; the vertical view is refreshed in every case.
                if (Configuration.SearchTextMode == HexePlannerSearchTextMode.Rows
                    && RowFilters is IFuzzySearchFilter projectFilters)
                {
                    projectFilters.SearchText = searchText;
                }
                NotifyVerticalViewChange();
            });
        
        // Set last, so the guarded handlers stay inactive until both subscriptions exist.
        _isPlannerInitialized = true;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // If either required parameter is still null, the flag stays false and a later render
        // tries again.
        if (!_isPlannerInitialized)
        {
            if (ItemsProvider == null || Configuration == null)
            {
                return;
            }

            // Sizing runs before the horizontal view notification and the render, so both see the
            // current dimensions.
            Initialize();
            UpdateRenderSize();
            await NotifyHorizontalViewChangeAsync();
            this.StateHasChanged();
            // Awaited after StateHasChanged, so it runs once the render has been queued.
            await UpdateSelectedTabAsync();

            if (_restoreScrollPosition)
            {
                // Cleared before restoring, so the scroll is restored only once.
                _restoreScrollPosition = false;
                RestoreScrollPosition();
            }
        }
    }

    #region Lifecycle

    /// <summary>
    /// Cancelled and disposed in Dispose, which ends work tied to the component's lifetime.
    /// </summary>
    private readonly CancellationTokenSource _componentCancellationTokenSource = new();

    /// <summary>
    /// Feeds the debounced tooltip pipeline built in Initialize.
    /// </summary>
    private readonly Subject<HexePlannerHighlightedItem> _highlightedItemSubject = new();

    /// <summary>
    /// Feeds the 300 ms search pipeline built in Initialize.
    /// </summary>
    private readonly Subject<string> _searchTextSubject = new();

    

    public override void Dispose()
    {
        base.Dispose();

        // Cancel runs before Dispose, so any work still waiting on the token sees the
        // cancellation.
        _componentCancellationTokenSource.Cancel();
        _componentCancellationTokenSource.Dispose();

        _highlightedItemCancellationTokenSource?.Cancel();
        _highlightedItemCancellationTokenSource?.Dispose();
        // Set to null after disposing, so a later null-conditional call skips the disposed source.
        _highlightedItemCancellationTokenSource = null;

        _highlightedItemSubject.Dispose();
        _highlightedItemSubscription?.Dispose();

        _searchTextSubject.Dispose();
        _searchTextSubscription?.Dispose();

        // Removes the same handlers attached in OnItemsProviderParametersChanged, so the provider
        // no longer calls into the disposed component.
        if (ItemsProvider != null)
        {
            ItemsProvider.OnDataLoaded -= OnDataLoaded;
            ItemsProvider.OnRowsLoaded -= OnRowsLoadedAsync;
            ItemsProvider.OnLoadingChanged -= OnLoadingPeriodChanged;
            ItemsProvider.OnError -= OnDataLoadingError;
            ItemsProvider.OnInvalidated -= OnInvalidatedAsync;
            ItemsProvider.OnItemsRemoved -= RemoveRenderItems;
        }

        if (Configuration != null)
        {
            Configuration.OnChanges -= Configuration_OnChangeAsync;
        }

        GC.SuppressFinalize(this);
    }

    #endregion

    #region HexeInteractableSvgComponentBase

    /// <inheritdoc />
    protected override void OnParentElementResize()
    {
        base.OnParentElementResize();

        // Before initialization the first-render path does the sizing, so resizes are ignored
        // until then.
        if (_isPlannerInitialized)
        {
            UpdateRenderSize();

            // enqueue notify change after render the whole data on the UI
            if (ItemsProvider!.GetRows(false).Any())
            {
                // Fire-and-forget, and only when the provider already has rows; otherwise there is
                // nothing to lay out horizontally again.
                NotifyHorizontalViewChangeAsync().AndForget();
            }
        }
    }

    protected override void OnClick(float x, float y, MouseButtonType button)
    {
        // Only main-button clicks on an initialized, enabled planner are handled.
        if (!_isPlannerInitialized || button != MouseButtonType.Main || Disabled)
        {
            return;
        }

        // A click while the context menu is open only closes it and selects nothing.
        if (_contextMenuItem != null)
        {
            HideContextMenu();
            return;
        }

        // If some interaction is in progress, do not handle click
        if (IsDragEnabled() || IsSplitModeEnabled())
        {
            return;
        }

        // Hit-tests the point to find the element, the date, the row and the area type under the
        // pointer.
        GetRenderItemByCoordinates(x, y, out var renderItem, out var date, out var row, out var areaType);

        // Clicks without a date are ignored. An item raises OnItemClick, a disabled period raises
        // OnDisabledItemClick, and any other element raises nothing; both callbacks are
        // fire-and-forget.
        if (date != null)
        {
            if (renderItem is RenderItemElementBase<TItem> renderItemElement)
            {
                OnItemClick.InvokeAsync(new HexePlannerEventArguments<TItem>
                {
                    Date = date.Value,
                    Item = renderItemElement.Item
                }).AndForget();
            }
            else if (renderItem is RenderItemDisabledPeriod<TRowIdentifier> disabledPeriod)
            {
                OnDisabledItemClick.InvokeAsync(new HexePlannerEventArguments<HexePlannerDisabledPeriod<TRowIdentifier>>
                {
                    Date = date.Value,
                    Item = disabledPeriod.DisabledPeriod
                }).AndForget();
            }  
        }
    }

    protected override void OnContextMenu(float x, float y)
    {
        // Unlike OnClick, this does not check the mouse button or the drag and split modes.
        if (!_isPlannerInitialized || Disabled)
        {
            return;
        }

        GetRenderItemByCoordinates(x, y, out var renderItem, out var date, out var row, out var areaType);

        // A right-click outside any dated cell closes an open menu.
        if (date == null)
        {
            HideContextMenu();
            return;
        }

        // RenderItem is null when the hit is not an item element, such as an empty cell or a
        // disabled period; the menu still opens for that date.
        var contextMenuItem = new HexePlannerContextMenuItem<TItem>()
        {
            RenderItem = renderItem as RenderItemElementBase<TItem>,
            Date = date.Value
        };

        // Chooses the tooltip side. With a viewport 1000 wide, x = 600 gives true, so the menu is
        // placed relative to the far half; x = 400 gives false.
        var isHorizontallyDistantFromEdges = x > (GetViewportWidth() / 2);

        var isVerticallyDistantFromEdges = y > (_availableHeight / 2);

        UpdateTooltipPosition(x, y, isHorizontallyDistantFromEdges, isVerticallyDistantFromEdges);

        // The menu opens only for an item-typed configuration with at least one action not hidden
        // for this item; an action with no IsHidden delegate counts as visible.
        if (Configuration is not HexePlannerConfiguration<TRowIdentifier, TItem> configurationM
            || !configurationM.ContextMenuItemDefinitions.Any(action => !(action.IsHidden?.Invoke(contextMenuItem) ?? false)))
        {
            HideContextMenu();
            return;
        }

        // Storing the menu item and re-rendering shows the menu; the next main click or an empty
        // right-click clears it through HideContextMenu.
        _contextMenuItem = contextMenuItem;
        this.StateHasChanged();
    }

    #endregion
}
