/*
 * Implements parameter handling and the component's markup. SetParametersAsync takes over from
 * ComponentBase's lifecycle: it copies each known parameter and records the old value of every one
 * that changed. It marks a render as required when any render-relevant parameter changed, and then
 * runs the matching change handlers. ShouldRender honours only that flag, so renders follow
 * parameter changes or explicit RequireRender calls. BuildRenderTree draws the toolbar, then the
 * scroll container with either loading skeletons or the root placeholder and root items, and then
 * the footer slot.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Extensions;
using Telvevan.Components.Icons;
using Telvevan.Components.Inputs;
using static Telvevan.Components.Interops.HexeJsInterops;
using Telvevan.Components.Layout;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Skeleton;
using Telvevan.Components.Tooltips;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;



namespace Telvevan.Components.TreeView;

public partial class HexeTreeView<TIdentifier, TItem>
{
    #region Fields

    /// <summary>
    /// Becomes true after the first parameter set's handlers have run and stays true.
    /// </summary>
    protected bool IsInitialized { get; private set; } = false;
    /// <summary>
    /// One-shot render permission that ShouldRender consumes.
    /// </summary>
    protected bool IsRenderRequired { get; private set; }
    private bool _trackParameterChanges = true;

    #endregion



    #region Methods

    protected void RequireRender() => IsRenderRequired = true;
    protected void ResetRender() => IsRenderRequired = false;

    /// <summary>
    /// Reading the flag clears it, so each RequireRender allows exactly one render.
    /// </summary>
    protected override bool ShouldRender()
    {
        var shouldRender = IsRenderRequired;

        IsRenderRequired = false;

        return shouldRender;
    }

    /// <summary>
    /// The base implementation is not called, so OnInitialized and OnParametersSet never run;
    /// Initialize and the change handlers replace them. The first call always renders. Later calls
    /// render only when a render-relevant parameter changed or a handler requested a render.
    /// </summary>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task>? invokeMethodTasks = null;
        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object>>? changes = null;
            var renderRelevantChangeCount = 0;
            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);

            if (!IsInitialized || renderRelevantChangeCount > 0)
            {
                IsRenderRequired = true;
            }

            InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks);
        }

        _trackParameterChanges = true;

        var wasInitialized = IsInitialized;
        // Set after the handlers run, so OnParametersChanged sees false during the first pass and
        // calls Initialize.
        IsInitialized = true;



        if (invokeMethodTasks is not null)
        {
            await Task.WhenAll(invokeMethodTasks);
        }

        if (!wasInitialized)
        {
            // ComponentBase always performs the first render regardless of ShouldRender, so the
            // flag is cleared here to stop it from carrying over to a later render request.
            IsRenderRequired = false;
            StateHasChanged();
        }
        else if (IsRenderRequired)
        {
            StateHasChanged();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>>? changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        var currentSectionIndex = previousIndex + 1 ?? 0;
        _trackParameterChanges = false;
        Dictionary<string, object>? sectionChanges = default!;



        foreach (var parameterValuePair in parameters)
        {
            switch (parameterValuePair.Name)
            {
                case nameof(IsLoading):
                    var isLoadingValue = (bool)parameterValuePair.Value!;
                    // For value-type parameters, Equals on the boxed value compares by value.
                    if (IsLoading.Equals(parameterValuePair.Value)) 
                    {
                        continue;
                    }

                    var isLoadingOldValue = IsLoading;
                    IsLoading = isLoadingValue;

                    (sectionChanges ??= [])[nameof(IsLoading)] = isLoadingOldValue;
                    renderRelevantChangeCount++;

                    break;
                case nameof(ParentStateHandler):
                    var parentStateHandlerValue = (ITelleVotateHandler?)parameterValuePair.Value;
                    if ((ParentStateHandler is null && parameterValuePair.Value is null) || (ParentStateHandler is not null && ParentStateHandler.Equals(parameterValuePair.Value))) 
                    {
                        continue;
                    }

                    var parentStateHandlerOldValue = ParentStateHandler;
                    ParentStateHandler = parentStateHandlerValue;

                    (sectionChanges ??= [])[nameof(ParentStateHandler)] = parentStateHandlerOldValue!;
                    renderRelevantChangeCount++;

                    break;
                case nameof(Name):
                    var nameValue = (string?)parameterValuePair.Value;
                    if ((Name is null && parameterValuePair.Value is null) || (Name is not null && Name.Equals(parameterValuePair.Value))) 
                    {
                        continue;
                    }

                    var nameOldValue = Name;
                    Name = nameValue;

                    (sectionChanges ??= [])[nameof(Name)] = nameOldValue!;
                    renderRelevantChangeCount++;

                    break;
                case nameof(MaxTreeLevels):
                    var maxTreeLevelsValue = (int?)parameterValuePair.Value;
                    if (!MaxTreeLevels.HasValue && parameterValuePair.Value is null) 
                    {
                        continue;
                    }

                    // When a value was set and the new value is null, Equals fails and the null is
                    // treated as a change.
                    if (MaxTreeLevels.HasValue) if (MaxTreeLevels.Equals(parameterValuePair.Value)) 
                    {
                        continue;
                    }

                    var maxTreeLevelsOldValue = MaxTreeLevels;
                    MaxTreeLevels = maxTreeLevelsValue;

                    (sectionChanges ??= [])[nameof(MaxTreeLevels)] = maxTreeLevelsOldValue!;
                    renderRelevantChangeCount++;

                    break;
                case nameof(IsNewItemDisabled):
                    var isNewItemDisabledValue = (Func<TItem, bool>?)parameterValuePair.Value;
                    // Delegate equality compares target and method. A handler recreated on each
                    // parent render with the same target and method is therefore not a change,
                    // while one that captures new local state is.
                    if ((IsNewItemDisabled is null && parameterValuePair.Value is null) || (IsNewItemDisabled is not null && IsNewItemDisabled.Equals(parameterValuePair.Value))) 
                    {
                        continue;
                    }

                    var isNewItemDisabledOldValue = IsNewItemDisabled;
                    IsNewItemDisabled = isNewItemDisabledValue;

                    (sectionChanges ??= [])[nameof(IsNewItemDisabled)] = isNewItemDisabledOldValue!;
                    renderRelevantChangeCount++;

                    break;
                case nameof(IsItemDisabled):
                    var isItemDisabledValue = (Func<TItem, bool>?)parameterValuePair.Value;
                    if ((IsItemDisabled is null && parameterValuePair.Value is null) || (IsItemDisabled is not null && IsItemDisabled.Equals(parameterValuePair.Value))) 
                    {
                        continue;
                    }

                    var isItemDisabledOldValue = IsItemDisabled;
                    IsItemDisabled = isItemDisabledValue;

                    (sectionChanges ??= [])[nameof(IsItemDisabled)] = isItemDisabledOldValue!;
                    renderRelevantChangeCount++;

                    break;
                case nameof(IsItemHidden):
                    var isItemHiddenValue = (Func<TItem, bool>?)parameterValuePair.Value;
                    if ((IsItemHidden is null && parameterValuePair.Value is null) || (IsItemHidden is not null && IsItemHidden.Equals(parameterValuePair.Value))) 
                    {
                        continue;
                    }

                    var isItemHiddenOldValue = IsItemHidden;
                    IsItemHidden = isItemHiddenValue;

                    (sectionChanges ??= [])[nameof(IsItemHidden)] = isItemHiddenOldValue!;
                    renderRelevantChangeCount++;

                    break;
                case nameof(OrderBy):
                    var orderByValue = (Func<TItem, object>?)parameterValuePair.Value;
                    if ((OrderBy is null && parameterValuePair.Value is null) || (OrderBy is not null && OrderBy.Equals(parameterValuePair.Value))) 
                    {
                        continue;
                    }

                    var orderByOldValue = OrderBy;
                    OrderBy = orderByValue;

                    (sectionChanges ??= [])[nameof(OrderBy)] = orderByOldValue!;
                    renderRelevantChangeCount++;

                    break;
                case nameof(Items):
                    var itemsValue = (List<TItem>)parameterValuePair.Value!;
                    if (Items is null && parameterValuePair.Value is null) 
                    {
                        continue;
                    }

                    // The same list instance counts as unchanged only while its count matches the
                    // last recorded one; e.g. a parent that appends to the list it passed, going
                    // from 5 to 6 entries, triggers a rebuild.
                    if (Items is not null) if (Items.Equals(parameterValuePair.Value)) if (_oldItemsCount == itemsValue?.Count) 
                    {
                        continue;
                    }

                    var itemsOldValue = Items;
                    Items = itemsValue!;
                    // Recorded so the next comparison uses the current count.
                    _oldItemsCount = itemsValue?.Count;

                    (sectionChanges ??= [])[nameof(Items)] = itemsOldValue!;
                    renderRelevantChangeCount++;

                    break;
                case nameof(TreeViewItemHead):
                    var treeViewItemHeadValue = (RenderFragment<TItem>?)parameterValuePair.Value;
                    if ((TreeViewItemHead is null && parameterValuePair.Value is null) || (TreeViewItemHead is not null && TreeViewItemHead.Equals(parameterValuePair.Value))) 
                    {
                        continue;
                    }

                    var treeViewItemHeadOldValue = TreeViewItemHead;
                    TreeViewItemHead = treeViewItemHeadValue;

                    (sectionChanges ??= [])[nameof(TreeViewItemHead)] = treeViewItemHeadOldValue!;
                    renderRelevantChangeCount++;

                    break;
                case nameof(TreeViewItemBody):
                    var treeViewItemBodyValue = (RenderFragment<TItem>?)parameterValuePair.Value;
                    if ((TreeViewItemBody is null && parameterValuePair.Value is null) || (TreeViewItemBody is not null && TreeViewItemBody.Equals(parameterValuePair.Value))) 
                    {
                        continue;
                    }

                    var treeViewItemBodyOldValue = TreeViewItemBody;
                    TreeViewItemBody = treeViewItemBodyValue;

                    (sectionChanges ??= [])[nameof(TreeViewItemBody)] = treeViewItemBodyOldValue!;
                    renderRelevantChangeCount++;

                    break;
                case nameof(NewItemMode):
                    var newItemModeValue = (HexeTreeNewItemMode)parameterValuePair.Value!;
                    if (NewItemMode.Equals(parameterValuePair.Value)) 
                    {
                        continue;
                    }

                    var newItemModeOldValue = NewItemMode;
                    NewItemMode = newItemModeValue;

                    (sectionChanges ??= [])[nameof(NewItemMode)] = newItemModeOldValue;
                    renderRelevantChangeCount++;

                    break;
                case nameof(AllowMultiselection):
                    var allowMultiselectionValue = (bool)parameterValuePair.Value!;
                    if (AllowMultiselection.Equals(parameterValuePair.Value)) 
                    {
                        continue;
                    }

                    var allowMultiselectionOldValue = AllowMultiselection;
                    AllowMultiselection = allowMultiselectionValue;

                    (sectionChanges ??= [])[nameof(AllowMultiselection)] = allowMultiselectionOldValue;
                    renderRelevantChangeCount++;

                    break;
                case nameof(OnItemClick):
                    var onItemClickValue = (EventCallback<HexeItemInteractionEventArgs<TItem>>)parameterValuePair.Value!;
                    if (OnItemClick.Equals(parameterValuePair.Value)) 
                    {
                        continue;
                    }

                    var onItemClickOldValue = OnItemClick;
                    OnItemClick = onItemClickValue;

                    (sectionChanges ??= [])[nameof(OnItemClick)] = onItemClickOldValue;

                    break;
                case nameof(ClickMode):
                    var clickModeValue = (HexeTreeViewClickMode)parameterValuePair.Value!;
                    if (ClickMode.Equals(parameterValuePair.Value)) 
                    {
                        continue;
                    }

                    var clickModeOldValue = ClickMode;
                    ClickMode = clickModeValue;

                    (sectionChanges ??= [])[nameof(ClickMode)] = clickModeOldValue;
                    renderRelevantChangeCount++;

                    break;
                case nameof(ContainerHeightPercentage):
                    var containerHeightPercentageValue = (float)parameterValuePair.Value!;
                    if (ContainerHeightPercentage.Equals(parameterValuePair.Value)) 
                    {
                        continue;
                    }

                    var containerHeightPercentageOldValue = ContainerHeightPercentage;
                    ContainerHeightPercentage = containerHeightPercentageValue;

                    (sectionChanges ??= [])[nameof(ContainerHeightPercentage)] = containerHeightPercentageOldValue;
                    renderRelevantChangeCount++;

                    break;
                case nameof(StartExpanded):
                    var startExpandedValue = (bool)parameterValuePair.Value!;
                    if (StartExpanded.Equals(parameterValuePair.Value)) 
                    {
                        continue;
                    }

                    var startExpandedOldValue = StartExpanded;
                    StartExpanded = startExpandedValue;

                    (sectionChanges ??= [])[nameof(StartExpanded)] = startExpandedOldValue;
                    renderRelevantChangeCount++;

                    break;
                case nameof(HideActionBar):
                    var hideActionBarValue = (bool)parameterValuePair.Value!;
                    if (HideActionBar.Equals(parameterValuePair.Value)) 
                    {
                        continue;
                    }

                    var hideActionBarOldValue = HideActionBar;
                    HideActionBar = hideActionBarValue;

                    (sectionChanges ??= [])[nameof(HideActionBar)] = hideActionBarOldValue;
                    renderRelevantChangeCount++;

                    break;
                case nameof(IconActions):
                    var iconActionsValue = (List<HexeTreeViewIconAction>)parameterValuePair.Value!;
                    if (IconActions is null && parameterValuePair.Value is null) 
                    {
                        continue;
                    }

                    // Same rule as for Items: the same instance is a change only when its count
                    // differs from the last recorded one.
                    if (IconActions is not null) if (IconActions.Equals(parameterValuePair.Value)) if (_oldIconActionsCount == iconActionsValue?.Count) 
                    {
                        continue;
                    }

                    var iconActionsOldValue = IconActions;
                    IconActions = iconActionsValue!;
                    _oldIconActionsCount = iconActionsValue?.Count;

                    (sectionChanges ??= [])[nameof(IconActions)] = iconActionsOldValue!;
                    renderRelevantChangeCount++;

                    break;
            }
        }

        if (sectionChanges is not null)
        {
            (changes ??= [])[currentSectionIndex] = sectionChanges;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
    {
        var currentSectionIndex = previousIndex + 1 ?? 0;
        Dictionary<string, object>? sectionChanges = default!;



        changes?.TryGetValue(currentSectionIndex, out sectionChanges);
        if (sectionChanges is not null)
        {
            if (sectionChanges.TryGetValue(nameof(ParentStateHandler), out var parentStateHandler))
            {
                OnParentStateHandlerChanged((ITelleVotateHandler?)parentStateHandler!);
            }

            if (sectionChanges.TryGetValue(nameof(IconActions), out var iconActions))
            {
                OnIconActionsChanged((List<HexeTreeViewIconAction>)iconActions!);
            }

            if (sectionChanges.TryGetValue(nameof(ContainerHeightPercentage), out var containerHeightPercentage))
            {
                OnContainerHeightPercentageChanged((float)containerHeightPercentage!);
            }
        }

        OnParametersChanged(new RenbetiaParameterChanges(sectionChanges));

    }

    /// <summary>
    /// The toolbar is drawn unless HideActionBar is set, followed by the fixed-height scroll
    /// container and then the footer slot.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "hexe-tree-view ignore-space");

        if (!HideActionBar)
        {
            __builder.OpenComponent<HexeContainer>(2);
            __builder.AddComponentParameter(3, "LayoutAlignMain", "space-between");
            __builder.AddComponentParameter(4, "Class", "mb-8");
            __builder.AddAttribute(5, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenElement(6, "div");
                __builder2.AddAttribute(7, "class", "d-flex flex-row flex-grow-1 align-center");
                __builder2.AddContent(8, SearchContent);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(9, "\r\n\r\n            ");
                __builder2.OpenElement(10, "div");
                __builder2.AddAttribute(11, "class", "d-flex flex-grow-0 align-center justify-end ml-8");
                // The unselect button appears only when selection is enabled. It goes through
                // ItemClickAsync(null), which clears the selection and reports the default args.
                if (IsSelectionEnabled())
                {
                    __builder2.OpenComponent<HexeTooltip>(12);
                    __builder2.AddComponentParameter(13, "Text", (string)_stringLocalizer["Unselect"]);
                    __builder2.AddAttribute(14, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        __builder3.OpenComponent<HexeIconButton>(15);
                        __builder3.AddComponentParameter(16, "Icon", new HexeIconName(HexeWellKnownIconType.Close));
                        __builder3.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, () => ItemClickAsync(null)));
                        __builder3.AddComponentParameter(18, "TabIndex", (int?)-1);
                        __builder3.CloseComponent();
                    }
                    ));
                    __builder2.CloseComponent();
                }
                __builder2.OpenComponent<HexeTooltip>(19);
                __builder2.AddComponentParameter(20, "Text", (string)_stringLocalizer["ExpandAll"]);
                __builder2.AddAttribute(21, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<HexeIconButton>(22);
                    // Disabled while an expand-all or collapse-all runs, or when the tree has no
                    // root items.
                    __builder3.AddComponentParameter(23, "Disabled", (bool)(_expandCollapseAllInProgress || _renderTreeViewElements.Count == 0));
                    __builder3.AddComponentParameter(24, "Icon", new HexeIconName(HexeWellKnownIconType.UnfoldMore));
                    __builder3.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create(this, ExpandAll));
                    __builder3.AddComponentParameter(26, "TabIndex", (int?)-1);
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(27, "\r\n\r\n                ");
                __builder2.OpenComponent<HexeTooltip>(28);
                __builder2.AddComponentParameter(29, "Text", (string)_stringLocalizer["CollapseAll"]);
                __builder2.AddAttribute(30, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<HexeIconButton>(31);
                    __builder3.AddComponentParameter(32, "Disabled", (bool)(_expandCollapseAllInProgress || _renderTreeViewElements.Count == 0));
                    __builder3.AddComponentParameter(33, "Icon", new HexeIconName(HexeWellKnownIconType.UnfoldLess));
                    __builder3.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create(this, CollapseAll));
                    __builder3.AddComponentParameter(35, "TabIndex", (int?)-1);
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(36, "\r\n\r\n                ");
                __builder2.OpenComponent<HexeContainer>(37);
                __builder2.AddComponentParameter(38, "Layout", "row");
                __builder2.AddComponentParameter(39, "LayoutAlignMain", "end");
                __builder2.AddComponentParameter(40, "LayoutAlignCross", "center");
                __builder2.AddAttribute(41, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    foreach (var iconAction in _iconActions)
                    {
                        __builder3.OpenComponent<HexeTooltip>(42);
                        __builder3.AddComponentParameter(43, "Text", (string)(iconAction.Description));
                        __builder3.AddAttribute(44, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.OpenComponent<HexeIconButton>(45);
                            __builder4.AddComponentParameter(46, "Icon", (HexeIconName)(iconAction.Icon));
                            // IsDisabled is optional and is evaluated on every render.
                            __builder4.AddComponentParameter(47, "Disabled", (bool)(iconAction.IsDisabled is not null && iconAction.IsDisabled()));
                            __builder4.AddComponentParameter(48, "OnClick", EventCallback.Factory.Create(this, iconAction.Action));
                            __builder4.AddComponentParameter(49, "TabIndex", (int?)-1);
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                    }

                    __builder3.AddContent(50, FilterIconContent);
                }
                ));
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
        }
        __builder.OpenElement(51, "div");
        __builder.AddAttribute(52, "id", _treeViewContainerElementId);
        __builder.AddAttribute(53, "class", "hexe-tree-view-container");
        // The invariant culture keeps a dot as the decimal separator, e.g. "height: 359.5px;".
        __builder.AddAttribute(54, "style", "height: " + (_containerHeight.ToString(System.Globalization.CultureInfo.InvariantCulture)) + "px;");
        __builder.OpenElement(55, "div");
        __builder.AddAttribute(56, "class", "hexe-tree-view-content");
        if (IsLoading)
        {
            // One 24px skeleton row per 32px of height, starting at 32. Widths cycle through 68%,
            // 84% and 100% as i % 48 gives 32, 16 and 0. A 359px container gets 11 rows.
            for (int i = 32; i < _containerHeight; i += 32)
            {
                __builder.OpenComponent<HexeSkeleton>(57);
                __builder.AddComponentParameter(58, "Class", "mb-8");
                __builder.AddComponentParameter(59, "Height", "24px");
                __builder.AddComponentParameter(60, "Width", (string)((100 - (i % 48)) + "%"));
                __builder.CloseComponent();
            }
        }
        else
        {
            // The root placeholder comes first, above the root items.
            if (NewItemMode.HasFlag(HexeTreeNewItemMode.Root))
            {
                __builder.AddContent(61, _renderNewItemPlaceholder(_rootRenderTreeViewPlaceholder));
            }

            // Each root renders through _nodeItemRenderTree, which recurses into its children.
            foreach (var renderTreeViewItem in _renderTreeViewElements)
            {
                __builder.AddContent(62, _nodeItemRenderTree(renderTreeViewItem));
            }
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(63, "\r\n\r\n    ");
        __builder.AddContent(64, FooterInformationContent);
        __builder.CloseElement();
    }

    #endregion
}
