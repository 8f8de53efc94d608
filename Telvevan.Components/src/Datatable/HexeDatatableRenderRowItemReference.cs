namespace Telvevan.Components.Datatable;

/// <summary>
/// An item, or a group with the references of its children, under a group header row.
/// </summary>
public sealed class HexeDatatableRenderRowItemReference<TItem>
{
    public HexeDatatableRenderRowItemReference(bool isGroup, TItem? itemReference, HexeDatatableRenderRowItemReference<TItem>[]? childrenReferences)
    {
        IsGroup = isGroup;
        ItemReference = itemReference;
        ChildrenReferences = childrenReferences;
    }

    public bool IsGroup { get; }

    public TItem? ItemReference { get; }

    public HexeDatatableRenderRowItemReference<TItem>[]? ChildrenReferences { get; }
}
