/*
 * Wraps one tree item as a render node with a level, a child list and visibility flags. Selection,
 * expand/collapse, placeholder insertion and check state are all forwarded to the owning
 * HexeTreeView. This class itself only keeps the child list and the IsNode flag consistent.
 */
namespace Telvevan.Components.TreeView;

using Telvevan.Components.Inputs;
using Telvevan.MVVM.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

internal class RenderTreeViewItem<TIdentifier, TItem>(HexeTreeView<TIdentifier, TItem> treeView, TItem item, int level)
    : BaseRenderTreeViewElement(level)
    where TItem : class, ITreeViewItem<TIdentifier> where TIdentifier : struct
{
    private readonly List<RenderTreeViewItem<TIdentifier, TItem>> _children = [];
    public TItem Item { get; } = item;

    public bool IsNode { get; set; }
    public IEnumerable<RenderTreeViewItem<TIdentifier, TItem>> Children => _children.AsEnumerable();
    public bool HasChildren => _children.Count > 0;

    public bool IsHidden { get; set; }

    public bool AreChildrenHidden { get; set; }

    public void AddChild(RenderTreeViewItem<TIdentifier, TItem> item,
        IComparer<RenderTreeViewItem<TIdentifier, TItem>> sortWith = null)
    {
        // Any add sets IsNode to true. RemoveChild recomputes it from the remaining count, so a
        // node that loses its last child becomes a leaf again.
        IsNode = true;

        _children.Add(item);
        // Without a comparer the child is appended at the end; with one, the whole list is
        // re-sorted on every add.
        if (sortWith is not null)
        {
            _children.Sort(sortWith);
        }
    }

    public void RemoveChild(RenderTreeViewItem<TIdentifier, TItem> item)
    {
        _children.Remove(item);
        IsNode = _children.Count > 0;
    }

    public void SortChildren(IComparer<RenderTreeViewItem<TIdentifier, TItem>> comparer)
    {
        _children.Sort(comparer);
    }

    public Task SelectAsync()
    {
        return treeView.ItemClickAsync(this);
    }

    public async Task ExpandCollapseAsync()
    {
        await treeView.ExpandCollapseRenderTreeViewItemAsync(this);
    }

    public Task AddChildPlaceholderAsync()
    {
        return treeView.AddChildPlaceholderAsync(this);
    }

    public void ChangeCheckState(HexeTriStateValue newCheckValue)
    {
        treeView.ChangeRenderTreeViewItemCheckState(this, newCheckValue);
    }

    public HexeTriStateValue GetCheckState()
    {
        return treeView.GetRenderTreeViewItemCheckStatus(this);
    }
}
