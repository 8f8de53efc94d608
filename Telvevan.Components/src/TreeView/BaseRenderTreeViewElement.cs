/*
 * Shared base for tree view rows and placeholders, holding a unique render id, a fixed nesting
 * level, an animation class, a parent link and an expandable container.
 */
namespace Telvevan.Components.TreeView;

using Telvevan.Components.Helpers;
using Telvevan.Components.Layout;

internal abstract class BaseRenderTreeViewElement(int level)
{
    public string RenderId { get; } = ComponentHelper.CreateUniqueId("tve");

    public int Level { get; } = level;

    public string EffectClass { get; set; } = "animate-fade-expand-in";

    public BaseRenderTreeViewElement ParentTreeViewItem { get; internal set; }

    public HexeExpandableContainer ExpandableContainer { get; internal set; }
}
