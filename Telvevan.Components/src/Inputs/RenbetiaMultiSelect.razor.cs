/*
 * Keeps a dropdown with several chosen items in step with its bound List<T>: _selectedItems holds
 * the items flagged as selected and Value holds their values. An incoming Value rebuilds the
 * selection from scratch. Picks, and items becoming hidden, add or remove one entry at a time and
 * report the same list instance through ValueChanged without awaiting it.
 */
using Telvevan.Common.Helpers;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Interops;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Telvevan.Components.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvevan.Components.Inputs;

public partial class RenbetiaMultiSelect<T> : HexeSelectBase<T, List<T>>
{
    public override string InputElementId { get; } = ComponentHelper.CreateUniqueId("inpssel");

    /// <summary>
    /// Entries follow the order of selection or of Value, so the first entry decides where the
    /// opened dropdown scrolls.
    /// </summary>
    private readonly List<HexeSelectItem<T>> _selectedItems = new List<HexeSelectItem<T>>();

    public RenbetiaMultiSelect(IClientApplicationConfiguration applicationConfiguration) : base(applicationConfiguration)
    {
    }

    protected override void OnDropdownVisibilityChange()
    {
        if (_popover.IsVisible)
        {
            if (_selectedItems.Count > 0)
            {
                HexeSelectItem<T> firstSelectedItem = _selectedItems[0];

                // The match is by reference, and FindIndex gives -1 if that item is no longer in
                // _items.
                _highlightedListItemIndex = _items.FindIndex(itemToCheck => itemToCheck == firstSelectedItem);
                HexeJsInterops.Dom.ScrollToElement(firstSelectedItem.ElementId, null, true, "auto", 0);
            }
        }
        else if (_selectedItems.Count == 0 && _items.Count > 0)
        {
            // Closing with nothing selected scrolls back to the first item, when there is one.
            HexeJsInterops.Dom.ScrollToElement(_items[0].ElementId, null, false, "auto", 0);
        }
    }

    protected override void UpdateSelectionByCurrentValue()
    {
        // Every earlier item is unflagged first, so items whose values have left Value don't stay
        // marked.
        _selectedItems.ForEach(item => item.SetSelected(false));
        _selectedItems.Clear();

        if (Value is null)
            return;

        foreach (T value in Value)
        {
            // Values with no matching item are skipped, so Value may hold entries that show no
            // selection.
            HexeSelectItem<T> newItem = _items.FirstOrDefault(item => EqualityComparer<T>.Default.Equals(item.Value, value));
            if (newItem != null)
            {
                newItem.SetSelected(true);
                _selectedItems.Add(newItem);
            }
        }
    }

    protected override void SetItemAsSelected(HexeSelectItem<T> item)
    {
        // This guard stops the same item being added twice, which would also append its value to
        // Value twice.
        if (_selectedItems.Contains(item))
            return;

        _selectedItems.Add(item);
        item.SetSelected(true);

        // The bound list is created on the first pick when it is null, and is then changed in
        // place.
        Value ??= new List<T>();
        Value.Add(item.Value);

        ValueChanged.InvokeAsync(Value).AndForget();
    }

    protected override void OnItemVisibilityChange(HexeSelectItem<T> item)
    {
        if (item.IsHidden && _selectedItems.Contains(item))
        {
            ToggleItemSelection(item, false);
        }

        if (_popover.IsVisible)
            StateHasChanged();
    }

    private void ToggleItemSelection(HexeSelectItem<T> item, bool? isSelected = null)
    {
        // A null argument flips the current state, while OnItemVisibilityChange passes false to
        // force removal.
        isSelected ??= !_selectedItems.Contains(item);

        if (isSelected.Value)
        {
            SetItemAsSelected(item);
        }
        else
        {
            _selectedItems.Remove(item);
            item.SetSelected(false);

            // List.Remove drops only the first equal value, and a null Value stays null, yet
            // ValueChanged still fires with it.
            Value?.Remove(item.Value);

            ValueChanged.InvokeAsync(Value).AndForget();
        }

        StateHasChanged();
    }
}
