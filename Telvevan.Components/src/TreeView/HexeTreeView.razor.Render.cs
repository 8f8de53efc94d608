/*
 * Implements the tree's interactive behaviour: expanding and collapsing nodes, selecting items or
 * new-item placeholders, building the render hierarchy from a flat item list, and computing CSS
 * classes and container height. Expand state lives in _expandedItemIds, selection lives in
 * _selectedItemId and _parentSelectedItemId, and at most one child placeholder lives in
 * _renderTreeViewPlaceholder; each method updates these before it asks for a render. Re-renders
 * are narrowed where possible: ForceRenderTreeViewElementParentRender redraws only the expandable
 * container that holds an element. A click goes through ItemClickAsync, which may fade out the
 * placeholder, selects through SelectItemAsync and then raises OnItemClick.
 */
using Telvevan.Common.Models;
using Telvevan.Components.Buttons;
using Telvevan.Components.Extensions;
using Telvevan.Components.Icons;
using Telvevan.Components.Inputs;
using static Telvevan.Components.Interops.HexeJsInterops;
using Telvevan.Components.Layout;
using Telvevan.Components.Skeleton;
using Telvevan.Components.Tooltips;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Extensions;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.TreeView;

public partial class HexeTreeView<TIdentifier, TItem>
{
    #region Item actions

    /// <summary>
    /// Toggles an item, or forces it to expandStateToForce. Nothing happens when the current state
    /// already equals the forced value, or when the item has no ExpandableContainer because it was
    /// rendered as a simple leaf. The id set is updated first so the redrawn parent shows the new
    /// arrow state. It is reverted if the container call returns false.
    /// </summary>
    internal async ValueTask ExpandCollapseRenderTreeViewItemAsync(RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem, bool? expandStateToForce = null, bool noTransition = false)
    {
        if (renderTreeViewItem.ExpandableContainer is not null)
        {
            var currentExpandState = IsRenderTreeViewItemExpanded(renderTreeViewItem);
            var expand = expandStateToForce ?? !currentExpandState;

            if (currentExpandState && !expand)
            {
                // Open -> Closed
                _expandedItemIds.Remove(renderTreeViewItem.Item.Id);
                ForceRenderTreeViewElementParentRender(renderTreeViewItem);

                // noTransition picks the synchronous close used for programmatic changes. A false
                // result puts the id back and redraws again, so the set keeps matching the
                // container.
                if (!(!noTransition ? await renderTreeViewItem.ExpandableContainer.CloseAsync() : renderTreeViewItem.ExpandableContainer.CloseNoTransition()))
                {
                    _expandedItemIds.Add(renderTreeViewItem.Item.Id);
                    ForceRenderTreeViewElementParentRender(renderTreeViewItem);
                }
            }
            else if (!currentExpandState && expand)
            {
                // Closed -> Open
                _expandedItemIds.Add(renderTreeViewItem.Item.Id);
                ForceRenderTreeViewElementParentRender(renderTreeViewItem);

                // Same rollback as the close branch: a false result removes the id again.
                if (!(!noTransition ? await renderTreeViewItem.ExpandableContainer.OpenAsync() : renderTreeViewItem.ExpandableContainer.OpenNoTransition()))
                {
                    _expandedItemIds.Remove(renderTreeViewItem.Item.Id);
                    ForceRenderTreeViewElementParentRender(renderTreeViewItem);
                }
            }
        }
    }

    /// <summary>
    /// Returns null when selection is off or the element is not interactable, for example an item
    /// that is already selected or is disabled; callers then raise no event. A null element passes
    /// the interactable check, clears the selection and yields the default event args.
    /// </summary>
    private async Task<HexeItemInteractionEventArgs<TItem>?> SelectItemAsync(BaseRenderTreeViewElement? renderTreeViewElement, bool expandAncestor = false)
    {
        if (!IsSelectionEnabled() || !IsRenderTreeViewItemElementInteractable(renderTreeViewElement!))
        {
            return null;
        }

        // The old selection is cleared first. This also turns a parent that was made a node only
        // to host a placeholder back into a leaf.
        RemoveSelection();

        if (renderTreeViewElement is not null)
        {
            var parentRenderTreeViewItem = (RenderTreeViewItem<TIdentifier, TItem>?)renderTreeViewElement.ParentTreeViewItem;
            // Recorded for both kinds of element. For a placeholder, a null _selectedItemId
            // together with this parent id is what OnAfterRenderAsync uses to recreate the
            // placeholder after state is restored.
            _parentSelectedItemId.Set(parentRenderTreeViewItem?.Item.Id);

            switch (renderTreeViewElement)
            {
                case RenderTreeViewPlaceholder renderTreeViewPlaceholder:
                    renderTreeViewPlaceholder.IsSelected = true;
                    break;

                case RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem:
                    _selectedItemId.Set(renderTreeViewItem.Item.Id);

                    if (expandAncestor)
                    {
                        // Opens every collapsed ancestor without a transition so the selected row
                        // is present before the scroll below.
                        await ExpandAncestorItemsAsync((RenderTreeViewItem<TIdentifier, TItem>?)renderTreeViewItem.ParentTreeViewItem);
                    }
                    break;
            }

            ForceRender();

            // The scroll is instant when ancestors were just expanded and smooth otherwise.
            HexeJsInterops.TreeView.ScrollToElement(renderTreeViewElement.RenderId, _treeViewContainerElementId, expandAncestor ? "instant" : "smooth");
        }
        else
        {
            ForceRender();
        }

        return GetItemIteractionEventArgs(renderTreeViewElement);
    }

    /// <summary>
    /// Shared entry point for clicks on items, on placeholders and on the unselect button. It does
    /// nothing unless OnItemClick has a delegate and the element is interactable. Pass
    /// removePlaceholder as false when the caller has just created the placeholder it is about to
    /// select.
    /// </summary>
    internal async Task ItemClickAsync(BaseRenderTreeViewElement? renderTreeViewElement, bool removePlaceholder = true)
    {
        if (OnItemClick.HasDelegate && IsRenderTreeViewItemElementInteractable(renderTreeViewElement!))
        {
            if (removePlaceholder)
            {
                // Fading the placeholder out first means that clicking any other element discards
                // an unused new-item slot.
                await FadeOutAndRemoveRenderTreeViewPlaceholderAsync();
            }

            HexeItemInteractionEventArgs<TItem>? eventArgs = null;

            if (IsSelectionEnabled())
            {
                eventArgs = await SelectItemAsync(renderTreeViewElement);

                // A null result means SelectItemAsync refused the selection, so no click event is
                // raised.
                if (!eventArgs.HasValue)
                {
                    return;
                }
            }
            else
            {
                eventArgs = GetItemIteractionEventArgs(renderTreeViewElement);
            }

            // The callback's task is not awaited, so this handler completes without waiting for
            // the consumer's handler.
            OnItemClick.InvokeAsync(eventArgs.Value).AndForget();
        }
    }

    /// <summary>
    /// If the child placeholder already sits under this item, the item is only forced open;
    /// otherwise a new placeholder is created and selected.
    /// </summary>
    internal async Task AddChildPlaceholderAsync(RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem)
    {
        if (_renderTreeViewPlaceholder?.ParentTreeViewItem?.RenderId == renderTreeViewItem.RenderId)
        {
            await ExpandCollapseRenderTreeViewItemAsync(renderTreeViewItem, expandStateToForce: true);
            return;
        }

        await CreateAndSelectRenderTreeViewPlaceholderAsync(renderTreeViewItem, null, true);
    }

    #endregion



    #region Helpers

    private protected bool IsRenderTreeViewItemExpanded(RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem)
    {
        return _expandedItemIds.Contains(renderTreeViewItem.Item.Id);
    }

    private void ExpandAll() => ExpandCollpaseAll(true);
    private void CollapseAll() => ExpandCollpaseAll(false);
    /// <summary>
    /// Shared by the toolbar buttons and StartExpanded. The flag blocks re-entry and disables both
    /// toolbar buttons while it is set. The id set is cleared first, so expansion rebuilds it from
    /// visible items only and collapse leaves it empty.
    /// </summary>
    private void ExpandCollpaseAll(bool expand)
    {
        if (_expandCollapseAllInProgress)
        {
            return;
        }

        _expandCollapseAllInProgress = true;

        ForceRender(); // Lets see the Toolbar button enabled/disabled state update

        _expandedItemIds.Clear();
        if (expand)
        {
            ExpandAllItemsNoTransition(_renderTreeViewElements);
        }
        else
        {
            CollapseAllItemsNoTransition(_renderTreeViewElements);
        }

        _expandCollapseAllInProgress = false;

        ForceRender();
    }

    /// <summary>
    /// Walks the tree depth first and skips hidden items and items whose children are hidden,
    /// together with their whole subtrees. Every visited item's id is added, including leaves
    /// without a container. OpenNoTransition is called only for items that were not in the set yet.
    /// </summary>
    private protected void ExpandAllItemsNoTransition(IEnumerable<RenderTreeViewItem<TIdentifier, TItem>> renderTreeViewItems)
    {
        foreach (var renderTreeViewItem in renderTreeViewItems)
        {
            if (!renderTreeViewItem.IsHidden && !renderTreeViewItem.AreChildrenHidden)
            {
                if (!IsRenderTreeViewItemExpanded(renderTreeViewItem))
                {
                    renderTreeViewItem.ExpandableContainer?.OpenNoTransition();
                }

                _expandedItemIds.Add(renderTreeViewItem.Item.Id);

                if (renderTreeViewItem.HasChildren)
                {
                    ExpandAllItemsNoTransition(renderTreeViewItem.Children);
                }
            }
        }
    }

    /// <summary>
    /// Only the first level visited closes its containers. Deeper levels pass
    /// skipExpandableContainerClosing as true and only drop their ids, because they sit inside
    /// containers that are already closing. Hidden items and their subtrees keep their ids.
    /// </summary>
    private void CollapseAllItemsNoTransition(IEnumerable<RenderTreeViewItem<TIdentifier, TItem>> renderTreeViewItems, bool skipExpandableContainerClosing = false)
    {
        foreach (var renderTreeViewItem in renderTreeViewItems)
        {
            if (!renderTreeViewItem.IsHidden)
            {
                _expandedItemIds.Remove(renderTreeViewItem.Item.Id);

                if (!skipExpandableContainerClosing)
                {
                    renderTreeViewItem.ExpandableContainer?.CloseNoTransition();
                }

                if (renderTreeViewItem.HasChildren)
                {
                    CollapseAllItemsNoTransition(renderTreeViewItem.Children, true);
                }
            }
        }
    }

    private static string GetRenderTreeViewItemPlaceholderClass(RenderTreeViewPlaceholder renderTreeViewPlaceholder)
    {
        // For a selected level-2 placeholder this gives "hexe-tree-view-item placeholder level-2
        // selected". When unselected the string ends in a space, because null interpolates as
        // empty.
        return $"hexe-tree-view-item placeholder level-{renderTreeViewPlaceholder.Level} {(renderTreeViewPlaceholder.IsSelected ? "selected" : null)}";
    }

    /// <summary>
    /// Reuses the single _cssClassBuilder for every row; ToString returns a new string, so clearing
    /// the builder on the next call is harmless. Example: an expanded level-1 item in select mode
    /// with a click handler gives "hexe-tree-view-item level-1 expanded clickable".
    /// </summary>
    private string GetRenderTreeViewElementClass(RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem)
    {
        _cssClassBuilder.Clear().Append("hexe-tree-view-item level-").Append(renderTreeViewItem.Level);

        if (IsSelectionEnabled() && _selectedItemId.Get() is { } selectedItemId && EqualityComparer<TIdentifier>.Default.Equals(selectedItemId, renderTreeViewItem.Item.Id))
        {
            _cssClassBuilder.Append(" selected");
        }

        if (_expandedItemIds.Contains(renderTreeViewItem.Item.Id))
        {
            _cssClassBuilder.Append(" expanded");
        }

        if (IsItemDisabled?.Invoke(renderTreeViewItem.Item) ?? false)
        {
            _cssClassBuilder.Append(" disabled");
        }
        else if (OnItemClick.HasDelegate && !IsSelectionEnabled())
        {
            // The ripple is added only when a click raises an event without selecting and the item
            // is not disabled.
            _cssClassBuilder.Append(" hexe-ripple");
        }

        if (OnItemClick.HasDelegate)
        {
            _cssClassBuilder.Append(" clickable");
        }

        if (_handleObsolete && renderTreeViewItem.Item is IObsoleteEntity obsoleteEntity && obsoleteEntity.IsObsolete())
        {
            _cssClassBuilder.Append(" hexe-obsolete");
        }

        // Marks rows that get no add-child button while child creation is enabled in general.
        if (NewItemMode.HasFlag(HexeTreeNewItemMode.Child) && !IsCreateChildItemsAllowed(renderTreeViewItem))
        {
            _cssClassBuilder.Append(" no-actions");
        }

        return _cssClassBuilder.ToString();
    }

    private void UpdateContainerHeight()
    {
        _requestContainerHeightUpdate = false;
        // Example: an available height of 800 at 50 percent gives 800 × 0.5 − 41 = 359 px. The
        // request flag is cleared first so OnAfterRenderAsync does not recompute the height after
        // every render.
        _containerHeight = (decimal)HexeJsInterops.Dom.GetElementAvailableFullHeight(_treeViewContainerElementId) * ((decimal)ContainerHeightPercentage / 100) - TOOLBAR_HEIGHT;
        ForceRender();
    }

    private void WindowService_OnSizeChanged(Shared.RenbetiaWindowSize _)
    {
        UpdateContainerHeight();
    }

    /// <summary>
    /// A MaxTreeLevels value of N allows children only for levels 0 to N − 2, so with 3 levels an
    /// item at level 2 can't get children; null means no depth limit. IsNewItemDisabled returning
    /// true also blocks child creation.
    /// </summary>
    private bool IsCreateChildItemsAllowed(RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem)
    {
        if (NewItemMode.HasFlag(HexeTreeNewItemMode.Child) && !(IsNewItemDisabled?.Invoke(renderTreeViewItem.Item) ?? false))
        {
            return MaxTreeLevels.HasValue ? renderTreeViewItem.Level < MaxTreeLevels.Value - 1 : true;
        }

        return false;
    }

    /// <summary>
    /// Recurses to the root first, then forces each ancestor open from the top down without a
    /// transition.
    /// </summary>
    private async ValueTask ExpandAncestorItemsAsync(RenderTreeViewItem<TIdentifier, TItem>? parentRenderTreeViewItem)
    {
        if (parentRenderTreeViewItem is null)
        {
            return;
        }

        if (parentRenderTreeViewItem.ParentTreeViewItem is not null)
        {
            await ExpandAncestorItemsAsync((RenderTreeViewItem<TIdentifier, TItem>)parentRenderTreeViewItem.ParentTreeViewItem);
        }

        await ExpandCollapseRenderTreeViewItemAsync(parentRenderTreeViewItem, expandStateToForce: true, noTransition: true);
    }

    /// <summary>
    /// Depth-first pre-order search that compares Id with Equals. It returns the first match, or
    /// false with a null out value when nothing matches, which includes an empty list.
    /// </summary>
    private static bool TryFindRenderTreeViewItem(IEnumerable<RenderTreeViewItem<TIdentifier, TItem>> renderTreeViewItems, TIdentifier itemIdToFind, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out RenderTreeViewItem<TIdentifier, TItem>? renderTreeViewItemFound)
    {
        renderTreeViewItemFound = null;

        foreach (var renderTreeViewItem in renderTreeViewItems)
        {
            if (renderTreeViewItem.Item.Id.Equals(itemIdToFind))
            {
                renderTreeViewItemFound = renderTreeViewItem;
                return true;
            }
            else if (renderTreeViewItem.HasChildren)
            {
                if (TryFindRenderTreeViewItem(renderTreeViewItem.Children, itemIdToFind, out renderTreeViewItemFound))
                {
                    return true;
                }
            }
        }

        return false;
    }

    #endregion



    #region Rendering

    /// <summary>
    /// Builds the hierarchy in one pass. Items are visited in ascending Level order so a parent is
    /// registered before its children look it up; an item whose ParentItemId is null or not
    /// registered becomes a root. Levels are rebased so the shallowest item is at level 0, e.g.
    /// levels 2, 3, 3 become 0, 1, 1. For an empty list, DefaultIfEmpty supplies one null entry
    /// whose null Level falls back to 0.
    /// </summary>
    private List<RenderTreeViewItem<TIdentifier, TItem>> CreateRenderTreeViewItems(List<TItem> linearItems)
    {
        var minLevel = linearItems.DefaultIfEmpty().Min(item => item?.Level) ?? 0;
        var renderTreeViewItems = new List<RenderTreeViewItem<TIdentifier, TItem>>(linearItems.Count);
        var renderTreeViewItemsById = new Dictionary<TIdentifier, RenderTreeViewItem<TIdentifier, TItem>>();

        foreach (var item in linearItems.OrderBy(item => item.Level))
        {
            var renderTreeViewItem = new RenderTreeViewItem<TIdentifier, TItem>(this, item, item.Level - minLevel);

            if (item.ParentItemId.HasValue && renderTreeViewItemsById.TryGetValue(item.ParentItemId.Value, out var parentRenderTreeViewItem))
            {
                renderTreeViewItem.ParentTreeViewItem = parentRenderTreeViewItem;
                // Children are placed through AddChild with the current comparer; the roots are
                // sorted once after the loop.
                parentRenderTreeViewItem.AddChild(renderTreeViewItem, _sortRenderTreeViewItemComparer);
            }
            else
            {
                renderTreeViewItems.Add(renderTreeViewItem);
            }

            renderTreeViewItemsById[item.Id] = renderTreeViewItem;
        }

        renderTreeViewItems.Sort(_sortRenderTreeViewItemComparer);

        return renderTreeViewItems;
    }

    /// <summary>
    /// When selectChildPlaceholder is true and depth allows it, this turns the item into a node,
    /// adds a child placeholder, opens the item and selects the placeholder. Otherwise the
    /// placeholder goes under parentTreeViewItem, making it a sibling of the item. For a root item
    /// the root placeholder is selected instead.
    /// </summary>
    private async Task CreateAndSelectRenderTreeViewPlaceholderAsync(RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem, RenderTreeViewItem<TIdentifier, TItem>? parentTreeViewItem, bool selectChildPlaceholder)
    {
        BaseRenderTreeViewElement currentSelectedRenderTreeViewElement;

        if (selectChildPlaceholder && (!MaxTreeLevels.HasValue || renderTreeViewItem.Level < MaxTreeLevels.Value - 1))
        {
            if (!renderTreeViewItem.IsNode)
            {
                await Task.Yield(); // This forces the component to re-render (fixes animation)
                renderTreeViewItem.IsNode = true;
                ForceRenderTreeViewElementParentRender(renderTreeViewItem);
            }

            await CreateRenderTreeViewPlaceholderAsync(renderTreeViewItem);
            await ExpandCollapseRenderTreeViewItemAsync(renderTreeViewItem, expandStateToForce: true);
            currentSelectedRenderTreeViewElement = _renderTreeViewPlaceholder!;
        }
        else
        {
            if (parentTreeViewItem is not null)
            {
                await CreateRenderTreeViewPlaceholderAsync(parentTreeViewItem);
                currentSelectedRenderTreeViewElement = _renderTreeViewPlaceholder!;
            }
            else
            {
                currentSelectedRenderTreeViewElement = _rootRenderTreeViewPlaceholder;
            }
        }

        // removePlaceholder is false so the placeholder that was just created is not faded out by
        // its own selection.
        await ItemClickAsync(currentSelectedRenderTreeViewElement, false);
    }

    /// <summary>
    /// The existing placeholder is kept only when it belongs to this item and children are still
    /// allowed there; skipPreviousPlaceholderRemoval skips this check during state restore. A new
    /// placeholder one level below the item is created only if IsCreateChildItemsAllowed passes, so
    /// _renderTreeViewPlaceholder can stay null.
    /// </summary>
    private async ValueTask CreateRenderTreeViewPlaceholderAsync(RenderTreeViewItem<TIdentifier, TItem> renderTreeViewItem, bool skipPreviousPlaceholderRemoval = false)
    {
        if (!skipPreviousPlaceholderRemoval)
        {
            if (renderTreeViewItem.RenderId != _renderTreeViewPlaceholder?.ParentTreeViewItem?.RenderId || !IsCreateChildItemsAllowed(renderTreeViewItem))
            {
                await FadeOutAndRemoveRenderTreeViewPlaceholderAsync();
            }
        }

        if (IsCreateChildItemsAllowed(renderTreeViewItem))
        {
            _renderTreeViewPlaceholder = new RenderTreeViewPlaceholder(renderTreeViewItem.Level + 1) { ParentTreeViewItem = renderTreeViewItem };
        }
    }

    /// <summary>
    /// Applies the fade class and redraws the container that holds the placeholder. It then waits
    /// 50 ms so the animation can play, and drops the reference; later renders of that container no
    /// longer include it.
    /// </summary>
    private async ValueTask FadeOutAndRemoveRenderTreeViewPlaceholderAsync()
    {
        if (_renderTreeViewPlaceholder is null)
        {
            return;
        }

        _renderTreeViewPlaceholder.EffectClass = "animate-fade-collapse-out";
        ForceRenderTreeViewElementParentRender(_renderTreeViewPlaceholder);

        await Task.Delay(50); // Quick fade out
        _renderTreeViewPlaceholder = null;
    }

    /// <summary>
    /// Redraws only the expandable container that holds the element, which re-runs the fragment for
    /// all of its children. Root-level elements have no such container, so the whole component is
    /// redrawn.
    /// </summary>
    private void ForceRenderTreeViewElementParentRender(BaseRenderTreeViewElement renderTreeViewElement)
    {
        if (renderTreeViewElement.ParentTreeViewItem?.ExpandableContainer is not null)
        {
            renderTreeViewElement.ParentTreeViewItem.ExpandableContainer.ForceRender();
        }
        else
        {
            ForceRender();
        }
    }

    /// <summary>
    /// Clears the root placeholder selection and both selection ids. A parent that was switched to
    /// node mode only to host a placeholder gets IsNode reset to whether it has real children,
    /// which turns it back into a leaf when it has none.
    /// </summary>
    private void RemoveSelection()
    {
        if (_rootRenderTreeViewPlaceholder.IsSelected)
        {
            _rootRenderTreeViewPlaceholder.IsSelected = false;
            ForceRender();
        }

        _selectedItemId.Set(null);
        var parentSelectedItemId = _parentSelectedItemId.Get();
        _parentSelectedItemId.Set(null);
        if (parentSelectedItemId.HasValue && TryFindRenderTreeViewItem(_renderTreeViewElements, parentSelectedItemId.Value, out var parentRenderTreeViewItem))
        {
            parentRenderTreeViewItem.IsNode = parentRenderTreeViewItem.HasChildren;
        }
    }

    #endregion
}
