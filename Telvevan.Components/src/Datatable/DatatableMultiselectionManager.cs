using Telvevan.Common.Models;
using Telvevan.Components.Inputs;

namespace Telvevan.Components.Datatable;

/// <summary>
/// The checked items of a datatable. With ForceAllItemToCheckedState every item counts as checked
/// without being listed, so checking all needs no walk over items that may not be loaded yet.
/// Items are told apart by their Id.
/// </summary>
internal sealed class DatatableMultiselectionManager<TIdentifier, TItem>
    where TItem : class, IIdentificable<TIdentifier>
{
    private readonly HashSet<TItem> _selectedItems = new(IIdentificableEqualityComparer<TIdentifier, TItem>.Default);
    private bool _forceAllItemToCheckedState;

    /// <summary>
    /// Raised after the checked items changed.
    /// </summary>
    public event Action? OnRenderRequired;

    /// <summary>
    /// The number of items checked one by one.
    /// </summary>
    public int SelectedItemsCount => _selectedItems.Count;

    /// <summary>
    /// Setting it, either way, drops the items checked one by one.
    /// </summary>
    public bool ForceAllItemToCheckedState
    {
        get => _forceAllItemToCheckedState;
        set
        {
            _forceAllItemToCheckedState = value;
            _selectedItems.Clear();
        }
    }

    public bool IsItemChecked(TItem item) => _forceAllItemToCheckedState || _selectedItems.Contains(item);

    /// <summary>
    /// Checked when every item under the group row is checked, Unchecked when none is (or the
    /// group has none), Indeterminate otherwise.
    /// </summary>
    public HexeTriStateValue GetHeaderRowCheckStatus(HexeDatatableRenderRow<TItem> row)
    {
        TItem[] rowItems = DatatableHelper.GetRowItems<TIdentifier, TItem>(row);
        int checkedCount = rowItems.Count(IsItemChecked);

        if (checkedCount == 0)
            return HexeTriStateValue.Unchecked;

        return checkedCount == rowItems.Length ? HexeTriStateValue.Checked : HexeTriStateValue.Indeterminate;
    }

    /// <summary>
    /// A copy of the items checked one by one.
    /// </summary>
    public HashSet<TItem> GetSelectedItems() => new(_selectedItems, IIdentificableEqualityComparer<TIdentifier, TItem>.Default);

    /// <summary>
    /// Makes the given items the checked ones; with <paramref name="all"/> the check of all items
    /// is dropped too, so SetSelection(null, true) clears the whole selection.
    /// </summary>
    public void SetSelection(IEnumerable<TItem>? items, bool all = false)
    {
        if (all)
            _forceAllItemToCheckedState = false;

        _selectedItems.Clear();

        if (items is not null)
            _selectedItems.UnionWith(items);

        OnRenderRequired?.Invoke();
    }

    public void ChangeItemCheckStatus(TItem item, bool isChecked)
    {
        if (isChecked)
            _selectedItems.Add(item);
        else
            _selectedItems.Remove(item);

        OnRenderRequired?.Invoke();
    }

    public void ChangeItemsCheckStatus(IEnumerable<TItem> items, bool isChecked)
    {
        if (isChecked)
            _selectedItems.UnionWith(items);
        else
            _selectedItems.ExceptWith(items);

        OnRenderRequired?.Invoke();
    }
}
