using System;
using System.Threading.Tasks;
using Telvevan.Components.Icons;

namespace Telvevan.Components.Components.Planner;

public class HexePlannerContextMenuItemDefinition<TItem> where TItem : class
{
    /// <summary>
    /// Used to identify the context menu action in the planner.
    /// </summary>
    public int ContextMenuActionId { get; set; }
    
    /// <summary>
    /// The name of the context menu item.
    /// </summary>
    public string? Name { get; set; }
    
    /// <summary>
    /// An optional icon for the context menu item.
    /// </summary>
    public HexeIconName Icon { get; set; }
    
    /// <summary>
    /// Hides this context menu item.
    /// </summary>
    public Func<HexePlannerContextMenuItem<TItem>, bool>? IsHidden { get; set; }
    
    /// <summary>
    /// The action to execute when this context menu item is clicked.
    /// </summary>
    public Func<HexePlannerContextMenuItem<TItem>, Task> OnClick { get; set; } = null!;
    
    /// <summary>
    /// Adds a separator before this item in the context menu.
    /// </summary>
    public bool AddSeparator { get; set; }
}
