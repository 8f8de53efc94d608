using Telvevan.Components.Filters;
using Telvevan.Components.InteractableSvg;
using Telvevan.MVVM.Filters;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Planner;

/// <summary>
/// Base class for a Telvevan planner component, which renders planner items and handles interaction with them.
/// It extends the <see cref="HexeInteractableSvgComponentBase"/>.
/// </summary>
/// <typeparam name="TItem">The type of the planner item.</typeparam>
/// <typeparam name="TItemIdentifier">The type of the item identifier.</typeparam>
/// <typeparam name="TRowIdentifier">The type of the row identifier.</typeparam>
/// <typeparam name="TRowFilters">The type of the row filters.</typeparam>
/// <typeparam name="TRowFiltersSidenavContentComponent">The type of the filters sidenav content component.</typeparam>
public partial class HexePlannerComponentBase<TItem, TItemIdentifier, TRowIdentifier, TRowFilters, TRowFiltersSidenavContentComponent>
    : HexeInteractableSvgComponentBase, IDisposable
    where TItem : HexePlannerItemBase<TItemIdentifier, TRowIdentifier>
    where TRowIdentifier : struct
    where TRowFilters : class, ICloneableFilters<TRowFilters>, IDisplayableFilters
    where TRowFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TRowFilters>
{
    /// <summary>
    /// Represents the area over which the mouse is hovering, used for determining tooltip content and behavior.
    /// </summary>
    private enum HoveringAreaType
    {
        /// <summary>
        /// The left column area, which typically contains row headers and titles.
        /// </summary>
        LeftColumn,

        /// <summary>
        /// The planner header area containing the months header.
        /// </summary>
        PlannerMonthHeader,

        /// <summary>
        /// The planner day header area containing the days header.
        /// </summary>
        PlannerDayHeader,

        /// <summary>
        /// The planner total counter header area.
        /// </summary>
        PlannerTotalCounterHeader,

        /// <summary>
        /// The planner row area containing the rows with the items.
        /// </summary>
        PlannerRow,

        /// <summary>
        /// The planner footer area.
        /// </summary>
        PlannerFooterRow,
    }

    /// <summary>
    /// Represents the ID of a planner tab, which can be either a specific month or a special tab for previous/next year navigation.
    /// </summary>
    private enum PlannerTabId
    {
        /// <summary>
        /// Previous year navigation tab.
        /// </summary>
        PreviousYear,

        /// <summary>
        /// January tab.
        /// </summary>
        January,

        /// <summary>
        /// February tab.
        /// </summary>
        February,

        /// <summary>
        /// March tab.
        /// </summary>
        March,

        /// <summary>
        /// April tab.
        /// </summary>
        April,

        /// <summary>
        /// May tab.
        /// </summary>
        May,

        /// <summary>
        /// June tab.
        /// </summary>
        June,

        /// <summary>
        /// July tab.
        /// </summary>
        July,

        /// <summary>
        /// August tab.
        /// </summary>
        August,

        /// <summary>
        /// September tab.
        /// </summary>
        September,

        /// <summary>
        /// October tab.
        /// </summary>
        October,

        /// <summary>
        /// November tab.
        /// </summary>
        November,

        /// <summary>
        /// December tab.
        /// </summary>
        December,

        /// <summary>
        /// Next year navigation tab.
        /// </summary>
        NextYear
    }

    /// <summary>
    /// Highlights a specific highlighted item with its linked items.
    /// </summary>
    /// <param name="highlightedItem">The <see cref="HexePlannerHighlightedItem"/> object.</param>
    private async Task HighlightHighlightedItemAsync(HexePlannerHighlightedItem? highlightedItem)
    {
        // Any previous highlight is cleared first, even when highlighting is then skipped, so
        // passing null simply removes the current highlight.
        ClearHighlightedItem();

        if (_hasErrorOnDataLoading || _highlightDisabled)
        {
            return;
        }
        
        _highlightedItem = highlightedItem;
        _highlightedItem?.RenderItem.IsHighlighted = true;

        // With a delay of zero or less, linked items are highlighted in the same render pass as
        // the item itself, without waiting.
        if (Configuration.LinkedHighlightDelayMilliseconds > 0)
        {
            StateHasChanged();

            bool isCanceled = false;
            // The token source is created once and reused; a pending delay is abandoned only when
            // this source is canceled, for example when the pointer moves to another item.
            _highlightedItemCancellationTokenSource ??= new();

            try
            {
                // The own item is already shown highlighted before this wait, so the user sees
                // immediate feedback while linked highlighting waits for the configured delay.
                await Task.Delay(Configuration.LinkedHighlightDelayMilliseconds, _highlightedItemCancellationTokenSource.Token);
            }
            catch (TaskCanceledException)
            {
                // A canceled wait means a newer hover or clear took over; returning here keeps
                // linked items from a stale hover from being highlighted.
                isCanceled = true;
            }

            if (isCanceled)
            {
                return;
            }
        }

        // Checked again after the wait because the highlighted item may have been cleared or
        // replaced meanwhile.
        if (_highlightedItem is not null)
        {
            if (_highlightedItem.RenderItem is RenderItemElement<TItem> renderItemElement)
            {
                // Every rendered element whose item has the same Id as the hovered element's item
                // is treated as linked, including the hovered one itself; elements without an item
                // are skipped.
                foreach (var r in _renderItems.Values.Where((x) => x is RenderItemElement<TItem> { Item: not null } && x.Item.Id!.Equals(renderItemElement.Item.Id)))
                {
                    r.IsHighlighted = true;
                    // Linked Ids are recorded so the highlight can be removed again when the item
                    // is cleared.
                    _linkedItems.Add(r.Item.Id);
                }
            }
        }

        StateHasChanged();
    }
}
