/*
 * Turns a grouped datatable item tree into a flat list of render rows and computes layout values:
 * column widths written out as CSS custom properties, the row-action column width, and random
 * placeholder widths. ToLinearizedRenderRowItems walks the tree once and emits group headers,
 * leaves and per-group footer rows in display order. Each header keeps a nested reference tree,
 * which GetRowItems flattens back into that group's leaves. The width helpers store computed
 * widths on the column definitions, so the result of one call is the input to the next.
 */
using System.Collections.Immutable;
using System.Globalization;
using System.Text;
using Telvevan.Common.Helpers;
using Telvevan.Common.Models;

namespace Telvevan.Components.Datatable;

public static class DatatableHelper
{
    internal const int ROW_HEIGHT = 30;
    internal const int SELECTION_CELL_WIDTH = 28;
    internal const int BOTTOMBAR_HEIGHT = ROW_HEIGHT + 5;
    internal const int ROW_ACTION_COLUMN_WIDTH = 25;
    internal const int MAX_ROW_ACTION_ICONS = 3;

    internal const int DEFAULT_PLACEHOLDER_CACHE_COUNT = 40;

    /// <summary>
    /// When AllItemsCheckChecked is set the whole list is cleared whatever SelectedItems holds;
    /// otherwise every item found by SelectedItems' own Contains is removed.
    /// </summary>
    public static void RemoveItemsBySelection<TItem>(HexeDatatableSelection<TItem> selection, List<TItem> targetList)
    where TItem : class
    {
        if (selection.AllItemsCheckChecked)
        {
            targetList.Clear();
        }
        else
        {
            targetList.RemoveAll(selection.SelectedItems.Contains);
        }
    }

    /// <summary>
    /// An Item row yields its single item; any other row yields every leaf under its
    /// references, with nested groups flattened depth first.
    /// </summary>
    internal static TItem[] GetRowItems<TIdentifier, TItem>(HexeDatatableRenderRow<TItem> row)
        where TItem : IIdentificable<TIdentifier>
    {
        var itemsBuilder = ImmutableArray.CreateBuilder<TItem>();

        if (row.Type == HexeDatatableRenderRowType.Item)
        {
            itemsBuilder.Add(row.Item);
        }
        else
        {
            AddLinearizedItemsBuilder<TIdentifier, TItem>(row.ItemReferences, itemsBuilder);
        }

        return itemsBuilder.ToArray();
    }

    /// <summary>
    /// Example: a group "A" with two items, then one ungrouped item, and one footer definition
    /// yields header A (level 0), two item rows (level 1), footer A (level 0), then the item row
    /// (level 0); itemsCount ends at 3 because only leaves at any depth are counted.
    /// </summary>
    internal static HexeDatatableRenderRow<TItem>[] ToLinearizedRenderRowItems<TItem>(IEnumerable<HexeDatatableItem<TItem>> items, List<HexeDatatableItemsProviderFooterDefinition> footerDefinitions, out int itemsCount)
    {
        itemsCount = 0;

        var itemsBuilder = ImmutableArray.CreateBuilder<HexeDatatableRenderRow<TItem>>();
        AddLinearizedRenderRowItemsToBuilder(items, itemsBuilder, level: 0, footerDefinitions: footerDefinitions, itemsCount: ref itemsCount);

        return itemsBuilder.ToArray();
    }

    /// <summary>
    /// Each action adds a 25-wide icon slot for up to three actions, so 2 actions give 50; above
    /// three the column falls back to a single 25-wide slot, and zero actions gives no column.
    /// </summary>
    internal static int GetRowActionsColumnWidth(int rowActionsCount)
    {
        if (rowActionsCount == 0)
        {
            return 0;
        }

        if (rowActionsCount > MAX_ROW_ACTION_ICONS)
        {
            return ROW_ACTION_COLUMN_WIDTH;
        }

        return ROW_ACTION_COLUMN_WIDTH * rowActionsCount;
    }

    /// <summary>
    /// Replaces slots 0 to 39 with new dictionaries that map each column id to a random width from
    /// "20%" to "79%" (the upper bound of Random.Next is exclusive); cache needs at least 40 slots
    /// or indexing throws.
    /// </summary>
    internal static void UpdateRowPlaceholderCache<TItem>(Dictionary<int, string>[] cache, List<HexeDatatableColumnDefinition<TItem>> columnsToRender)
    {
        for (int i = 0; i < DEFAULT_PLACEHOLDER_CACHE_COUNT; i++)
        {
            var row = new Dictionary<int, string>(columnsToRender.Count);
            foreach (var columnToRender in columnsToRender)
            {
                row[columnToRender.Id] = $"{Random.Shared.Next(20, 80)}%";
            }
            cache[i] = row;
        }
    }

    internal static string ComputeColumnsWidth<TItem>(List<HexeDatatableColumnDefinition<TItem>> columnsToRender, int containerSize)
    {
        if (containerSize > 0)
        {
            // A column's last rendered width is preferred over its declared Width, so widths
            // computed by an earlier call feed this one; the results are written back to
            // RenderWidth before the CSS is built.
            var computedColumnsWidth = FlexboxHelper.ComputeColumnsWidth(columnsToRender.Select(columnToRender => (id: columnToRender.Id, columnWidth: columnToRender.RenderWidth ?? columnToRender.Width)), containerSize);
            foreach (var columnToRender in columnsToRender)
            {
                columnToRender.RenderWidth = computedColumnsWidth[columnToRender.Id];
            }

            return BuildColumnsWidthCssVariables(columnsToRender);
        }
        else
        {
            // Without a positive container size every column gets an equal share, e.g. three
            // columns each get about 33.33%; the invariant culture keeps a dot as the decimal
            // separator, and an empty list yields an empty string.
            var widthStyle = new StringBuilder();
            foreach (var columnToRender in columnsToRender)
            {
                widthStyle.Append($"{columnToRender.CssColumnWidthVariable}:{(100 / (float)columnsToRender.Count).ToString(CultureInfo.InvariantCulture)}%;");
            }

            return widthStyle.ToString();
        }
    }

    internal static string BuildColumnsWidthCssVariables<TItem>(List<HexeDatatableColumnDefinition<TItem>> columnsToRender)
    {
        StringBuilder builder = new();

        foreach (var columnToRender in columnsToRender)
        {
            builder.Append($"{columnToRender.CssColumnWidthVariable}:{columnToRender.RenderWidth};");
        }

        return builder.ToString();
    }

    /// <summary>
    /// Group references are never added themselves, only their descendants; a group whose
    /// ChildrenReferences is null contributes nothing.
    /// </summary>
    private static void AddLinearizedItemsBuilder<TIdentifier, TItem>(IEnumerable<HexeDatatableRenderRowItemReference<TItem>> rowItemReferences, ImmutableArray<TItem>.Builder itemsBuilder)
        where TItem : IIdentificable<TIdentifier>
    {
        foreach (var rowItemReference in rowItemReferences)
        {
            if (!rowItemReference.IsGroup)
            {
                itemsBuilder.Add(rowItemReference.ItemReference);
            }
            else if (rowItemReference.ChildrenReferences is not null)
            {
                AddLinearizedItemsBuilder<TIdentifier, TItem>(rowItemReference.ChildrenReferences, itemsBuilder);
            }
        }
    }

    private static void AddLinearizedRenderRowItemsToBuilder<TItem>(IEnumerable<HexeDatatableItem<TItem>> datatableItems, ImmutableArray<HexeDatatableRenderRow<TItem>>.Builder renderRowItemsBuilder, int level, List<HexeDatatableItemsProviderFooterDefinition> footerDefinitions, ref int itemsCount)
    {
        foreach (var datatableRenderRowItem in datatableItems)
        {
            if (string.IsNullOrEmpty(datatableRenderRowItem.GroupName))
            {
                itemsCount++;
                renderRowItemsBuilder.Add(new HexeDatatableRenderRow<TItem>(level, datatableRenderRowItem.Item));
            }
            else if (datatableRenderRowItem.Items is not null && datatableRenderRowItem.Items.Length != 0)
            {
                // Groups with null or empty Items get no header, children or footer. The header
                // carries a reference tree of the children so that GetRowItems can recover the
                // group's leaves.
                renderRowItemsBuilder.Add(new HexeDatatableRenderRow<TItem>(level, datatableRenderRowItem.GroupName, CreateRenderRowItemReferences(datatableRenderRowItem.Items)));

                AddLinearizedRenderRowItemsToBuilder(datatableRenderRowItem.Items, renderRowItemsBuilder, level + 1, footerDefinitions, ref itemsCount);

                // Each footer definition adds one footer row for each non-empty group, at the
                // group's level and carrying its Summary, so two definitions give every group two
                // footer rows.
                foreach (var footerDefinition in footerDefinitions)
                {
                    renderRowItemsBuilder.Add(new HexeDatatableRenderRow<TItem>(level, datatableRenderRowItem.GroupName, datatableRenderRowItem.Summary, footerDefinition.DefinitionIndex));
                }
            }
        }
    }

    /// <summary>
    /// An entry counts as a group when its GroupName is non-empty. Returning null for empty input
    /// is why AddLinearizedItemsBuilder checks ChildrenReferences for null.
    /// </summary>
    private static HexeDatatableRenderRowItemReference<TItem>[]? CreateRenderRowItemReferences<TItem>(HexeDatatableItem<TItem>[] datatableItems)
    {
        if (datatableItems is null || datatableItems.Length == 0)
        {
            return null;
        }

        var references = new HexeDatatableRenderRowItemReference<TItem>[datatableItems.Length];
        for (int i = 0; i < datatableItems.Length; i++)
        {
            var item = datatableItems[i];
            references[i] = new HexeDatatableRenderRowItemReference<TItem>(!string.IsNullOrEmpty(item.GroupName), item.Item, CreateRenderRowItemReferences(item.Items));
        }

        return references;
    }
}
