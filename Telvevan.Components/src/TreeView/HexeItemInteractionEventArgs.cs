/*
 * Immutable event data for an interaction with a tree view item: the item, its parent, and flags
 * telling whether it is new, a root item, and has children.
 */
namespace Telvevan.Components.TreeView;

public readonly struct HexeItemInteractionEventArgs<TItem>
    where TItem : class
{
    #region Constructors

    public HexeItemInteractionEventArgs(
        TItem selectedItem,
        TItem selectedItemParent,
        bool isNewItem,
        bool isRootItem,
        bool hasChildren)
    {
        Item = selectedItem;
        ItemParent = selectedItemParent;
        IsNewItem = isNewItem;
        IsRootItem = isRootItem;
        HasChildren = hasChildren;
    }

    #endregion Constructors

    #region Properties

    public TItem Item { get; }
    /// <summary>
    /// Taken as given from the constructor; no check is made against the other flags.
    /// </summary>
    public TItem ItemParent { get; }
    public bool IsNewItem { get; }
    public bool IsRootItem { get; }
    public bool HasChildren { get; }

    #endregion Properties
}
