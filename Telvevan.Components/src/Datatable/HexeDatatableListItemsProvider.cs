/*
 * Serves datatable rows from an in-memory collection. SetItems wraps the items, optionally nests
 * them under a group tree, and linearizes them with the footer definitions into a render-row
 * array. It also builds ItemTypes with one byte per row, then flags the provider ready and
 * notifies. RequestItems slices that array, and Invalidate empties it along with the base state.
 */
using Telvevan.MVVM.ViewModels;
using Telvevan.Components.Virtualization;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.Abstractions;

namespace Telvevan.Components.Datatable;

public class HexeDatatableListItemsProvider<TItem, TFilters>
    : HexeDatatableListItemsProvider<TItem, TFilters, object>
    where TFilters : IFilters
{
}
public class HexeDatatableListItemsProvider<TItem, TFilters, TSummary>
    : HexeDatatableItemsProvider<TItem, TFilters>
    where TFilters : IFilters
    where TSummary: class
{
    private int _linearizedItemsCount;
    private HexeDatatableRenderRow<TItem>[] _renderRows = [];

    public override int RowsCount => ItemTypes.Length;

    /// <summary>
    /// Indicates if the provider is ready to respond to <see cref="RequestItems(int, int, int)"/>
    /// </summary>
    public override bool IsReady { get; private protected set; }

    internal override int ItemsCount => _linearizedItemsCount;

    /// <summary>
    /// Group footers are always accepted here, so footer definitions added before SetItems take
    /// part in linearization.
    /// </summary>
    internal override bool IsGroupFooterAllowed => true;

    /// <summary>
    /// This method call change the status of provider to <see cref="IsReady"/> to true indicating
    /// the datatable that it is ready to render.
    /// </summary>
    /// <param name="items"></param>
    /// <param name="groups"></param>
    public void SetItems(IEnumerable<TItem> items, ItemGroupViewModel<TSummary>[] groups = null)
    {
        IEnumerable<HexeDatatableItem<TItem>> initItemsWrappers = items.Select(item => new HexeDatatableItem<TItem>() { Item = item });
        if (groups is not null && groups.Length > 0)
        {
            var itemType = typeof(TItem);
            // The check is on TItem itself, since the grouping code casts every item to
            // IGroupableItem.
            if (!GROUPABLE_ITEM_TYPE.IsAssignableFrom(itemType))
            {
                throw new InvalidCastException($"Cannot create grouped datatable items for the item of type '{itemType.Name}'. This type don't implement IGroupableItem.");
            }
            // This path enumerates items twice more, so the sequence must be re-enumerable.
            initItemsWrappers = CreateGroupedDatatableItems(items, groups);
        }

        // Footer definitions are read only here, so changes made after this call need another
        // SetItems.
        _renderRows = DatatableHelper.ToLinearizedRenderRowItems(initItemsWrappers, _footerDefinitions, out _linearizedItemsCount);
        //Create an items map visible for the client
        ItemTypes = [.. _renderRows.Select((HexeDatatableRenderRow<TItem> renderRow, int index) => 
            {
                renderRow.ItemIndex = index;
                // Every row type other than Item is marked 1 and item rows 0, so selection can map
                // rows back to items.
                return (byte)(renderRow.Type is not HexeDatatableRenderRowType.Item ? 1 : 0);
            })];

        // Set before notifying so listeners already see the provider ready.
        IsReady = true;
        NotifyItemsChanged();
    }
    public override void Invalidate()
    {
        _renderRows = [];
        _linearizedItemsCount = 0;
        base.Invalidate();
    }

    internal override IEnumerable<HexeDatatableRenderRow<TItem>> GetRenderRows()
    {
        return _renderRows;
    }

    internal override IEnumerable<HexeDatatableRenderRow<TItem>> RequestItems(int start, int count, int overscan)
    {
        // Pads the window by overscan on both sides: start 10, count 20, overscan 5 skips 5 and
        // takes 30 rows; the skip clamps at 0.
        return _renderRows
            .Skip(Math.Max(0, start - overscan))
            .Take(count + overscan * 2);
    }

    private static List<HexeDatatableItem<TItem>> CreateGroupedDatatableItems(IEnumerable<TItem> items, ItemGroupViewModel<TSummary>[] groups)
    {
        // Duplicate GroupId values make ToDictionary throw; a null Description falls back to a
        // fixed label.
        var groupViewModelMap = groups.ToDictionary(group => group.GroupId, group => new HexeDatatableItem<TItem>()
        {
            GroupName = group.Description ?? "(Senza gruppo)",
            Summary = group.Summary
        });

        foreach (var itemsGroup in items
                                   .Cast<IGroupableItem>()
                                   .Where(item => item.GroupId.HasValue)
                                   .GroupBy(item => item.GroupId.Value))
        {
            if (!groupViewModelMap.TryGetValue(itemsGroup.Key, out var group))
                throw new InvalidOperationException($"No group found with '{itemsGroup.Key}' as identifier during items association.");

            // A group's item rows are set here, before the next loop appends its subgroups after
            // them.
            group.Items = [.. itemsGroup.Select(item => new HexeDatatableItem<TItem>() { Item = (TItem)item })];
        }
        // Subgroups are appended to their parent in the order they appear in groups; an unknown
        // ParentGroupId throws.
        foreach (var subGroup in groups
                                        .Where(group => group.ParentGroupId.HasValue)
                                        .GroupBy(group => group.ParentGroupId.Value))
        {
            if (!groupViewModelMap.TryGetValue(subGroup.Key, out var parentGroup))
                throw new InvalidOperationException($"No group found with '{subGroup.Key}' as identifier during groups association.");

            var subGroupCount = subGroup.Count();
            HexeDatatableItem<TItem>[] concatenatingOriginalItems = System.Buffers.ArrayPool<HexeDatatableItem<TItem>>.Shared.Rent(
                (parentGroup.Items?.Length ?? 0) + subGroupCount);
            int index = 0;

            // Copy existing items
            if (parentGroup.Items != null)
            {
                for (; index < parentGroup.Items.Length; index++)
                {
                    concatenatingOriginalItems[index] = parentGroup.Items[index];
                }

            }
            // Append new group items
            foreach (var group in subGroup)
            {
                concatenatingOriginalItems[index++] = groupViewModelMap[group.GroupId];
            }

            // Rent may hand back a longer array, so only the first index slots are copied out
            // before the buffer is returned.
            parentGroup.Items = concatenatingOriginalItems.AsSpan(..index).ToArray();
            System.Buffers.ArrayPool<HexeDatatableItem<TItem>>.Shared.Return(concatenatingOriginalItems);
        }


        List<HexeDatatableItem<TItem>> initItemsWrappers = [];

        //Root level groups
        foreach (var group in groups.Where(group => !group.ParentGroupId.HasValue))
        {
            // Groups without a parent form the root level, in array order, ahead of any ungrouped
            // items.
            initItemsWrappers.Add(groupViewModelMap[group.GroupId]);
        }

        // Items with a null GroupId follow all root groups, keeping their original order.
        initItemsWrappers.AddRange(items
                                   .Cast<IGroupableItem>()
                                   .Where(item => item.GroupId == null)
                                   .Select(item => new HexeDatatableItem<TItem>() { Item = (TItem)item }));


        return initItemsWrappers;
    }
}
