/*
 * Defines the generic tree view component: its parameters and state, the render fragments for
 * nodes, leaves and placeholders, and the public API for selecting, adding, removing, updating and
 * checking items. A flat Items list is turned into RenderTreeViewItem objects held in
 * _renderTreeViewElements. Expand, check and selection state are keyed by item Id, so they survive
 * rebuilds of that hierarchy. Fields marked PreserveState are restored when a ParentStateHandler
 * arrives, and Dispose copies the scroll position and the root placeholder selection into them.
 * Events do not trigger automatic renders; methods call ForceRender or redraw a single container
 * after they change state.
 */
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Inputs;
using static Telvevan.Components.Interops.HexeJsInterops;
using Telvevan.Components.Layout;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Services.Window;
using Telvevan.Components.Shared;
using Telvevan.Components.Skeleton;
using Telvevan.Components.Tooltips;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Runtime.CompilerServices;
using System.Text;

namespace Telvevan.Components.TreeView;

[OptimizeRender]
[OptimizeSetParameters(SkipCallBaseImpl = true)]
[HexeInteropBundleType(HexeInteropBundleType.Full)]
public partial class HexeTreeView<TIdentifier, TItem> : ComponentBase, IHandleEvent, IDisposable
    where TIdentifier : struct
    where TItem : class, ITreeViewItem<TIdentifier>
{
    #region Constants

    /// <summary>
    /// Pixel height subtracted from the measured container height in UpdateContainerHeight.
    /// </summary>
    private const int TOOLBAR_HEIGHT = 41;

    #endregion



    #region Parameters

    /// <summary>
    /// Cascaded by name. While it is true, skeleton rows replace the tree content.
    /// </summary>
    [CascadingParameter(Name = nameof(IsLoading))]
    public bool IsLoading { get; set; }

    [CascadingParameter]
    public ITelleVotateHandler? ParentStateHandler { get; set; }

    /// <summary>
    /// Combined with the parent's StoreKey to form the preserved-state key, so two trees under the
    /// same parent need different names.
    /// </summary>
    [Parameter, EditorRequired]
    public string? Name { get; set; }

    /// <summary>
    /// The list is changed in place by AddItemAsync, RemoveItemAsync and UpdateItem, which add,
    /// remove and re-sort its entries. Each entry's Level and ParentItemId shape the hierarchy.
    /// </summary>
    [Parameter]
    public List<TItem> Items { get; set; } = [];

    /// <summary>
    /// Null means unlimited depth; a value of N allows levels 0 to N − 1.
    /// </summary>
    [Parameter]
    public int? MaxTreeLevels { get; set; }

    /// <summary>
    /// Root shows the root placeholder; Child enables add-child buttons and child placeholders.
    /// </summary>
    [Parameter]
    public HexeTreeNewItemMode NewItemMode { get; set; } = HexeTreeNewItemMode.All;

    [Parameter]
    public Func<TItem, bool>? IsNewItemDisabled { get; set; }

    [Parameter]
    public Func<TItem, bool>? IsItemDisabled { get; set; }

    [Parameter]
    public Func<TItem, bool>? IsItemHidden { get; set; }

    /// <summary>
    /// Sort key for siblings and for Items; when it is null, Id is used. Keys are compared through
    /// Comparer&lt;object&gt;.Default, so they must implement IComparable.
    /// </summary>
    [Parameter]
    public Func<TItem, object>? OrderBy { get; set; }

    [Parameter]
    public RenderFragment<TItem>? TreeViewItemHead { get; set; }

    [Parameter]
    [EditorRequired]
    public RenderFragment<TItem>? TreeViewItemBody { get; set; }

    [Parameter]
    public bool AllowMultiselection { get; set; }

    /// <summary>
    /// This parameter also controls interaction: without a delegate, ItemClickAsync does nothing
    /// and selection stays off. A change to it alone does not count as render-relevant.
    /// </summary>
    [Parameter]
    [OptimizeSetParametersMember(IgnoreForRender = true)]
    public EventCallback<HexeItemInteractionEventArgs<TItem>> OnItemClick { get; set; }

    /// <summary>
    /// Selection is enabled only in SelectItem mode and only when OnItemClick has a delegate.
    /// </summary>
    [Parameter]
    public HexeTreeViewClickMode ClickMode { get; set; }

    /// <summary>
    /// Expands every item on first initialization unless state was restored, and again after every
    /// later change to Items.
    /// </summary>
    [Parameter]
    public bool StartExpanded { get; set; }

    [Parameter]
    public float ContainerHeightPercentage { get; set; } = 100;

    [Parameter]
    public bool HideActionBar { get; set; }

    [Parameter]
    public List<HexeTreeViewIconAction> IconActions { get; set; } = [];
    /// <summary>
    /// Working copy filled by SetupToolbarActions; the toolbar renders this list and not
    /// IconActions.
    /// </summary>
    private readonly List<HexeTreeViewIconAction> _iconActions = [];

    #endregion



    #region General

    /// <summary>
    /// The single child placeholder used for creating a new item; null when none is shown.
    /// </summary>
    private RenderTreeViewPlaceholder? _renderTreeViewPlaceholder;
    /// <summary>
    /// Level-0 placeholder shown above the roots when NewItemMode includes Root; it is created once
    /// and never replaced.
    /// </summary>
    private readonly RenderTreeViewPlaceholder _rootRenderTreeViewPlaceholder;
    /// <summary>
    /// True once preserved state has been restored. It suppresses StartExpanded on first load and
    /// enables the selection restore.
    /// </summary>
    protected bool _isStateRestored = false;
    /// <summary>
    /// Set when ContainerHeightPercentage changes and consumed after the next render.
    /// </summary>
    private bool _requestContainerHeightUpdate = false;
    private decimal _containerHeight;
    private bool _expandCollapseAllInProgress = false;
    /// <summary>
    /// Last-seen counts of Items and IconActions. They let the same list instance with a different
    /// count still count as a change.
    /// </summary>
    private int? _oldItemsCount;
    private int? _oldIconActionsCount;

    #endregion



    #region Slots

    protected internal virtual RenderFragment? SearchContent { get; set; }
    protected internal virtual RenderFragment? FilterIconContent { get; set; }
    protected internal virtual RenderFragment? FooterInformationContent { get; set; }

    #endregion



    #region Dependencies 

    /// <summary>
    /// True when TItem implements IObsoleteEntity; only then is the "hexe-obsolete" check made.
    /// </summary>
    private readonly bool _handleObsolete;
    protected readonly IStringLocalizer<Resources.Translations> _stringLocalizer;
    private readonly IHexeWindowService _windowService;

    #endregion



    #region State

    /// <summary>
    /// Root items of the render hierarchy, rebuilt from Items whenever that parameter changes.
    /// </summary>
    private protected List<RenderTreeViewItem<TIdentifier, TItem>> _renderTreeViewElements = [];
    private ItemComparer _sortItemComparer = ItemComparer.Default;
    private RenderTreeViewItemComparer _sortRenderTreeViewItemComparer = RenderTreeViewItemComparer.Default;
    /// <summary>
    /// The fields marked PreserveState are stored and restored through TelleVotateService
    /// under the key built in OnParentStateHandlerChanged.
    /// </summary>
    [PreserveState]
    protected readonly HashSet<TIdentifier> _expandedItemIds = [];
    /// <summary>
    /// Tri-state value per item id. Leaves hold Checked, and a parent's value is derived from its
    /// children. Ids that are missing read as the enum's default value.
    /// </summary>
    [PreserveState]
    private readonly Dictionary<TIdentifier, HexeTriStateValue> _checkedItemIds = [];
    /// <summary>
    /// Selected item id; null while a placeholder or nothing is selected.
    /// </summary>
    [PreserveState]
    private readonly ComponentStateReference<TIdentifier?> _selectedItemId = new(null);
    /// <summary>
    /// Parent of the selected element. When no item is selected, this identifies the item whose
    /// child placeholder is selected; if it is null too, the root placeholder or nothing is
    /// selected.
    /// </summary>
    [PreserveState]
    private readonly ComponentStateReference<TIdentifier?> _parentSelectedItemId = new(null);
    [PreserveState]
    private readonly ComponentStateReference<bool> _isTopRootPlaceholderSelectionToRestore = new(false);
    /// <summary>
    /// Scroll offset captured in Dispose and applied once on the next first render, then reset to
    /// 0.
    /// </summary>
    [PreserveState]
    private readonly ComponentStateReference<double> _scrollTopToRestore = new(0);
    private readonly StringBuilder _cssClassBuilder = new();
    /// <summary>
    /// Unique DOM id used for scrolling, for height measurement and for reading and writing
    /// scrollTop.
    /// </summary>
    protected readonly string _treeViewContainerElementId = ComponentHelper.CreateUniqueId("tvc");

    #endregion



    #region RenderFragments

    #region TriStateCheckBox 

    /// <summary>
    /// Builds a new fragment on each access. A change on the checkbox sends Unchecked when the
    /// state is Checked and Checked in every other case, including Indeterminate. Propagation of
    /// the click is stopped so ticking the box does not also select the row.
    /// </summary>
    private RenderFragment<RenderTreeViewItem<TIdentifier, TItem>> TriStateCheckBox
    {
        get
        {
            var renderFragment = new RenderFragment<RenderTreeViewItem<TIdentifier, TItem>>(renderTreeViewItem => __builder =>
            {
                var state = renderTreeViewItem.GetCheckState();
                var icon = state switch
                {
                    HexeTriStateValue.Checked => HexeWellKnownIconType.CheckBox,
                    HexeTriStateValue.Indeterminate => HexeWellKnownIconType.Minus,
                    _ => HexeWellKnownIconType.CheckBoxOutlineBlank,
                };
                var checkedCssClass = state switch
                {
                    HexeTriStateValue.Checked => "checked",
                    HexeTriStateValue.Indeterminate => "indeterminate",
                    _ => null,
                };

                __builder.OpenElement(127, "div");
                // "group-checkbox" marks items whose children are shown.
                __builder.AddAttribute(128, "class", $"hexe-checkbox {checkedCssClass} {(renderTreeViewItem.HasChildren && !renderTreeViewItem.AreChildrenHidden ? "group-checkbox" : null)}");
                __builder.OpenElement(129, "div");
                __builder.AddAttribute(130, "class", "hexe-checkbox-check");
                __builder.OpenElement(131, "div");
                __builder.AddAttribute(132, "class", "hexe-ripple");
                __builder.OpenElement(133, "input");
                __builder.AddAttribute(134, "type", "checkbox");
                __builder.AddAttribute(135, "class", "hexe-checkbox-input");
                __builder.AddAttribute(136, "tabindex", "-1");
                __builder.AddAttribute(137, "checked", state == HexeTriStateValue.Checked);
                __builder.AddAttribute(138, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, EventHelper.AsNonRenderingEventHandler<ChangeEventArgs>(value => renderTreeViewItem.ChangeCheckState(state == HexeTriStateValue.Checked ? HexeTriStateValue.Unchecked : HexeTriStateValue.Checked))));
                __builder.AddEventStopPropagationAttribute(139, "onclick", true);
                __builder.CloseElement();
                __builder.AddMarkupContent(140, "\r\n\r\n                    ");
                __builder.OpenComponent<HexeIcon>(141);
                __builder.AddComponentParameter(142, "Icon", new HexeIconName(icon));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(143, "\r\n\r\n                <div class=\"hexe-non-input-focus-feedback\"></div>");
                __builder.CloseElement();
                __builder.CloseElement();
            });
            return renderFragment;
        }
    }

    #endregion



    private readonly RenderFragment<RenderTreeViewPlaceholder> _renderNewItemPlaceholder;
    private readonly RenderFragment<RenderTreeViewItem<TIdentifier, TItem>> _renderSimpleItem;
    private readonly RenderFragment<RenderTreeViewItem<TIdentifier, TItem>> _nodeItemRenderTree;

    #endregion



    /// <summary>
    /// The render fragments are created once here because they capture this and call instance
    /// methods.
    /// </summary>
    public HexeTreeView(IStringLocalizer<Resources.Translations> stringLocalizer, IHexeWindowService windowService)
    {
        _stringLocalizer = stringLocalizer;
        _windowService = windowService;
        _rootRenderTreeViewPlaceholder = new RenderTreeViewPlaceholder(0);
        _handleObsolete = typeof(TItem).IsAssignableTo(typeof(IObsoleteEntity));

        // Placeholder row with an add icon. A click goes through ItemClickAsync, and
        // stopPropagation keeps it from reaching the enclosing node's click handler.
        _renderNewItemPlaceholder = new RenderFragment<RenderTreeViewPlaceholder>(renderTreeViewPlaceholder => __builder =>
        {
            __builder.OpenElement(65, "div");
            __builder.AddAttribute(66, "id", renderTreeViewPlaceholder.RenderId);
            __builder.AddAttribute(67, "class", $"hexe-tree-node level-{renderTreeViewPlaceholder.Level} {renderTreeViewPlaceholder.EffectClass}");
            __builder.OpenElement(68, "div");
            __builder.AddAttribute(69, "class", GetRenderTreeViewItemPlaceholderClass(renderTreeViewPlaceholder));
            __builder.AddAttribute(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ItemClickAsync(renderTreeViewPlaceholder)));
            __builder.AddEventStopPropagationAttribute(71, "onclick", true);
            __builder.OpenComponent<HexeIcon>(72);
            __builder.AddComponentParameter(73, "Icon", new HexeIconName(HexeWellKnownIconType.Add));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        });
        // Leaf row; hidden items render nothing. Keying on RenderId keeps the diff matching rows
        // to items when siblings are re-sorted or inserted.
        _renderSimpleItem = new RenderFragment<RenderTreeViewItem<TIdentifier, TItem>>(renderTreeViewItem => __builder =>
        {
            if (renderTreeViewItem.IsHidden)
            {
                return;
            }

            __builder.OpenElement(74, "div");
            __builder.AddAttribute(75, "id", renderTreeViewItem.RenderId);
            __builder.AddAttribute(76, "class", $"hexe-tree-node level-{renderTreeViewItem.Level}");
            __builder.SetKey(renderTreeViewItem.RenderId);
            __builder.OpenElement(77, "div");
            __builder.AddAttribute(78, "class", GetRenderTreeViewElementClass(renderTreeViewItem) + " no-child");
            __builder.AddAttribute(79, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, renderTreeViewItem.SelectAsync));
            __builder.AddEventStopPropagationAttribute(80, "onclick", true);

            if (TreeViewItemHead is not null)
            {
                __builder.OpenElement(81, "div");
                __builder.AddAttribute(82, "class", "tree-view-item-head left-side");

                if (AllowMultiselection)
                {
                    __builder.AddContent(83, TriStateCheckBox(renderTreeViewItem));
                }

                __builder.AddContent(84, TreeViewItemHead(renderTreeViewItem.Item));
                __builder.CloseElement();
            }

            __builder.AddContent(85, TreeViewItemBody!(renderTreeViewItem.Item));

            // The add-child button appears only where IsCreateChildItemsAllowed passes.
            if (IsCreateChildItemsAllowed(renderTreeViewItem))
            {
                __builder.OpenElement(86, "div");
                __builder.AddAttribute(87, "class", "tree-view-item-actions");
                __builder.OpenComponent<HexeIconButton>(88);
                __builder.AddComponentParameter(89, "OnClick", EventCallback.Factory.Create(this, renderTreeViewItem.AddChildPlaceholderAsync));
                __builder.AddComponentParameter(90, "Icon", new HexeIconName(HexeWellKnownIconType.Add));
                __builder.CloseComponent();
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.CloseElement();
        });
        // Renders an item as a node, with an expand button and a container of its children, or
        // falls back to the leaf layout. Example: with MaxTreeLevels 2, a level-0 node qualifies,
        // while a level-1 item always renders as a leaf even when IsNode is set.
        _nodeItemRenderTree = new RenderFragment<RenderTreeViewItem<TIdentifier, TItem>>(renderTreeViewItem => __builder =>
        {
            if (renderTreeViewItem.IsNode && !renderTreeViewItem.AreChildrenHidden && (!MaxTreeLevels.HasValue || renderTreeViewItem.Level < MaxTreeLevels - 1))
            {
                if (renderTreeViewItem.IsHidden)
                {
                    return;
                }

                __builder.OpenElement(91, "div");
                __builder.AddAttribute(92, "id", renderTreeViewItem.RenderId);
                __builder.AddAttribute(93, "class", $"hexe-tree-node level-{renderTreeViewItem.Level}");
                __builder.SetKey(renderTreeViewItem.RenderId);
                __builder.OpenElement(94, "div");
                __builder.AddAttribute(95, "style", "display:flex; flex-direction:row; align-items:center;");
                __builder.OpenElement(96, "div");
                __builder.AddAttribute(97, "class", $"expand-button {(IsRenderTreeViewItemExpanded(renderTreeViewItem) ? " expanded" : null)}");
                __builder.OpenComponent<HexeIconButton>(98);
                __builder.AddComponentParameter(99, "OnClick", EventCallback.Factory.Create(this, renderTreeViewItem.ExpandCollapseAsync));
                __builder.AddComponentParameter(100, "Icon", new HexeIconName(HexeWellKnownIconType.KeyboardArrowDown));
                __builder.AddComponentParameter(101, "Class", "p-0");
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(102, "\r\n\r\n                        ");
                __builder.OpenElement(103, "div");
                __builder.AddAttribute(104, "class", GetRenderTreeViewElementClass(renderTreeViewItem));
                __builder.AddAttribute(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, renderTreeViewItem.SelectAsync));
                __builder.AddEventStopPropagationAttribute(106, "onclick", true);

                if (TreeViewItemHead is not null)
                {
                    __builder.OpenElement(107, "div");
                    __builder.AddAttribute(108, "class", "tree-view-item-head left-side");

                    if (AllowMultiselection)
                    {
                        __builder.AddContent(109, TriStateCheckBox(renderTreeViewItem));
                    }

                    __builder.AddContent(110, TreeViewItemHead(renderTreeViewItem.Item));
                    __builder.CloseElement();
                }

                __builder.AddContent(111, TreeViewItemBody!(renderTreeViewItem.Item));

                if (IsCreateChildItemsAllowed(renderTreeViewItem))
                {
                    __builder.OpenElement(112, "div");
                    __builder.AddAttribute(113, "class", "tree-view-item-actions");
                    __builder.OpenComponent<HexeIconButton>(114);
                    __builder.AddComponentParameter(115, "OnClick", EventCallback.Factory.Create(this, renderTreeViewItem.AddChildPlaceholderAsync));
                    __builder.AddComponentParameter(116, "Icon", new HexeIconName(HexeWellKnownIconType.Add));
                    __builder.CloseComponent();
                    __builder.CloseElement();
                }

                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(117, "\r\n\r\n                    ");
                __builder.OpenComponent<HexeExpandableContainer>(118);
                // The initial open state comes from the expanded id set. Later changes go through
                // the captured container's open and close calls.
                __builder.AddComponentParameter(119, "InitialState", (TransitionState?)(IsRenderTreeViewItemExpanded(renderTreeViewItem) ? TransitionState.Open : TransitionState.Closed));
                __builder.AddComponentParameter(120, "Class", $"expandable-container level-{renderTreeViewItem.Level}");
                __builder.AddComponentParameter(121, "TransitionDuration", 150);
                __builder.AddAttribute(122, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    // Children render recursively through this same fragment. The placeholder is
                    // appended after them only when it belongs to this item.
                    foreach (var child in renderTreeViewItem.Children)
                    {
                        __builder2.AddContent(123, _nodeItemRenderTree(child));
                    }

                    if (_renderTreeViewPlaceholder is not null && _renderTreeViewPlaceholder.ParentTreeViewItem?.RenderId == renderTreeViewItem.RenderId)
                    {
                        __builder2.AddContent(124, _renderNewItemPlaceholder(_renderTreeViewPlaceholder));
                    }
                }));
                // Stores the container on the item so that expanding, collapsing and
                // container-only redraws can reach it.
                __builder.AddComponentReferenceCapture(125, value => renderTreeViewItem.ExpandableContainer = (HexeExpandableContainer)value);
                __builder.CloseComponent();
                __builder.CloseElement();
                return;
            }

            __builder.AddContent(126, _renderSimpleItem(renderTreeViewItem));
        });
    }



    #region ComponentBase

    /// <summary>
    /// Example: a StoreKey of "Page" and a Name of "Menu" give the key "Page_trv_Menu".
    /// RestoreState runs before StoreState, so previously stored values are loaded into this
    /// instance first.
    /// </summary>
    [ObserveParameterChange(new[] { nameof(ParentStateHandler) })]
    private void OnParentStateHandlerChanged(ITelleVotateHandler? previousValue)
    {
        if (ParentStateHandler is not null)
        {
            string stateKey = $"{ParentStateHandler.StoreKey}_trv_{Name}";
            _isStateRestored = TelleVotateService.RestoreState<HexeTreeView<TIdentifier, TItem>>(stateKey, this);
            TelleVotateService.StoreState(stateKey, this);
        }
    }

    [ObserveParameterChange(new[] { nameof(IconActions) })]
    private void OnIconActionsChanged(List<HexeTreeViewIconAction> previousValue)
    {
        SetupToolbarActions();
    }

    /// <summary>
    /// The height depends on the rendered DOM, so it is recomputed after the next render.
    /// </summary>
    [ObserveParameterChange(new[] { nameof(ContainerHeightPercentage) })]
    private void OnContainerHeightPercentageChanged(float previousValue)
    {
        _requestContainerHeightUpdate = true;
    }

    /// <summary>
    /// An empty name list makes this run on every parameter set, even when nothing changed. OrderBy
    /// is handled before Items so a rebuild in the same pass sorts with the new comparer. A rebuild
    /// keeps expand, check and selection state, because that state is keyed by Id.
    /// </summary>
    [ObserveParameterChange(new string[] { })]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        if (parametersChanged.Contains(nameof(OrderBy)))
        {
            if (OrderBy is not null)
            {
                _sortItemComparer = new ItemComparer(OrderBy);
                _sortRenderTreeViewItemComparer = new RenderTreeViewItemComparer(OrderBy);
            }
            else
            {
                _sortItemComparer = ItemComparer.Default;
                _sortRenderTreeViewItemComparer = RenderTreeViewItemComparer.Default;
            }
        }

        if (parametersChanged.Contains(nameof(Items)))
        {
            _renderTreeViewElements = CreateRenderTreeViewItems(Items);

            OnItemsChanged();

            // IsInitialized is false during the first parameter set, so first-time expansion
            // happens in the block below, where restored state can prevent it.
            if (StartExpanded && IsInitialized)
            {
                ExpandAll();
            }
        }

        // Runs only in the first parameter set.
        if (!IsInitialized)
        {
            Initialize();

            if (StartExpanded && !_isStateRestored)
            {
                ExpandAll();
            }
        }
    }

    /// <summary>
    /// The height is measured after the first render and after a requested update, because it needs
    /// the rendered container.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (firstRender || _requestContainerHeightUpdate)
        {
            UpdateContainerHeight();
        }

        if (firstRender)
        {
            // Restore top placeholder item selection
            if (_isStateRestored)
            {
                var selectedItemId = _selectedItemId.Get();
                var parentSelectedItemId = _parentSelectedItemId.Get();

                // A restored parent id with no selected item means a child placeholder was
                // selected. The placeholder is recreated under that parent, marked selected, and
                // the parent is put into node mode so the placeholder shows. If the parent no
                // longer exists the method returns here, which also skips the scroll restore.
                if (!selectedItemId.HasValue && parentSelectedItemId.HasValue)
                {
                    if (!TryFindRenderTreeViewItem(_renderTreeViewElements, parentSelectedItemId.Value, out var parentRenderTreeViewItem))
                    {
                        return;
                    }

                    await CreateRenderTreeViewPlaceholderAsync(parentRenderTreeViewItem, true);

                    if (_renderTreeViewPlaceholder is not null)
                    {
                        _renderTreeViewPlaceholder.IsSelected = true;
                        parentRenderTreeViewItem.IsNode = true;

                        ForceRenderTreeViewElementParentRender(parentRenderTreeViewItem);
                    }
                }
            }

            // Restore scrolltop
            if (_scrollTopToRestore > 0)
            {
                HexeJsInterops.Dom.SetPropertyValue(_treeViewContainerElementId, "scrollTop", _scrollTopToRestore);
                _scrollTopToRestore.Set(0);
            }
        }
    }

    /// <summary>
    /// Invoking the callback directly skips ComponentBase's automatic re-render after each event;
    /// the handlers render explicitly.
    /// </summary>
    Task IHandleEvent.HandleEventAsync(EventCallbackWorkItem item, object? arg)
        => item.InvokeAsync(arg);

    /// <summary>
    /// Captures the scroll offset, using 0 when it can't be read, and the root placeholder
    /// selection into preserved fields so a later instance can restore them. It also removes the
    /// resize subscription added in Initialize.
    /// </summary>
    public virtual void Dispose()
    {
        GC.SuppressFinalize(this);

        _scrollTopToRestore.Set(HexeJsInterops.Dom.GetPropertyDoubleValue(_treeViewContainerElementId, "scrollTop") ?? 0);
        _isTopRootPlaceholderSelectionToRestore.Set(_rootRenderTreeViewPlaceholder.IsSelected);
        _windowService.OnSizeChanged -= WindowService_OnSizeChanged;
    }

    #endregion



    #region HexeTreeView

    /// <summary>
    /// Null clears the selection. A found id is selected with its ancestors expanded and an instant
    /// scroll. An unknown id does nothing. OnItemClick is not raised on any path.
    /// </summary>
    public Task SelectItemByIdAsync(TIdentifier? itemId)
    {
        if (!itemId.HasValue)
        {
            return SelectItemAsync(null);
        }

        if (TryFindRenderTreeViewItem(_renderTreeViewElements, itemId.Value, out var renderTreeViewItem))
        {
            return SelectItemAsync(renderTreeViewItem, true);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// With expandAll, the expand-all path does the rendering instead. Otherwise every node's
    /// container is redrawn, children before their parents, and then the whole component.
    /// </summary>
    public virtual void ForceTreeViewRender(bool expandAll = false)
    {
        if (expandAll)
        {
            ExpandAll();
            return;
        }

        static void ForceExpandableContainerRender(IEnumerable<RenderTreeViewItem<TIdentifier, TItem>> renderTreeViewItems)
        {
            foreach (var renderTreeViewItem in renderTreeViewItems)
            {
                if (renderTreeViewItem.IsNode)
                {
                    ForceExpandableContainerRender(renderTreeViewItem.Children);

                    renderTreeViewItem.ExpandableContainer?.ForceRender();
                }
            }
        }

        ForceExpandableContainerRender(_renderTreeViewElements);
        ForceRender();
    }

    /// <summary>
    /// An unknown parentItemId adds nothing. Otherwise the item is placed one level below its
    /// parent, or at level 0, into the parent's children or the root list, sorted, and also
    /// appended to Items.
    /// </summary>
    public async Task AddItemAsync(TItem item, TIdentifier? parentItemId, AddTreeViewItemSelectionMode selectionMode = AddTreeViewItemSelectionMode.None)
    {
        RenderTreeViewItem<TIdentifier, TItem>? parentRenderTreeViewItem = default!;

        if (parentItemId.HasValue && !TryFindRenderTreeViewItem(_renderTreeViewElements, parentItemId.Value, out parentRenderTreeViewItem))
        {
            return;
        }

        var addRenderTreeViewItem = new RenderTreeViewItem<TIdentifier, TItem>(this, item, parentRenderTreeViewItem is not null ? parentRenderTreeViewItem.Level + 1 : 0)
        {
            ParentTreeViewItem = parentRenderTreeViewItem
        };

        if (parentRenderTreeViewItem is not null)
        {
            parentRenderTreeViewItem.AddChild(addRenderTreeViewItem, _sortRenderTreeViewItemComparer);
        }
        else
        {
            _renderTreeViewElements.Add(addRenderTreeViewItem);
            _renderTreeViewElements.Sort(_sortRenderTreeViewItemComparer);
        }

        Items.Add(item);
        Items.Sort(_sortItemComparer);
        // Recording the new count makes a later parameter set that passes this same, now longer
        // list look unchanged, so the tree is not rebuilt.
        _oldItemsCount = Items.Count;

        // Item mode selects the new item. ChildPlaceholder mode selects a new placeholder under
        // it. Any other mode selects a placeholder beside it, or the root placeholder when the new
        // item is a root.
        if (selectionMode == AddTreeViewItemSelectionMode.Item)
        {
            await ItemClickAsync(addRenderTreeViewItem);
            return;
        }

        await CreateAndSelectRenderTreeViewPlaceholderAsync(addRenderTreeViewItem, parentRenderTreeViewItem, selectionMode == AddTreeViewItemSelectionMode.ChildPlaceholder);
    }

    /// <summary>
    /// Detaches the item, and its subtree with it, from the hierarchy and removes the item's own
    /// entry from Items; an unknown id does nothing. Selection then falls back, in order, to the
    /// parent if it is not disabled, the root placeholder when NewItemMode includes Root, the first
    /// root item if it is not disabled, and otherwise to nothing.
    /// </summary>
    public async Task RemoveItemAsync(TIdentifier itemId)
    {
        if (!TryFindRenderTreeViewItem(_renderTreeViewElements, itemId, out var renderTreeViewItemToRemove))
        {
            return;
        }

        var parentRenderTreeViewItem = renderTreeViewItemToRemove.ParentTreeViewItem as RenderTreeViewItem<TIdentifier, TItem>;

        if (parentRenderTreeViewItem is not null)
        {
            parentRenderTreeViewItem.RemoveChild(renderTreeViewItemToRemove);
        }
        else
        {
            _renderTreeViewElements.Remove(renderTreeViewItemToRemove);
            parentRenderTreeViewItem = default;
        }

        Items.Remove(renderTreeViewItemToRemove.Item);
        _oldItemsCount = Items.Count;

        if (renderTreeViewItemToRemove.ParentTreeViewItem is not null && (parentRenderTreeViewItem is null || !(IsItemDisabled?.Invoke(parentRenderTreeViewItem.Item) ?? false)))
        {
            await ItemClickAsync(renderTreeViewItemToRemove.ParentTreeViewItem);
            return;
        }

        if (NewItemMode.HasFlag(HexeTreeNewItemMode.Root))
        {
            await ItemClickAsync(_rootRenderTreeViewPlaceholder);
            return;
        }

        if (_renderTreeViewElements.Count > 0 && !(IsItemDisabled?.Invoke(_renderTreeViewElements.First().Item) ?? false))
        {
            await ItemClickAsync(_renderTreeViewElements.First());
        }
        else
        {
            await ItemClickAsync(null);
        }
    }

    /// <summary>
    /// Applies update to the item and, when given, childUpdate to every descendant. Each descendant
    /// list is re-sorted bottom-up, then the item's own siblings and Items, because the updates can
    /// change sort keys. Only the container that holds the item is redrawn.
    /// </summary>
    public void UpdateItem(TIdentifier itemId, Action<TItem> update, Action<TItem>? childUpdate = null)
    {
        if (!TryFindRenderTreeViewItem(_renderTreeViewElements, itemId, out var renderTreeViewItemToUpdate))
        {
            return;
        }

        update(renderTreeViewItemToUpdate.Item);

        if (childUpdate is not null && renderTreeViewItemToUpdate.HasChildren)
        {
            static void UpdateRenderTreeViewItemChildren(IEnumerable<RenderTreeViewItem<TIdentifier, TItem>> children, Action<TItem> childUpdate, RenderTreeViewItemComparer sortRenderTreeViewItemComparer)
            {
                foreach (var child in children)
                {
                    childUpdate(child.Item);

                    if (child.HasChildren)
                    {
                        UpdateRenderTreeViewItemChildren(child.Children, childUpdate, sortRenderTreeViewItemComparer);
                        child.SortChildren(sortRenderTreeViewItemComparer);
                    }
                }
            }


            UpdateRenderTreeViewItemChildren(renderTreeViewItemToUpdate.Children, childUpdate, _sortRenderTreeViewItemComparer);
            renderTreeViewItemToUpdate.SortChildren(_sortRenderTreeViewItemComparer);
        }

        if (renderTreeViewItemToUpdate.ParentTreeViewItem is RenderTreeViewItem<TIdentifier, TItem> parentRenderTreeViewItem)
        {
            parentRenderTreeViewItem.SortChildren(_sortRenderTreeViewItemComparer);
        }
        else
        {
            _renderTreeViewElements.Sort(_sortRenderTreeViewItemComparer);
        }

        Items.Sort(_sortItemComparer);

        ForceRenderTreeViewElementParentRender(renderTreeViewItemToUpdate);
    }

    /// <summary>
    /// Replaces all check state. Only leaf ids in identifiers count; ids of items that have
    /// children are ignored and their state is recomputed. A parent is Checked when all its
    /// children are, Indeterminate when any child is checked or partial, and Unchecked otherwise;
    /// e.g. children A listed and B not listed give Indeterminate. A null or empty list leaves the
    /// dictionary empty.
    /// </summary>
    public void SetItemsChecked(List<TIdentifier>? identifiers)
    {
        _checkedItemIds.Clear();

        if (identifiers is not null && identifiers.Count > 0)
        {
            static HexeTriStateValue SetRenderTreeViewItemsCheckStatus(IEnumerable<RenderTreeViewItem<TIdentifier, TItem>> renderTreeViewItems, HashSet<TIdentifier> itemIdsToCheck, Dictionary<TIdentifier, HexeTriStateValue> checkedItemIds)
            {
                int checkedItemsCount = 0;
                int partialCheckedItemsCount = 0;
                int itemsCount = 0;

                foreach (var renderTreeViewItem in renderTreeViewItems)
                {
                    itemsCount++;

                    if (renderTreeViewItem.HasChildren)
                    {
                        var checkStatus = SetRenderTreeViewItemsCheckStatus(renderTreeViewItem.Children, itemIdsToCheck, checkedItemIds);

                        checkedItemIds[renderTreeViewItem.Item.Id] = checkStatus;

                        if (checkStatus == HexeTriStateValue.Checked)
                        {
                            checkedItemsCount++;
                        }
                        else if (checkStatus == HexeTriStateValue.Indeterminate)
                        {
                            partialCheckedItemsCount++;
                        }

                        renderTreeViewItem.ExpandableContainer?.ForceRender();
                    }
                    else if (itemIdsToCheck.Contains(renderTreeViewItem.Item.Id))
                    {
                        checkedItemIds[renderTreeViewItem.Item.Id] = HexeTriStateValue.Checked;
                        checkedItemsCount++;
                    }
                }

                if (itemsCount == checkedItemsCount)
                {
                    return HexeTriStateValue.Checked;
                }

                if (partialCheckedItemsCount > 0 || checkedItemsCount > 0)
                {
                    return HexeTriStateValue.Indeterminate;
                }

                return HexeTriStateValue.Unchecked;
            }


            // The combined state of the root list has no owner, so it is discarded.
            _ = SetRenderTreeViewItemsCheckStatus(_renderTreeViewElements, [.. identifiers], _checkedItemIds);
        }

        ForceRender();
    }

    /// <summary>
    /// Returns only the ids of leaves marked Checked, depth first. Parent states are derived and
    /// never included.
    /// </summary>
    public List<TIdentifier> GetCheckedItems()
    {
        static IEnumerable<TIdentifier> GetCheckedRenderTreeViewItemIdsRecursive(IEnumerable<RenderTreeViewItem<TIdentifier, TItem>> renderTreeViewItems, HexeTreeView<TIdentifier, TItem> treeView)
        {
            foreach (var renderTreeViewItem in renderTreeViewItems)
            {
                if (renderTreeViewItem.HasChildren)
                {
                    foreach (var checkedItemIdChild in GetCheckedRenderTreeViewItemIdsRecursive(renderTreeViewItem.Children, treeView))
                    {
                        yield return checkedItemIdChild;
                    }
                }
                else
                {
                    if (treeView.GetRenderTreeViewItemCheckStatus(renderTreeViewItem) == HexeTriStateValue.Checked)
                    {
                        yield return renderTreeViewItem.Item.Id;
                    }
                }
            }
        }


        return GetCheckedRenderTreeViewItemIdsRecursive(_renderTreeViewElements, this).ToList();
    }

    #endregion



    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool IsSelectionEnabled() => ClickMode == HexeTreeViewClickMode.SelectItem && OnItemClick.HasDelegate;

    /// <summary>
    /// A placeholder reports no item, its parent's item and isNewItem. isRootItem is true when
    /// there is no parent. Null and any other element yield the default value.
    /// </summary>
    private static HexeItemInteractionEventArgs<TItem> GetItemIteractionEventArgs(BaseRenderTreeViewElement? renderTreeViewElement)
    {
        var parentRenderTreeViewItem = renderTreeViewElement?.ParentTreeViewItem as RenderTreeViewItem<TIdentifier, TItem>;

        return renderTreeViewElement switch
        {
            RenderTreeViewPlaceholder => new(null, parentRenderTreeViewItem?.Item, isNewItem: true, isRootItem: parentRenderTreeViewItem is null, hasChildren: false),
            RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem => new(renderTreeViewItem.Item, parentRenderTreeViewItem?.Item, isNewItem: false, isRootItem: parentRenderTreeViewItem is null, hasChildren: renderTreeViewItem.HasChildren),
            _ => default
        };
    }

    /// <summary>
    /// Blocks re-selecting what is already selected and clicking disabled items. Null and any other
    /// element pass.
    /// </summary>
    private bool IsRenderTreeViewItemElementInteractable(BaseRenderTreeViewElement renderTreeViewElement)
    {
        switch (renderTreeViewElement)
        {
            case RenderTreeViewPlaceholder renderTreeViewPlaceholder:
                if (renderTreeViewPlaceholder.IsSelected)
                {
                    return false;
                }
                break;

            case RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem:
                if ((_selectedItemId.Get() is { } selectedItemId && EqualityComparer<TIdentifier>.Default.Equals(selectedItemId, renderTreeViewItem.Item.Id)) || (IsItemDisabled?.Invoke(renderTreeViewItem.Item) ?? false))
                {
                    return false;
                }
                break;
        }

        return true;
    }

    #region Checked items

    /// <summary>
    /// Recomputes a parent's state from its children. All children Checked gives Checked, any child
    /// not Unchecked gives Indeterminate, and otherwise the result is Unchecked; children missing
    /// from the dictionary count as neither. The method recurses up to the root before redrawing.
    /// </summary>
    private void UpdateRenderTreeViewItemCheckState(RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem)
    {
        if (!renderTreeViewItem.HasChildren)
        {
            return;
        }

        var everyChildChecked = renderTreeViewItem.Children.Select(renderTreeViewItemChild => renderTreeViewItemChild.Item.Id).All(childItemId => _checkedItemIds.TryGetValue(childItemId, out var checkState) && checkState == HexeTriStateValue.Checked);
        var anyChildCheckedOrPartial = renderTreeViewItem.Children.Select(renderTreeViewItemChild => renderTreeViewItemChild.Item.Id).Any(childItemId => _checkedItemIds.TryGetValue(childItemId, out var checkState) && checkState != HexeTriStateValue.Unchecked);

        var newCheckState = HexeTriStateValue.Unchecked;
        if (everyChildChecked)
        {
            newCheckState = HexeTriStateValue.Checked;
        }
        else if (anyChildCheckedOrPartial)
        {
            newCheckState = HexeTriStateValue.Indeterminate;
        }

        _checkedItemIds[renderTreeViewItem.Item.Id] = newCheckState;

        if (renderTreeViewItem.ParentTreeViewItem is RenderTreeViewItem<TIdentifier, TItem> parentRenderTreeViewItem)
        {
            UpdateRenderTreeViewItemCheckState(parentRenderTreeViewItem);
        }

        ForceRenderTreeViewElementParentRender(renderTreeViewItem);
    }

    internal HexeTriStateValue GetRenderTreeViewItemCheckStatus(RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem)
    {
        return _checkedItemIds.GetValueOrDefault(renderTreeViewItem.Item.Id);
    }

    /// <summary>
    /// Does nothing when the value is unchanged. Checked or Unchecked cascades down to every
    /// descendant and then recomputes the ancestors; Indeterminate is only stored.
    /// </summary>
    internal void ChangeRenderTreeViewItemCheckState(RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem, HexeTriStateValue newCheckValue)
    {
        if (_checkedItemIds.GetValueOrDefault(renderTreeViewItem.Item.Id) == newCheckValue)
        {
            return;
        }

        _checkedItemIds[renderTreeViewItem.Item.Id] = newCheckValue;

        if (newCheckValue != HexeTriStateValue.Indeterminate)
        {
            foreach (var childRenderTreeViewItem in renderTreeViewItem.Children)
            {
                ChangeRenderTreeViewItemCheckState(childRenderTreeViewItem, newCheckValue);
            }

            if (renderTreeViewItem.ParentTreeViewItem is RenderTreeViewItem<TIdentifier, TItem> parentRenderTreeViewItem)
            {
                UpdateRenderTreeViewItemCheckState(parentRenderTreeViewItem);
            }

            ForceRenderTreeViewElementParentRender(renderTreeViewItem);
        }
    }

    #endregion



    /// <summary>
    /// Subscribes to resize events, which Dispose undoes. It also re-applies a restored root
    /// placeholder selection and clears the stored flag so that restore happens once.
    /// </summary>
    protected virtual void Initialize()
    {
        SetupToolbarActions();

        _windowService.OnSizeChanged += WindowService_OnSizeChanged;

        // Restore top placeholder item selection
        if (_isStateRestored && _isTopRootPlaceholderSelectionToRestore)
        {
            _isTopRootPlaceholderSelectionToRestore.Set(false);
            _rootRenderTreeViewPlaceholder.IsSelected = true;
        }
    }

    /// <summary>
    /// Both steps are needed, because ShouldRender returns false unless RequireRender has set the
    /// flag.
    /// </summary>
    protected internal void ForceRender()
    {
        RequireRender();

        StateHasChanged();
    }

    /// <summary>
    /// Copies IconActions, so later edits to the caller's list don't show until the parameter is
    /// seen as changed.
    /// </summary>
    protected virtual void SetupToolbarActions()
    {
        _iconActions.Clear();

        _iconActions.AddRange(IconActions);
    }

    /// <summary>
    /// Hook for derived classes, called right after the hierarchy is rebuilt from Items.
    /// </summary>
    protected virtual void OnItemsChanged()
    { }



    #region Comparers

    /// <summary>
    /// Orders Items by the OrderBy key, or by Id by default, comparing the boxed keys with
    /// Comparer&lt;object&gt;.Default.
    /// </summary>
    private class ItemComparer : IComparer<TItem>
    {
        private Func<TItem, object> _orderByFunc;

        public ItemComparer(Func<TItem, object> orderByFunc)
        {
            _orderByFunc = orderByFunc;
        }

        public int Compare(TItem? x, TItem? y)
        {
            return Comparer<object>.Default.Compare(_orderByFunc(x!), _orderByFunc(y!));
        }

        public static ItemComparer Default { get; } = new ItemComparer(item => item?.Id);
    }

    /// <summary>
    /// The same ordering, applied to render items through their Item.
    /// </summary>
    private class RenderTreeViewItemComparer : IComparer<RenderTreeViewItem<TIdentifier, TItem>>
    {
        private Func<TItem, object> _orderByFunc;

        public RenderTreeViewItemComparer(Func<TItem, object> orderByFunc)
        {
            _orderByFunc = orderByFunc;
        }

        public int Compare(RenderTreeViewItem<TIdentifier, TItem>? x, RenderTreeViewItem<TIdentifier, TItem>? y)
        {
            return Comparer<object>.Default.Compare(_orderByFunc(x!.Item), _orderByFunc(y!.Item));
        }

        public static RenderTreeViewItemComparer Default { get; } = new RenderTreeViewItemComparer(item => item?.Id);
    }

    #endregion
}
