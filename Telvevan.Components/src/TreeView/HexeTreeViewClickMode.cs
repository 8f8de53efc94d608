namespace Telvevan.Components.TreeView;

/// <summary>
/// Represents the click mode for a tree view item.
/// </summary>
public enum HexeTreeViewClickMode
{
    /// <summary>
    /// Clicking on the tree view item will select it.
    /// </summary>
    SelectItem,

    /// <summary>
    /// Clicking on the tree view item will not select it; only expansion will be processed.
    /// </summary>
    AvoidSelection
}
