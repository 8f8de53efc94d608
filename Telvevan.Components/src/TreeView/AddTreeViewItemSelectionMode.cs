namespace Telvevan.Components.TreeView;

/// <summary>
/// Represents the possible positions where a tree item can be added.
/// </summary>
public enum AddTreeViewItemSelectionMode
{
    /// <summary>
    /// Item adding is disabled.
    /// </summary>
    None,

    /// <summary>
    /// No <see cref="IHexeTreeViewItem"/> is currently selected or expanded thus it will be added as root tree item.
    /// </summary>
    ChildPlaceholder,

    /// <summary>
    /// An <see cref="IHexeTreeViewItem"/> is currently selected so it will be added as last child of selected item.
    /// </summary>
    SiblingPlaceholder,

    /// <summary>
    /// The added <see cref="IHexeTreeViewItem"/> itself is selected, with no placeholder.
    /// </summary>
    Item,
}
