/*
 * Keeps a single-choice dropdown in step with its bound T value by tracking the one flagged item
 * in _selectedItem. An incoming Value re-resolves that item only when it differs. A pick flags the
 * new item, reports its value through ValueChanged without awaiting it, and closes the dropdown.
 * When the selected item is hidden, the value is either cleared or moved to another item,
 * depending on whether T counts as nullable.
 */
using Telvevan.Common.Helpers;
using Telvevan.Components.Annotations;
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

[OptimizeSetParameters]
public partial class RenbetiaSelect<T> : HexeSelectBase<T, T>
{
    public override string InputElementId { get; } = ComponentHelper.CreateUniqueId("inpssel");
    protected readonly bool _isNullableType = ObjectHelper.IsNullableOrReferenceType(typeof(T));
    private HexeSelectItem<T> _selectedItem;

    public RenbetiaSelect(IClientApplicationConfiguration applicationConfiguration) : base(applicationConfiguration)
    {
    }

    /// <summary>
    /// The item content to display when no option is selected
    /// </summary>
    [Parameter]
    public RenderFragment NullItemContent { get; set; }

    protected override void OnDropdownVisibilityChange()
    {
        if (_popover.IsVisible)
        {
            if (_selectedItem != null)
            {
                _highlightedListItemIndex = _items.FindIndex(itemToCheck => itemToCheck == _selectedItem);
                HexeJsInterops.Dom.ScrollToElement(_selectedItem.ElementId, null, true, "auto", 0);
            }
        }
        else if (_selectedItem is null && _items.Count > 0)
        {
            // Closing with nothing selected scrolls back to the first item when at least
            // one item exists.
            HexeJsInterops.Dom.ScrollToElement(_items[0].ElementId, null, false, "auto", 0);
        }
    }

    protected override void UpdateSelectionByCurrentValue()
    {
        // Skipping when the value already matches avoids unflagging and reflagging the same item
        // on every parameter update.
        if (_selectedItem is not null && EqualityComparer<T>.Default.Equals(Value, _selectedItem.Value))
            return;

        _selectedItem?.SetSelected(false);
        _selectedItem = null;

        // A null Value is looked up only when T counts as nullable, so it can then match an item
        // whose value is null.
        if (Value is not null || _isNullableType)
        {
            _selectedItem = _items.Where(item => EqualityComparer<T>.Default.Equals(item.Value, Value)).FirstOrDefault();
            _selectedItem?.SetSelected(true);
        }
    }

    protected override void SetItemAsSelected(HexeSelectItem<T> item)
    {
        // Choosing an item with the current value only closes the dropdown and raises no
        // ValueChanged. Equality is by value, so a different item with an equal value also counts.
        if (_selectedItem is not null && EqualityComparer<T>.Default.Equals(_selectedItem.Value, item.Value))
        {
            ToggleDropdown(false);
            return;
        }

        _selectedItem?.SetSelected(false);
        item.SetSelected(true);

        _selectedItem = item;

        ValueChanged.InvokeAsync(item.Value).AndForget();
        ToggleDropdown(false);
    }

    protected override void OnItemVisibilityChange(HexeSelectItem<T> item)
    {
        if (item.IsHidden && item == _selectedItem)
        {
            if (_isNullableType)
            {
                _selectedItem = null;
                // Reporting default(T) clears the bound value along with the selection.
                ValueChanged.InvokeAsync(default(T)).AndForget();
            }
            else
            {
                // With no null state to fall back on, a replacement item is taken from the index
                // ComponentHelper returns, and its value is reported instead.
                int indexToSelect = ComponentHelper.FindItemIndexToHighlight(1, _items, null, -1);
                _selectedItem = _items[indexToSelect];

                ValueChanged.InvokeAsync(_selectedItem.Value).AndForget();
            }
        }

        // The component redraws here only while the popover is visible.
        if (_popover.IsVisible)
            StateHasChanged();
    }
}
