using Telvevan.Components.Virtualization;

namespace Telvevan.Components.Datatable;

/// <summary>
/// One row the datatable draws: an item, the header of a group, or a summary (footer) row of a
/// group. A row built with no arguments is a placeholder drawn while its data loads.
/// </summary>
public sealed class HexeDatatableRenderRow<TItem> : IHexeVirtualizeRenderItem
{
    public HexeDatatableRenderRow()
    {
        RenderId = VirtualizeHelper.GenerateRenderRowRenderId();
        RenderAsPlaceholder = true;
        Type = HexeDatatableRenderRowType.Item;
        Item = default!;
    }

    public HexeDatatableRenderRow(int level, TItem item)
    {
        RenderId = VirtualizeHelper.GenerateRenderRowRenderId();
        Type = HexeDatatableRenderRowType.Item;
        Level = level;
        Item = item;
    }

    public HexeDatatableRenderRow(int level, string? groupName, HexeDatatableRenderRowItemReference<TItem>[]? itemReferences)
    {
        RenderId = VirtualizeHelper.GenerateRenderRowRenderId();
        Type = HexeDatatableRenderRowType.Header;
        Level = level;
        Text = groupName;
        ItemReferences = itemReferences;
        Item = default!;
    }

    public HexeDatatableRenderRow(int level, string? groupName, object? summary, int footerDefinitionIndex)
    {
        RenderId = VirtualizeHelper.GenerateRenderRowRenderId();
        Type = HexeDatatableRenderRowType.Footer;
        Level = level;
        Text = groupName;
        Summary = summary;
        FooterDefinitionIndex = footerDefinitionIndex;
        Item = default!;
    }

    public string RenderId { get; }

    public bool RenderAsPlaceholder { get; }

    public HexeDatatableRenderRowType Type { get; }

    /// <summary>
    /// The item of an item row.
    /// </summary>
    public TItem Item { get; }

    /// <summary>
    /// The position of the row among all rows, set by the items provider when it hands the row out.
    /// </summary>
    public int ItemIndex { get; set; }

    /// <summary>
    /// The nesting depth: 0 for top-level rows, one more for each enclosing group.
    /// </summary>
    public int Level { get; }

    /// <summary>
    /// The group name of a header or summary row.
    /// </summary>
    public string? Text { get; }

    /// <summary>
    /// The items under a header row, groups included.
    /// </summary>
    public HexeDatatableRenderRowItemReference<TItem>[]? ItemReferences { get; set; }

    /// <summary>
    /// The summary values of a summary row, read by the footer column definitions.
    /// </summary>
    public object? Summary { get; }

    /// <summary>
    /// The footer row definition a summary row is drawn with.
    /// </summary>
    public int? FooterDefinitionIndex { get; }
}
