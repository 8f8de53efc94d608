/*
 * Placeholder row at a nesting level, carrying only a selected flag.
 */
namespace Telvevan.Components.TreeView;

internal class RenderTreeViewPlaceholder(int level) : BaseRenderTreeViewElement(level)
{
    public bool IsSelected { get; set; }
}
