/*
 * Renders only the rows of a long list that fall inside a scrolled window, pulling them from an
 * items provider. Browser scroll events reach OnScroll, which stores the position and calls
 * UpdateVisibleItems. That method works out the first visible row, asks the provider for rows, and
 * moves the container with translateY inside a viewport as tall as all rows together. Rendering
 * happens only when a step has set _shouldRender, which ShouldRender consumes. Until the provider
 * is ready, PlaceholderCount placeholders are drawn. Provider events force a refresh or reset
 * scrolling.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Interops;
using Telvevan.Components.Services.ComponentState;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Virtualization;


[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeVirtualize<TItem> : ComponentBase, IDisposable, IOnScrollListenerComponent
    where TItem : IHexeVirtualizeRenderItem
{
    
    /// <summary>
    /// Used before any rows are measured, and restored when the provider is invalidated.
    /// </summary>
    private const string DEFAULT_VIEWPORT_HEIGHT = "auto";
    /// <summary>
    /// Starts true so the first render happens. Each step that changes output sets it before
    /// StateHasChanged, and ShouldRender clears it.
    /// </summary>
    private bool _shouldRender = true;
    private IEnumerable<TItem> _visibleItems = [];
    private string _viewportHeight = DEFAULT_VIEWPORT_HEIGHT;
    /// <summary>
    /// The count always equals PlaceholderCount, because the list is rebuilt whenever that
    /// parameter changes.
    /// </summary>
    private readonly List<string> _placeholderIds = [];
    /// <summary>
    /// Set from the restore result and consumed by the first later render with a positive Height.
    /// </summary>
    private bool _isScrollTopToRestore;
    private bool _isScrollListenerRegistered;
    /// <summary>
    /// Pixel offset of the first rendered row, so rendered rows sit at their real scroll position
    /// inside the full-height viewport.
    /// </summary>
    private int _offsetY;

    [Parameter, EditorRequired]
    public string Name { get; set; } = null!;

    [CascadingParameter]
    public ITelleVotateHandler? ParentStateHandler { get; set; }

    [Parameter, EditorRequired]
    public RenderFragment<TItem> ItemContent { get; set; } = null!;

    [Parameter]
    public RenderFragment<(string RenderId, int Index)>? PlaceholderContent { get; set; }

    [Parameter]
    public int PlaceholderCount { get; set; } = 5;

    /// <summary>
    /// Kept as preserved component state so the scroll position can be stored and restored under
    /// the parent's key.
    /// </summary>
    [PreserveState]
    internal ComponentStateReference<decimal> CurrentScrollTop { get; private set; } = new(0);

    [Parameter, EditorRequired]
    public HexeVirtualizeItemsProvider<TItem> ItemsProvider { get; set; } = null!;

    [Parameter]
    public int ItemHeight { get; set; }

    [Parameter]
    public int Height { get; set; }

    [Parameter]
    public int Overscan { get; set; }

    [Parameter]
    public string? Style { get; set; }

    internal string ScrollableElementId { get; private set; }
    internal string ContainerElementId { get; private set; }
    internal int VisibleItemsCount { get; private set; }
    /// <summary>
    /// A value of -1 never matches the computed render index, which is at least 0. The first
    /// UpdateVisibleItems is therefore never skipped as unchanged.
    /// </summary>
    internal int StartRenderIndex { get; private set; } = -1;
    internal int StartVisibleIndex { get; private set; } = -1;

    public HexeVirtualize()
    {
        // Created once in the constructor, so the ids stay stable across renders and exist before
        // the first render registers the scroll listener.
        ScrollableElementId = ComponentHelper.CreateUniqueId("vrts");
        ContainerElementId = ScrollableElementId + "-container";

        UpdatePlaceholderIds();
    }

    [ObserveParameterChange(nameof(ParentStateHandler))]
    private void OnParentStateHandlerChanged(ITelleVotateHandler? _)
    {
        if (ParentStateHandler is not null)
        {
            // With StoreKey "grid" and Name "rows", the key is "grid_vrt_rows".
            var key = ParentStateHandler.StoreKey + "_vrt_" + Name;
            // The boolean result tells OnAfterRender to push CurrentScrollTop back into the DOM
            // scrollTop. StoreState then registers this instance under the same key.
            _isScrollTopToRestore = TelleVotateService.RestoreState(key, this);
            TelleVotateService.StoreState(key, this);
        }
    }

    [ObserveParameterChange(nameof(Height), nameof(ItemHeight))]
    private void OnVisibleItemsInvalidate()
    {
        // Height 500 and ItemHeight 40 give 12.5, rounded up to 13 rows. A non-positive ItemHeight
        // yields 0.
        VisibleItemsCount = ItemHeight > 0 ? (int)Math.Ceiling((decimal)Height / ItemHeight) : 0;
    }

    [ObserveParameterChange(nameof(ItemsProvider))]
    private void OnItemsProviderChanged(HexeVirtualizeItemsProvider<TItem>? oldValue)
    {
        // Detaches from the previous provider so its events stop driving this component.
        if (oldValue is not null)
        {
            oldValue.OnItemsChanged -= ItemsProvider_OnItemsChangedOrUpdated;
            oldValue.OnInvalidated -= ItemsProvider_OnInvalidated;
        }

        ItemsProvider!.OnItemsChanged += ItemsProvider_OnItemsChangedOrUpdated;
        ItemsProvider.OnInvalidated += ItemsProvider_OnInvalidated;
    }

    [ObserveParameterChange()]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        _shouldRender |= parametersChanged.Count > 0;
        // A new provider, or a positive height, recomputes rows at once. With zero height
        // UpdateVisibleItems would return early anyway.
        if (parametersChanged.Contains(nameof(ItemsProvider)) || (parametersChanged.Contains(nameof(Height)) && Height > 0))
        {
            ForceRender();
        }
    }

    [ObserveParameterChange(nameof(PlaceholderCount))]
    private void OnPlaceholderCountChanged(int _) => UpdatePlaceholderIds();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", ScrollableElementId);
        builder.AddAttribute(2, "class", "hexe-virtualize");
        // The outer element is the scroll box with the fixed height. The viewport inside it is as
        // tall as all rows, and the container holds only the rendered rows.
        builder.AddAttribute(3, "style", $"height:{Height}px; {Style}");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "hexe-virtualize-viewport");
        builder.AddAttribute(6, "style", $"height:{_viewportHeight};");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "id", ContainerElementId);
        builder.AddAttribute(9, "class", "hexe-virtualize-container");
        builder.AddAttribute(10, "style", $"transform:translateY({_offsetY}px);");

        if (!ItemsProvider.IsReady)
        {
            foreach (var (index, placeholderId) in _placeholderIds.Index())
            {
                builder.AddContent(11, PlaceholderContent?.Invoke((placeholderId, index)));
            }
        }
        else
        {
            foreach (var (index, item) in _visibleItems.Index())
            {
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "id", "hexe-virtualize-item-" + item.RenderId);
                builder.AddAttribute(14, "class", "hexe-virtualize-item");
                // Keying by RenderId lets diffing reuse each row's element as the window slides,
                // instead of rebuilding elements by position.
                builder.SetKey(item.RenderId);
                if (!item.RenderAsPlaceholder)
                {
                    builder.AddContent(15, ItemContent(item));
                }
                else
                {
                    builder.AddContent(16, PlaceholderContent?.Invoke((item.RenderId, index + StartVisibleIndex)));
                }
                builder.CloseElement();
            }
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);
        // Registers for scroll events once the element exists, then replays the stored position so
        // rows load for it.
        if(firstRender)
        {
            HexeJsInterops.Dom.RegisterEventListener(ScrollableElementId, this, "scroll");
            _isScrollListenerRegistered = true;
            OnScroll(CurrentScrollTop);
        }
        else if (_isScrollTopToRestore && Height > 0)
        {
            // Cleared first so the restore runs only once.
            _isScrollTopToRestore = false;
            HexeJsInterops.Dom.SetPropertyValue(ScrollableElementId, "scrollTop", (double)CurrentScrollTop.Get());
        }
    }

    protected override bool ShouldRender()
    {
        var result = _shouldRender;
        // Each render request is used once, so re-renders from outside that changed nothing are
        // suppressed.
        _shouldRender = false;
        return result;
    }

    public void Dispose()
    {
        // The listener is only removed if the first render added it.
        if (_isScrollListenerRegistered)
        {
            HexeJsInterops.Dom.UnregisterEventListener(ScrollableElementId, "scroll");
        }
        ItemsProvider.OnItemsChanged -= ItemsProvider_OnItemsChangedOrUpdated;
        ItemsProvider.OnInvalidated -= ItemsProvider_OnInvalidated;
        GC.SuppressFinalize(this);
    }

    public void OnScroll(decimal scrollTop)
    {
        CurrentScrollTop.Set(scrollTop);

        // The position is stored even while the provider isn't ready, so the later update uses it.
        if (!ItemsProvider.IsReady) return;

        UpdateVisibleItems();
    }

    public void ForceRender()
    {
        // While the provider isn't ready there are no rows to request, so only placeholders are
        // re-rendered.
        if (!ItemsProvider.IsReady)
        {
            _shouldRender = true;
            StateHasChanged();
            return;
        }

        UpdateVisibleItems(forceUpdate: true);
    }

    internal void ReInitDom()
    {
        // Re-binds the listener to the element with this id and recomputes rows as if scrolled to
        // the top.
        HexeJsInterops.Dom.UnregisterEventListener(ScrollableElementId, "scroll");
        HexeJsInterops.Dom.RegisterEventListener(ScrollableElementId, this, "scroll");
        OnScroll(0);
    }

    private void ItemsProvider_OnItemsChangedOrUpdated() => UpdateVisibleItems(forceUpdate: true);

    private void ItemsProvider_OnInvalidated()
    {
        CurrentScrollTop.Set(0);
        // Indices reset to 0 rather than -1, so a later non-forced update at the top with no
        // overscan shift is skipped as unchanged.
        StartRenderIndex = 0;
        StartVisibleIndex = 0;
        _offsetY = 0;
        _visibleItems = [];
        _viewportHeight = DEFAULT_VIEWPORT_HEIGHT;
        HexeJsInterops.Dom.SetPropertyValue(ScrollableElementId, "scrollTop", 0);
        _shouldRender = true;
        StateHasChanged();
    }

    private void UpdateVisibleItems(bool forceUpdate = false)
    {
        // Without a height or a positive row height no window can be computed, so nothing changes.
        if (Height == 0 || ItemHeight <= 0) return;
        
        // With scrollTop 250 and ItemHeight 40, scrollIndex is 6. With Overscan 2, renderItemIndex
        // is 4 and _offsetY is 160.
        var scrollIndex = (int)Math.Floor(CurrentScrollTop / ItemHeight);
        var renderItemIndex = Math.Max(0, scrollIndex - Overscan);

        // Scrolling within the same row keeps both indices the same, so no new request or render
        // happens unless it is forced.
        if(!forceUpdate && StartRenderIndex == renderItemIndex && StartVisibleIndex == scrollIndex) return;

        StartRenderIndex = renderItemIndex;
        StartVisibleIndex = scrollIndex;

        _offsetY = renderItemIndex * ItemHeight;
        _visibleItems = ItemsProvider.RequestItems(scrollIndex, VisibleItemsCount, Overscan);
        // With 100 rows at 40px the viewport is "4000px", which sizes the scrollbar for the whole
        // list.
        _viewportHeight = $"{ItemsProvider.RowsCount * ItemHeight}px";
        _shouldRender = true;
        StateHasChanged();
    }

    private void UpdatePlaceholderIds()
    {
        _placeholderIds.Clear();
        for (int i = 0; i < PlaceholderCount; i++)
        {
            _placeholderIds.Add(VirtualizeHelper.GenerateRenderRowRenderId());
        }
    }
}
