/*
 * Builds a tree of item groups from an ordered list of key selectors and stamps each item with the
 * id of its deepest group. The four public overloads take an array or a List, with or without a
 * summary function, and all forward to one internal method. That method starts a shared id counter
 * at 0 and walks the selectors recursively, one level per selector. Groups come out as a flat
 * array in depth-first order, each parent ahead of its children and each child pointing up through
 * ParentGroupId.
 */
using System.Collections.Immutable;
using Telvevan.Common.Extensions;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Models;

namespace Telvevan.MVVM.Extensions;

public static class IEnumerableExtensions
{
    public static void CreateAndSetGroupsByExpressions<TItem, TItemGroup>(
        this TItem[] elements,
        List<Func<TItem, object>> groupExpressions,
        out TItemGroup[] groups)
        where TItem : IGroupableItem
        where TItemGroup : IItemGroup, new()
    {
        // Without a summary, TSummary is fixed to object and a null function is passed, so no
        // group's Summary is touched.
        CreateAndSetGroupsByExpressionsInternal<TItem, object, TItemGroup>(elements, groupExpressions, null, out groups);
    }

    public static void CreateAndSetGroupsByExpressions<TItem, TItemGroup>(
        this List<TItem> elements,
        List<Func<TItem, object>> groupExpressions,
        out TItemGroup[] groups)
        where TItem : IGroupableItem
        where TItemGroup : IItemGroup, new()
    {
        CreateAndSetGroupsByExpressionsInternal<TItem, object, TItemGroup>(elements, groupExpressions, null, out groups);
    }

    /// <summary>
    /// The constraint to IItemGroup&lt;TSummary&gt; ensures that every created group can take the
    /// computed summary.
    /// </summary>
    public static void CreateAndSetGroupsByExpressions<TItem, TSummary, TItemGroup>(
        this TItem[] elements,
        List<Func<TItem, object>> groupExpressions,
        Func<IEnumerable<TItem>, TSummary> getSummary,
        out TItemGroup[] groups)
        where TItem : IGroupableItem
        where TSummary : class
        where TItemGroup : IItemGroup<TSummary>, new()
    {
        CreateAndSetGroupsByExpressionsInternal(elements, groupExpressions, getSummary, out groups);
    }

    public static void CreateAndSetGroupsByExpressions<TItem, TSummary, TItemGroup>(
        this List<TItem> elements,
        List<Func<TItem, object>> groupExpressions,
        Func<IEnumerable<TItem>, TSummary> getSummary,
        out TItemGroup[] groups)
        where TItem : IGroupableItem
        where TSummary : class
        where TItemGroup : IItemGroup<TSummary>, new()
    {
        CreateAndSetGroupsByExpressionsInternal(elements, groupExpressions, getSummary, out groups);
    }

    private static void CreateAndSetGroupsByExpressionsInternal<TItem, TSummary, TItemGroup>(
        this IEnumerable<TItem> elements,
        List<Func<TItem, object>> groupExpressions,
        Func<IEnumerable<TItem>, TSummary>? getSummary,
        out TItemGroup[] groups)
        where TItem : IGroupableItem
        where TSummary : class
        where TItemGroup : IItemGroup, new()
    {
        // With no selectors the result is empty and no item's GroupId is changed, so items keep
        // whatever group they had before.
        if (groupExpressions.Count == 0)
        {
            groups = [];

            return;
        }

        // groupIndex is passed by ref into every recursive call, so ids keep increasing across
        // branches and stay unique; the first group gets 1.
        int groupIndex = 0;
        var groupsBuilder = ImmutableArray.CreateBuilder<TItemGroup>();

        CreateAndSetGroupsByExpressionsRecursive(elements,
            groupExpressions,
            ref groupsBuilder,
            ref groupIndex,
            getSummary);

        groups = groupsBuilder.ToArray();
    }

    /// <summary>
    /// Example: items A(x=1,y=a), B(x=1,y=b) and C(x=2,y=a) with selectors [x, y] give groups 1
    /// (x=1, parent null), 2 (y=a, parent 1), 3 (y=b, parent 1), 4 (x=2, parent null) and 5 (y=a,
    /// parent 4), and set the GroupId of A, B and C to 2, 3 and 5.
    /// </summary>
    internal static void CreateAndSetGroupsByExpressionsRecursive<TItem, TSummary, TItemGroup>(
        IEnumerable<TItem> elements,
        List<Func<TItem, object>> groupExpressions,
        ref ImmutableArray<TItemGroup>.Builder groupsBuilder,
        ref int groupIndex,
        Func<IEnumerable<TItem>, TSummary>? getSummary = null,
        int expressionIndex = 0,
        int? parentGroupIndex = null)
        where TItem : IGroupableItem
        where TSummary : class
        where TItemGroup : IItemGroup, new()
    {
        // Guards direct callers that pass an index past the last selector; the recursion itself
        // only descends while another selector remains.
        if (groupExpressions.Count <= expressionIndex)
        {
            return;
        }

        // GroupBy keeps keys in the order they first appear and compares the boxed keys with
        // Equals, so an int 1 and a long 1 form separate groups.
        foreach (var elementGroup in elements
            .GroupBy(groupExpressions[expressionIndex]))
        {
            // The pre-increment makes this group's id the counter's new value, which is still
            // current when the child call below reads groupIndex as its parent id; a null key
            // leaves Description null.
            var itemGroup = new TItemGroup()
            {
                GroupId = ++groupIndex,
                ParentGroupId = parentGroupIndex,
                Description = elementGroup.Key?.ToString()
            };

            // Adding the group before recursing is what places each parent ahead of its children
            // in the output array.
            groupsBuilder.Add(itemGroup);

            if (elementGroup.Key is ItemGroupKey itemGroupKey)
            {
                itemGroup.GroupKeyData = itemGroupKey;
            }

            if (getSummary is not null)
            {
                // The summary is computed for groups at every level, each over that group's own
                // items, so an item is summarized once per level it belongs to.
                if (itemGroup is IItemGroup<TSummary> itemGroupWithSummary)
                {
                    itemGroupWithSummary.Summary = getSummary(elementGroup.AsEnumerable());
                }
            }

            if (groupExpressions.Count > expressionIndex + 1)
            {
                // groupIndex is passed by value as parentGroupIndex, capturing this group's id
                // before the child levels advance the counter.
                CreateAndSetGroupsByExpressionsRecursive(elementGroup.AsEnumerable(),
                    groupExpressions,
                    ref groupsBuilder,
                    ref groupIndex,
                    getSummary,
                    expressionIndex + 1,
                    groupIndex);
            }
            else
            {
                // Only the last level assigns item ids, so an item's GroupId always names a leaf
                // group, never one of its ancestors.
                foreach (var element in elementGroup)
                {
                    element.GroupId = groupIndex;
                }
            }
        }
    }
}
