/*
 * Extends the base tree view with filtering: every item is tested against the current Filters
 * value and marked hidden or visible in the render tree, and a node stays visible while any of its
 * children is visible. When Filters implements IFuzzySearchFilter, a search box sends typed text
 * through a debounced stream, which writes the text into Filters, refilters the tree and expands
 * all items; a hot key focuses the box. A filter button opens a sidenav, and a positive result
 * from it replaces Filters, raises FiltersChanged and refilters. Parameters are compared one by
 * one so that changed ones record their previous values and request a render.
 */
using System.ComponentModel;
using System.Drawing;
using Telvevan.Components.Annotations;
using Telvevan.Components.Badges;
using Telvevan.Components.Buttons;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Extensions;
using Telvevan.Components.Filters;
using Telvevan.Components.Icons;
using Telvevan.Components.Inputs;
using Telvevan.Components.Tooltips;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Sidenav;
using Telvevan.Components.Services.Window;
using Telvevan.Components.Shared;
using Telvevan.Components.Skeleton;
using Telvevan.Components.Typography;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using R3;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.TreeView;

[OptimizeSetParameters]
[HexeInteropBundleType(HexeInteropBundleType.Full)]
public class HexeFilterableTreeView<TIdentifier, TItem, TFilters, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TFiltersComponent>
    : HexeTreeView<TIdentifier, TItem>
    where TIdentifier : struct
    where TItem : class, IFilterableTreeViewItem<TIdentifier, TFilters>
    where TFilters : ICloneableFilters<TFilters>
    where TFiltersComponent : RenbetiaFiltersSidenavContentComponentBase<TFilters>
{
    #region Fields

    #region Private

    /// <summary>
    /// Rebuilt on each render from Filters when Filters implements IDisplayableFilters; if it never
    /// does, this stays null, so the footer text is left out and the badge dot is shown.
    /// </summary>
    private DisplayableFiltersInformation _displayableFiltersInformation;
    /// <summary>
    /// Set only in Initialize, when Filters implements IFuzzySearchFilter; it gates both the search
    /// input and the search hot key.
    /// </summary>
    private bool _showSearchInput;
    /// <summary>
    /// Captured from the rendered search input; the hot key callback calls it with a
    /// null-conditional, since it is null until the input has rendered.
    /// </summary>
    private HexeInputText _searchInput;
    private IDisposable _searchTextSubscription;
    /// <summary>
    /// Receives each typed value; Initialize subscribes to it through the distinct and debounce
    /// operators and keeps that subscription in _searchTextSubscription.
    /// </summary>
    private readonly Subject<string> _searchTextSubject;

    [PreserveState]
    private readonly ComponentStateReference<string> _currentSearchText;
    private readonly IHexeSidenavFiltersService _filtersSidenav;
    private readonly IHexeHotKeysService _hotKeysService;
    private readonly IClientApplicationConfiguration _applicationConfiguration;
    private readonly IDisplayableFiltersInformationBuilder _displayableFiltersInformationBuilder;
    /// <summary>
    /// True outside parameter tracking; SetParametersAndTrackChanges clears it, and
    /// SetParametersAsync sets it back after the base call.
    /// </summary>
    private bool _trackParameterChanges;

    #endregion Private

    #endregion Fields

    #region Constructors

    public HexeFilterableTreeView(
        IStringLocalizer<Translations> stringLocalizer,
        IHexeWindowService windowService,
        IHexeSidenavFiltersService filtersSidenav,
        IHexeHotKeysService hotKeysService,
        IClientApplicationConfiguration applicationConfiguration,
        IDisplayableFiltersInformationBuilder displayableFiltersInformationBuilder) : base(stringLocalizer, windowService)
    {
        _searchTextSubject = new Subject<string>();
        _currentSearchText = new ComponentStateReference<string>(default);

        _filtersSidenav = filtersSidenav;
        _hotKeysService = hotKeysService;
        _applicationConfiguration = applicationConfiguration;
        _displayableFiltersInformationBuilder = displayableFiltersInformationBuilder;
        // Starts true so that the first SetParametersAsync call tracks parameter changes.
        _trackParameterChanges = true;
    }

    #endregion Constructors

    #region Properties

    #region Parameters

    /// <summary>
    /// Current filter values; the component also writes the search text into it and replaces it
    /// with the sidenav result.
    /// </summary>
    [Parameter]
    public TFilters Filters { get; set; }

    [Parameter]
    public EventCallback<TFilters> FiltersChanged { get; set; }

    /// <summary>
    /// Optional predicate that returns true to keep an item visible; when it is null, the item's
    /// own IsValidItem(Filters) decides.
    /// </summary>
    [Parameter]
    public Func<TItem, TFilters, bool> ItemFilter { get; set; }

    #endregion Parameters

    #endregion Properties

    #region Methods

    #region Public

    /// <summary>
    /// Disposes the hot key service, the search subject and the debounce subscription after the
    /// base; the subscription is null when Filters did not implement IFuzzySearchFilter.
    /// </summary>
    public override void Dispose()
    {
        GC.SuppressFinalize(this);
        base.Dispose();

        _hotKeysService.Dispose();
        _searchTextSubject.Dispose();
        _searchTextSubscription?.Dispose();
    }

    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);

        // The hot key is registered once, on the first render, and only when the search input
        // exists; it is bound to the tree view container element.
        if (firstRender && _showSearchInput)
        {
            _hotKeysService.Initialize(_treeViewContainerElementId);

            _hotKeysService.Add(
                _applicationConfiguration.DefaultHotKeys.Search,
                () => _searchInput?.Focus(false),
                HotKeysExclude.None,
                _stringLocalizer["SearchInTable"]);
        }
    }

    protected override void Initialize()
    {
        base.Initialize();

        // The search feature is enabled only when Filters implements IFuzzySearchFilter at this
        // point.
        if (Filters is IFuzzySearchFilter searchFilters)
        {
            _showSearchInput = true;

            // Seeds the input with any search text already present in Filters.
            _currentSearchText.Set(searchFilters.SearchText);

            // DistinctUntilChanged drops a value equal to the previous one, and Debounce then
            // emits only after 300 ms without new text; typing "a" and then "ab" within 300 ms
            // filters once, using "ab". The text is written into Filters before refiltering, so
            // IsValidItem and ItemFilter both see it.
            _searchTextSubscription = _searchTextSubject
                .DistinctUntilChanged()
                .Debounce(TimeSpan.FromMilliseconds(300))
                .Subscribe(text =>
                {
                    ((IFuzzySearchFilter)Filters).SearchText = text;
                    FilterRenderTreeViewItems(_renderTreeViewElements);
                    // All items are expanded after a search so that matching descendants are not
                    // left inside collapsed nodes.
                    ExpandAllItemsNoTransition(_renderTreeViewElements);
                    ForceRender();
                });
        }

        // Restore filtered items...
        if (_isStateRestored)
        {
            // When state was restored, the restored render elements are refiltered so their hidden
            // flags match the current Filters.
            FilterRenderTreeViewItems(_renderTreeViewElements);
            ForceRender();
        }
    }

    protected override void OnItemsChanged()
    {
        base.OnItemsChanged();

        // New items are refiltered after the base has handled the change, so the visibility flags
        // apply to the new elements.
        FilterRenderTreeViewItems(_renderTreeViewElements);
    }

    public override void ForceTreeViewRender(bool expandAll = false)
    {
        // Refilters before the base renders, so the visibility flags reflect the current Filters.
        FilterRenderTreeViewItems(_renderTreeViewElements);
        base.ForceTreeViewRender(expandAll);
    }

    #endregion Public

    #region Private

    private void UpdateCurrentSearchText(string value)
    {
        // The displayed text is stored at once; the subject forwards it to the debounced pipeline,
        // which does the filtering.
        _currentSearchText.Set(value);
        _searchTextSubject.OnNext(value);
    }

    /// <summary>
    /// Filters all items and mark them as hidden or visible in the render tree.
    /// Child items (if exists) are filtered before parent item, thus a parent stays
    /// visible if at least one of its children is visible.
    /// </summary>
    /// <returns><see langword="true"/> if at least one item is visible, <see langword="false"/> otherwise.</returns>
    private bool FilterRenderTreeViewItems(IEnumerable<RenderTreeViewItem<TIdentifier, TItem>> renderTreeViewItems)
    {
        // Becomes true once any item at this level ends up visible, either through a visible child
        // or by passing its own filter; this is the value the method returns.
        var hasHiddenItems = false;

        foreach (var renderTreeViewItem in renderTreeViewItems)
        {
            // Entries without an item are skipped, and their existing flags are left as they were.
            if (renderTreeViewItem.Item is null)
            {
                continue;
            }

            var hasVisibleChildren = false;
            renderTreeViewItem.AreChildrenHidden = false;

            // Children are filtered first, depth first; a node with no visible child gets
            // AreChildrenHidden set.
            if (renderTreeViewItem.IsNode)
            {
                hasVisibleChildren = FilterRenderTreeViewItems(renderTreeViewItem.Children);
                renderTreeViewItem.AreChildrenHidden = !hasVisibleChildren;
                hasHiddenItems |= hasVisibleChildren;
            }

            renderTreeViewItem.IsHidden = false;

            // A node with a visible child stays visible without testing its own filter; leaves,
            // and nodes whose children are all hidden, are tested themselves. For example, a node
            // that fails the filter but has one matching child stays visible; with no matching
            // child it is hidden.
            if (!hasVisibleChildren)
            {
                var isHidden = IsRenderTreeViewItemHidden(renderTreeViewItem);
                renderTreeViewItem.IsHidden = isHidden;
                hasHiddenItems |= !isHidden;
            }
        }

        return hasHiddenItems;
    }

    private bool IsRenderTreeViewItemHidden(RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem)
    {
        var isHiddenResult = false;

        // The base IsItemHidden predicate takes precedence: if it hides the item, the filters are
        // not consulted.
        if (IsItemHidden != null)
        {
            isHiddenResult = IsItemHidden(renderTreeViewItem.Item);
        }

        if (isHiddenResult)
        {
            return isHiddenResult;
        }

        // When set, ItemFilter replaces the item's IsValidItem check; both return true for a
        // visible item, so their result is negated.
        if (ItemFilter != null)
        {
            isHiddenResult = !ItemFilter(renderTreeViewItem.Item, Filters);
        }
        else
        {
            isHiddenResult = !renderTreeViewItem.Item.IsValidItem(Filters);
        }

        return isHiddenResult;
    }

    private async Task OpenFiltersAsync()
    {
        // The sidenav edits a copy of the current Filters; any result other than a positive one
        // leaves the filters and the tree unchanged.
        var result = await _filtersSidenav.ShowFiltersAsync<TFiltersComponent, TFilters>(Filters);

        if (result.Kind is not HexeSidenavResultKind.Positive)
        {
            return;
        }

        // The result replaces Filters locally before the parent is notified.
        Filters = result.Data;

        // Call without await to replicate two distinct cases :
        // ...onfiltercloseasync = {param => OnFilterCloseAsync(param)}
        // ...onfiltercloseasync = OnFilterCloseAsync
        FiltersChanged.InvokeAsync(Filters).AndForget();

        // Keeps the search input in sync with any search text changed in the sidenav; the tree is
        // refiltered directly below rather than through the debounced subject.
        if (Filters is IFuzzySearchFilter searchFilters)
        {
            _currentSearchText.Set(searchFilters.SearchText);
        }

        FilterRenderTreeViewItems(_renderTreeViewElements);
        ExpandAllItemsNoTransition(_renderTreeViewElements);
        ForceRender();
    }

    #endregion Private

    #endregion Methods

    #region Sources

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // Collects tasks started by parameter-change observers; it stays null when tracking is off
        // or no observer started a task.
        List<Task> invokeObserveParameterChangeMethodsTasks = default;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object>> changes = default;
            var renderRelevantChangeCount = default(int);
            // Applies and compares the parameters, collecting previous values per inheritance
            // level in changes and counting the changed parameters.
            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);

            // A render is required before initialization, or when at least one tracked parameter
            // changed.
            if (!IsInitialized || renderRelevantChangeCount > 0)
            {
                RequireRender();
            }

            InvokeObserveParameterChangeMethods(
                changes,
                ref invokeObserveParameterChangeMethodsTasks);
        }

        await base.SetParametersAsync(parameters);

        // Restored after the base call, so the flag is false only while this call's base
        // processing runs.
        _trackParameterChanges = true;

        // Wait for the task list if necessary.
        if (invokeObserveParameterChangeMethodsTasks is not null)
        {
            var waitTask =
                System.Threading.Tasks.Task.WhenAll(invokeObserveParameterChangeMethodsTasks);
            // Tasks that have already completed or been canceled are not awaited. A pending or
            // faulted task is awaited, so a fault is rethrown here and skips the extra
            // StateHasChanged; otherwise a render follows once all observers finish.
            if (waitTask.Status != System.Threading.Tasks.TaskStatus.RanToCompletion &&
                waitTask.Status != System.Threading.Tasks.TaskStatus.Canceled)
            {
                await waitTask;

                base.StateHasChanged();
            }
        }
    }

#pragma warning disable BL0006

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>> changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        // Each level of the hierarchy uses the next index; with no previous index this level uses
        // 0, and it passes that value to the base so each level keeps its entries in changes
        // apart.
        var inheritedIndex = (previousIndex ?? -1) + 1;

        // Clears the tracking flag; SetParametersAsync sets it back to true after the base call.
        _trackParameterChanges = false;
        base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, inheritedIndex);

        Dictionary<string, object> currentChanges = default;

        foreach (var parameter in parameters)
        {
            switch (parameter.Name)
            {
                case "Filters":
                    {
                        var value = (TFilters)parameter.Value;
                        // Null on both sides counts as unchanged; otherwise the current value's
                        // Equals decides.
                        if ((Filters == null) && (parameter.Value == null))
                        {
                            // Parameter is unchanged (equivalent to default value).
                            continue;
                        }

                        // Equality here is TFilters.Equals, so a filter type with value equality
                        // records no change when the parent passes an equal copy.
                        if ((Filters != null) && (Filters.Equals(parameter.Value)))
                        {
                            // Parameter is unchanged.
                            continue;
                        }

                        var previous = Filters;
                        // The previous value is stored under the parameter name, and each changed
                        // parameter adds one to renderRelevantChangeCount.
                        Filters = value;
                        (currentChanges ??= new Dictionary<string, object>())["Filters"] = previous;
                        renderRelevantChangeCount += 1; // declared by attribute, don't know if a re-render is needed
                        break;
                    }

                case "FiltersChanged":
                    {
                        var value = (EventCallback<TFilters>)parameter.Value;
                        // Compared with the struct's Equals; an unchanged callback is skipped
                        // without being recorded.
                        if (FiltersChanged.Equals(parameter.Value))
                        {
                            // Parameter is unchanged.
                            continue;
                        }

                        var previous = FiltersChanged;
                        FiltersChanged = value;
                        (currentChanges ??= new Dictionary<string, object>())["FiltersChanged"] = previous;
                        renderRelevantChangeCount += 1; // declared by attribute, don't know if a re-render is needed
                        break;
                    }

                case "ItemFilter":
                    {
                        var value = (Func<TItem, TFilters, bool>)parameter.Value;
                        // Skipped when both the old and new values are null; otherwise a change is
                        // recorded when the old delegate is null or not equal to the new one.
                        if ((ItemFilter != null) || (parameter.Value != null))
                        {
                            if ((ItemFilter == null) || (!ItemFilter.Equals(parameter.Value)))
                            {
                                var previous = ItemFilter;
                                ItemFilter = value;
                                (currentChanges ??= new Dictionary<string, object>())["ItemFilter"] = previous;
                                renderRelevantChangeCount += 1; // declared by attribute, don't know if a re-render is needed
                            }
                        }
                        break;
                    }
            }
        }

        // The outer dictionary is created only when this level has changes, and the entry is keyed
        // by this level's index.
        if (currentChanges != null)
        {
            (changes ??= new Dictionary<int, Dictionary<string, object>>())[inheritedIndex] = currentChanges;
        }
    }

#pragma warning restore BL0006

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>> changes, ref List<Task> invokeMethodTasks, int? previousIndex = null)
    {
        // Adds nothing at this level; it only derives the same index as
        // SetParametersAndTrackChanges and forwards the call to the base.
        var inheritedIndex = (previousIndex ?? -1) + 1;

        base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, inheritedIndex);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Refreshed before each render so the badge and footer read current information; if
        // Filters does not implement IDisplayableFilters, the last value is kept.
        if (Filters is IDisplayableFilters displayableFilters)
        {
            _displayableFiltersInformation = _displayableFiltersInformationBuilder.GetDisplayableInformation(displayableFilters);
        }

        base.BuildRenderTree(__builder);
    }

    protected internal override RenderFragment SearchContent => __builder =>
    {
        if (_showSearchInput)
        {
            {
                // While loading, a fixed-size skeleton takes the place of the input.
                if (!IsLoading)
                {
                    __builder.OpenComponent<HexeInputText>(0);
                    __builder.AddComponentParameter(1, "Class", "hexe-tree-view-search-text ml-4");
                    __builder.AddComponentParameter(2, "Placeholder", RuntimeHelpers.TypeCheck<string>($"{this._stringLocalizer["Search"]}..."));
                    __builder.AddComponentParameter(3, "TabIndex", RuntimeHelpers.TypeCheck<int?>(-1));
                    __builder.AddComponentParameter(4, "BindEvent", RuntimeHelpers.TypeCheck<HexeInputBindEventType>(HexeInputBindEventType.OnInput));
                    __builder.AddComponentParameter(5, "RightIcon", RuntimeHelpers.TypeCheck<HexeIconName>(new HexeIconName(HexeWellKnownIconType.Search)));
                    __builder.AddComponentParameter(6, "Value", RuntimeHelpers.TypeCheck<string>(this._currentSearchText.Get()));
                    // Each value the input reports goes to UpdateCurrentSearchText, which updates
                    // the displayed text and feeds the debounced search.
                    __builder.AddComponentParameter(7, "ValueChanged", RuntimeHelpers.TypeCheck<EventCallback<string>>(EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, this.UpdateCurrentSearchText, this._currentSearchText.Get()))));
                    __builder.AddComponentParameter(8, "ValueExpression", RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<string>>>(() => this._currentSearchText.Get()));
                    // This captured reference is what the search hot key focuses.
                    __builder.AddComponentReferenceCapture(9, (__value) => { this._searchInput = (HexeInputText)__value; });
                    __builder.CloseComponent();
                }
                else
                {
                    __builder.OpenComponent<HexeSkeleton>(10);
                    __builder.AddComponentParameter(11, "Height", "2.357rem");
                    __builder.AddComponentParameter(12, "Width", "250px");
                    __builder.CloseComponent();
                }
            }
        }
    };

    protected internal override RenderFragment FilterIconContent => __builder =>
    {
        {
            {
                __builder.OpenComponent<HexeTooltip>(13);
                __builder.AddComponentParameter(14, "Text", RuntimeHelpers.TypeCheck<string>((string)this._stringLocalizer["Filters"]));
                __builder.AddAttribute(15, "ChildContent", new RenderFragment((__builder2) =>
                {
                    {
                        {
                            __builder2.OpenComponent<HexeBadge>(16);
                            // The dot is hidden only when the information exists and reports zero
                            // set filters; with null information the comparison is false, so the
                            // dot is shown.
                            __builder2.AddComponentParameter(17, "IsHidden", RuntimeHelpers.TypeCheck<bool>(this._displayableFiltersInformation?.FiltersSetCount == 0));
                            __builder2.AddComponentParameter(18, "Color", RuntimeHelpers.TypeCheck<HexeColor>(HexeColor.Primary));
                            __builder2.AddComponentParameter(19, "OffsetX", RuntimeHelpers.TypeCheck<int>(-8));
                            __builder2.AddComponentParameter(20, "OffsetY", RuntimeHelpers.TypeCheck<int>(-8));
                            __builder2.AddComponentParameter(21, "Dot", RuntimeHelpers.TypeCheck<bool>(true));
                            __builder2.AddAttribute(22, "ChildContent", new RenderFragment((__builder3) => {
                                __builder3.OpenComponent<HexeIconButton>(23);
                                __builder3.AddComponentParameter(24, "Icon", RuntimeHelpers.TypeCheck<HexeIconName>(new HexeIconName(HexeWellKnownIconType.FilterAlt)));
                                // Clicking opens the filters sidenav through OpenFiltersAsync.
                                __builder3.AddComponentParameter(25, "OnClick", RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, OpenFiltersAsync)));
                                __builder3.AddComponentParameter(26, "Color", RuntimeHelpers.TypeCheck<ButtonColor>(ButtonColor.Neutral));
                                __builder3.AddComponentParameter(27, "TabIndex", RuntimeHelpers.TypeCheck<int?>(-1));
                                __builder3.CloseComponent();
                            }));
                            __builder2.CloseComponent();
                        }
                    }
                }));
                __builder.CloseComponent();
            }
        }
    };

    protected internal override RenderFragment FooterInformationContent => __builder =>
    {
       {
            {
                {
                    __builder.OpenElement(28, "div");
                    __builder.AddAttribute(29, "class", "d-flex flex-row mt-4");
                    // The container div is always emitted; the filter summary text appears only
                    // once displayable information has been built.
                    if (_displayableFiltersInformation != null)
                    {
                        {
                            __builder.OpenComponent<HexeText>(30);
                            __builder.AddComponentParameter(31, "Type", RuntimeHelpers.TypeCheck<HexeTextType>(HexeTextType.Body2));
                            __builder.AddComponentParameter(32, "Class", "hexe-typography-ellipsis");
                            __builder.AddAttribute(33, "ChildContent", new RenderFragment((__builder2) => {
                                {
                                    {
                                        {
                                            __builder2.AddContent(34, (string)this._stringLocalizer["Filters"]);
                                            __builder2.AddContent(35, ": ");
                                            __builder2.AddContent(36, _displayableFiltersInformation.Description);
                                        }
                                    }
                                }
                            }));
                            __builder.CloseComponent();
                        }
                    }
                    __builder.CloseElement();
                }
            }
        }
    };

    #endregion Sources
}
