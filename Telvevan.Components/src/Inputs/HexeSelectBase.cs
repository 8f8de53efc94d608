using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Interops;
using Telvevan.Components.Popovers;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.Inputs;

/// <summary>
/// An abstract base class for selectors like <see cref="HexeAutocomplete{TValue}"/> and <see cref="HexeSelect{TValue}"/>.
/// This class is used internally and not intended to be used directly.
/// </summary>
/// <typeparam name="TItem">The item type in the collection being selected from</typeparam>
/// <typeparam name="TValue">The type of value represented by this select</typeparam>
[OptimizeSetParameters]
public abstract class HexeSelectBase<TItem, TValue> : HexeInputComponentBase<TValue>, IHexeBaseSelect<TItem>
{
    #region Members

    /// <summary>
    /// Registered option items in registration order. Indexes in this list are what
    /// _highlightedListItemIndex refers to, and the popover renders the items in this order.
    /// </summary>
    protected readonly List<HexeSelectItem<TItem>> _items = [];
    private const string DROPDOWN_ICON_BASE_CLASS = "select-expansion-icon";
    private string _dropdownIconClass = DROPDOWN_ICON_BASE_CLASS;

    protected HexePopover? _popover;
    /// <summary>
    /// Position in _items of the highlighted item, or null when none is highlighted. RemoveItem
    /// shifts it, and closing the dropdown clears it.
    /// </summary>
    protected int? _highlightedListItemIndex = null;

    /// <summary>
    /// Set by each keydown that OnInputKeyDown handles, and written into the input's preventDefault
    /// attribute on the next render.
    /// </summary>
    private bool _preventDefault = false;
    /// <summary>
    /// SetParametersAndTrackChanges clears it, and it is set back to true only after
    /// base.SetParametersAsync finishes, so change tracking stays off while the base applies the
    /// parameters.
    /// </summary>
    private bool _trackParameterChanges = true;
    /// <summary>
    /// Raised whenever AddItem or RemoveItem changes _items. OnAfterRender consumes it to resync
    /// the selection with the current value.
    /// </summary>
    private bool _selectItemsChanged = false;

    private readonly IClientApplicationConfiguration _applicationConfiguration;

    #endregion

    #region Construction

    /// <summary>
    /// Checks the generic pairing once per instance and throws InvalidCastException on a mismatch.
    /// For example, TItem int with TValue int passes, and TValue List&lt;int&gt; passes because its
    /// first generic argument is int. TValue int[] fails, because an array type has no generic
    /// arguments. String is treated as a scalar, so TValue string needs TItem string.
    /// </summary>
    public HexeSelectBase(IClientApplicationConfiguration applicationConfiguration)
    {
        _applicationConfiguration = applicationConfiguration;

        Type itemType = typeof(TItem);
        Type valueType = typeof(TValue);

        bool thereIsMismatch = false;  // flags a mismatch between TItem and TValue

        // is generic type TValue is a collection type? then compare TItem against its generic types
        if (valueType.IsAssignableTo(typeof(IEnumerable)) && valueType != typeof(string))
        {
            // Only the first generic argument is compared. For Dictionary<int, string> that is
            // int, so TItem int is accepted.
            Type[] genericArguments = valueType.GetGenericArguments();

            // as TValue is a generic type, TItem must have the same type too
            if (genericArguments.Length == 0) thereIsMismatch = true;
            else valueType = genericArguments.FirstOrDefault()!;  // only continue the below check with the first generic argument (others are ignored, but this won't be a problem, as types match each other by this check only)
        }

        if (itemType != valueType) thereIsMismatch = true; // final check

        // is there a mismatch between TItem and TValue?
        if (thereIsMismatch)
        {
            throw new InvalidCastException($"{nameof(TItem)} and {nameof(TValue)} must be of the same type OR value could be an IEnumerable<{nameof(TItem)}>. Other combinations aren't allowed.");
        }
    }

    #endregion

    #region Implementation (IHexeBaseSelect)

    /// <summary>
    /// Rejects a second item whose Value equals an existing one under the default comparer. The
    /// returned element id is built from the count before adding, so the third item added gets
    /// "&lt;InputElementId&gt;-item-2".
    /// </summary>
    string IHexeBaseSelect<TItem>.AddItem(HexeSelectItem<TItem> item)
    {
        if (_items.Any(existingItem => EqualityComparer<TItem>.Default.Equals(existingItem.Value, item.Value)))
            throw new InvalidDataException($"Found duplicated select item with value '{item.Value}'");

        string itemElementId = $"{InputElementId}-item-{_items.Count}";

        _items.Add(item);
        _selectItemsChanged = true;

        return itemElementId;
    }

    /// <summary>
    /// Items that were never registered are ignored. Removing the highlighted item clears the
    /// highlight, and removing an earlier item moves the index down by one: with the highlight at 3
    /// and a removal at 1 it becomes 2, so it still points at the same item.
    /// </summary>
    void IHexeBaseSelect<TItem>.RemoveItem(HexeSelectItem<TItem> item)
    {
        if (_items.FirstOrDefault(itemToCheck => itemToCheck == item) is null) return;

        int removedIndex = _items.FindIndex(itemToCheck => itemToCheck == item);
        _items.Remove(item);
        if (_highlightedListItemIndex == removedIndex) _highlightedListItemIndex = null;
        else if (_highlightedListItemIndex > removedIndex) _highlightedListItemIndex--;
        _selectItemsChanged = true;
    }

    /// <summary>
    /// Passes the item's visibility change on to the derived class.
    /// </summary>
    void IHexeBaseSelect<TItem>.OnItemVisibilityChange(HexeSelectItem<TItem> item)
    {
        OnItemVisibilityChange(item);
    }

    #endregion

    #region Rendering events

    /// <summary>
    /// The base result is computed but not used, so the component renders every time a render is
    /// requested.
    /// </summary>
    protected override bool ShouldRender()
    {
        base.ShouldRender();
        return true;
    }

    /// <summary>
    /// Items register while the child content renders, so the current value can only be matched to
    /// items after a render. The flag is cleared before StateHasChanged, so the extra render
    /// repeats this step only if the list changed again.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);

        if (_selectItemsChanged)
        {
            _selectItemsChanged = false;

            UpdateSelectionByCurrentValue();
            StateHasChanged();
        }
    }

    #endregion

    #region Implementation (HexeInputComponentBase)

    /// <summary>
    /// Every value change re-runs the derived class's matching of the value to items.
    /// </summary>
    protected internal override void OnValueChanged()
    {
        UpdateSelectionByCurrentValue();
    }

    #endregion

    #region Item / list rendering

    [Parameter]
    [EditorRequired] public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Derived classes supply the markup of the closed field and of each option. The popover calls
    /// RenderItem with a null-forgiving operator, so a derived class whose items are rendered must
    /// override it.
    /// </summary>
    protected virtual RenderFragment? RenderSelection => null;
    protected virtual RenderFragment<HexeSelectItem<TItem>>? RenderItem => null;

    /// <summary>
    /// An item not found in _items gets null as its index but is still flagged as highlighted. All
    /// items lose their flag first, so at most one stays marked.
    /// </summary>
    protected void SetItemAsHighlighted(HexeSelectItem<TItem> item)
    {
        int index = _items.FindIndex(itemToCheck => itemToCheck == item);
        _highlightedListItemIndex = index < 0 ? null : index;

        _items.ForEach(item => item.SetHightlighted(false));
        item.SetHightlighted(true);
        StateHasChanged();
    }

    #endregion

    #region Dropdown

    /// <summary>
    /// With forceOpen null the dropdown flips its current state, and if it is already in the
    /// requested state nothing happens. It dereferences _popover, which BuildRenderTree captures,
    /// so it needs a completed first render. Closing also drops every highlight, so reopening
    /// starts with none.
    /// </summary>
    protected void ToggleDropdown(bool? forceOpen = null)
    {
        if (Disabled || IsReadOnly) return;

        bool open = forceOpen ?? !_popover!.IsVisible;
        if (_popover!.IsVisible == open) return;

        if (open)
        {
            _popover!.Toggle(true);
        }
        else
        {
            _popover!.Toggle(false);
            _highlightedListItemIndex = null;

            _items.ForEach(item => item.SetHightlighted(false)); // remove hightlights, if any
        }

        UpdateDropdownIconClass();
        StateHasChanged();
    }

    protected virtual void OnDropdownVisibilityChange()
    {
    }

    /// <summary>
    /// Only opens the dropdown, never closes it, and focuses the hidden input so the keyboard
    /// handler receives keys.
    /// </summary>
    private void OnClick(MouseEventArgs _)
    {
        if (Disabled || IsReadOnly) return;

        ToggleDropdown(true);
        Focus();
    }

    /// <summary>
    /// Keys are matched against the application's configured hot keys. Confirm or Toggle opens a
    /// closed dropdown, or selects the highlighted item when it is open. NavigateNext, MoveDown,
    /// MoveUp and Close act only while the popover is visible. Each handled key sets
    /// _preventDefault, and the StateHasChanged at the end runs even when no key matched.
    /// </summary>
    private void OnInputKeyDown(KeyboardEventArgs args)
    {
        _preventDefault = false;

        if (!Disabled && !IsReadOnly)
        {
            if (args.Key == _applicationConfiguration.DefaultHotKeys.Confirm.KeyEventValue || args.Key == _applicationConfiguration.DefaultHotKeys.Toggle.KeyEventValue)
            {
                _preventDefault = true;

                if (!_popover!.IsVisible) ToggleDropdown(true);
                else SetCurrentHighlightedItemAsSelected();
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.NavigateNext.KeyEventValue && _popover!.IsVisible)
            {
                _preventDefault = true;

                SetCurrentHighlightedItemAsSelected();
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveDown.KeyEventValue && _popover!.IsVisible)
            {
                _preventDefault = true;

                HighlightNextItem(1);
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveUp.KeyEventValue && _popover!.IsVisible)
            {
                _preventDefault = true;

                HighlightNextItem(-1);
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.Close.KeyEventValue && _popover!.IsVisible)
            {
                _preventDefault = true;

                ToggleDropdown(false);
            }
        }

        StateHasChanged();
    }

    /// <summary>
    /// The target index comes from ComponentHelper.FindItemIndexToHighlight. The old item's flag is
    /// cleared and the new one's set, then the browser scrolls to the new item's element using the
    /// id that AddItem returned.
    /// </summary>
    private void HighlightNextItem(int increment)
    {
        if (_items is null || _items.Count == 0) return;

        // decide the new value to highlight
        int newItemToHighLightIndex = ComponentHelper.FindItemIndexToHighlight(increment, _items, null, _highlightedListItemIndex);

        // remove hightlight from the old one
        if (_highlightedListItemIndex.HasValue) _items[_highlightedListItemIndex.Value].SetHightlighted(false);

        // set highlight to the new value
        _items[newItemToHighLightIndex].SetHightlighted(true);        
        _highlightedListItemIndex = newItemToHighLightIndex;

        HexeJsInterops.Dom.ScrollToElement(_items[newItemToHighLightIndex].ElementId);

        StateHasChanged();
    }

    /// <summary>
    /// Confirming with nothing highlighted just closes the dropdown. Otherwise the derived class
    /// decides what selecting the item means.
    /// </summary>
    private void SetCurrentHighlightedItemAsSelected()
    {
        if (_highlightedListItemIndex is null)
        {
            ToggleDropdown(false);
            return;
        }

        SetItemAsSelected(_items[_highlightedListItemIndex.Value]);    
    }

    #endregion

    #region Abstractions

    protected abstract void OnItemVisibilityChange(HexeSelectItem<TItem> item);
    protected abstract void UpdateSelectionByCurrentValue();
    protected abstract void SetItemAsSelected(HexeSelectItem<TItem> item);

    #endregion

    #region Utilities

    /// <summary>
    /// Adds "expanded" to the icon class while the popover is visible, and falls back to the base
    /// class otherwise, including before the popover reference exists.
    /// </summary>
    private void UpdateDropdownIconClass()
    {
        if (_popover?.IsVisible ?? false) _dropdownIconClass = "select-expansion-icon expanded";
        else _dropdownIconClass = DROPDOWN_ICON_BASE_CLASS; // reset
    }

    /// <summary>
    /// Runs as the popover's visibility callback. Yielding first lets the current call return
    /// before IsVisible is read for the icon class and the derived hook runs. A render is then
    /// requested explicitly.
    /// </summary>
    private async Task OnDropdownVisibilityChangeInternalAsync()
    {
        await Task.Yield();

        UpdateDropdownIconClass();
        OnDropdownVisibilityChange();
        StateHasChanged();
    }

    #endregion

    #region Layout

    /// <summary>
    /// The field is a zero-size input that takes focus, tab order and key events, placed next to a
    /// visible div that shows the selection and the arrow icon. Both click handlers open the
    /// dropdown. The popover is anchored to the div through its "-select" id and matches its width.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        RenderFragment inputContent = inputBuilder =>
        {
            inputBuilder.OpenElement(10, "input");
            inputBuilder.AddAttribute(11, "id", InputElementId);
            // Keeps the input focusable while it stays invisible.
            inputBuilder.AddAttribute(12, "style", "width:0px; height:0px; opacity:0; overflow:hidden;");
            inputBuilder.AddAttribute(13, "disabled", Disabled);
            inputBuilder.AddAttribute(14, "readonly", IsReadOnly);
            inputBuilder.AddAttribute(15, "tabindex", TabIndex);
            inputBuilder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler<MouseEventArgs>(OnClick)));
            inputBuilder.AddAttribute(17, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, EventHelper.AsNonRenderingEventHandler<KeyboardEventArgs>(OnInputKeyDown)));
            inputBuilder.AddEventPreventDefaultAttribute(18, "onkeydown", _preventDefault);
            inputBuilder.CloseElement();
            inputBuilder.AddMarkupContent(19, "\r\n\r\n    ");
            inputBuilder.OpenElement(20, "div");
            inputBuilder.AddAttribute(21, "id", InputElementId + "-select");
            inputBuilder.AddAttribute(22, "class", "hexe-select hexe-input-root");
            inputBuilder.AddAttribute(23, "style", !Disabled && !IsReadOnly ? "cursor:pointer;" : null);
            inputBuilder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler<MouseEventArgs>(OnClick)));
            inputBuilder.AddContent(25, RenderSelection);

            // The arrow icon is left out when the field cannot be opened.
            if (!Disabled && !IsReadOnly)
            {
                inputBuilder.OpenComponent<HexeIcon>(26);
                inputBuilder.AddComponentParameter(27, "Class", _dropdownIconClass);
                inputBuilder.AddComponentParameter(28, "Icon", new HexeIconName(HexeWellKnownIconType.ArrowDropDown));
                inputBuilder.CloseComponent();
            }

            inputBuilder.CloseElement();
        };

        RenderFragment popoverContent = popoverBuilder =>
        {
            popoverBuilder.OpenElement(37, "div");
            // Caps the list height so that long lists scroll inside the popover.
            popoverBuilder.AddAttribute(38, "style", "max-height:290px; overflow:hidden auto;");

            foreach (HexeSelectItem<TItem> item in _items)
            {
                // Hidden items are skipped, not removed, so indexes into _items stay stable.
                if (!item.IsHidden) popoverBuilder.AddContent(39, RenderItem!(item));
            }

            popoverBuilder.CloseElement();
        };

        builder.OpenComponent<HexeInputContainer>(0);
        builder.AddComponentParameter(1, "ChildInputId", InputElementId);
        builder.AddComponentParameter(2, "Class", Class);
        builder.AddComponentParameter(3, "Style", Style);
        builder.AddComponentParameter(4, "Disabled", Disabled);
        builder.AddComponentParameter(5, "Label", Label);
        builder.AddComponentParameter(6, "HelperText", HelperText);
        builder.AddComponentParameter(7, "FieldIdentifier", FieldIdentifier);
        builder.AddComponentParameter(8, "IsMandatory", IsMandatory);
        builder.AddAttribute(9, "ChildContent", inputContent);
        builder.AddComponentReferenceCapture(29, value => _inputContainerRef = (HexeInputContainer)value);
        builder.CloseComponent();

        builder.AddMarkupContent(30, "\r\n\r\n");

        builder.OpenComponent<HexePopover>(31);
        builder.AddComponentParameter(32, "ReferenceElementId", InputElementId + "-select");
        builder.AddComponentParameter(33, "SameWidthAsReference", true);
        builder.AddComponentParameter(34, "OnVisibilityChange", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(OnDropdownVisibilityChangeInternalAsync)));
        builder.AddComponentParameter(35, "Class", "hexe-elevation-3");
        builder.AddAttribute(36, "Content", popoverContent);
        // ToggleDropdown and the key handler reach the popover through this captured reference.
        builder.AddComponentReferenceCapture(40, value => _popover = (HexePopover)value);
        builder.CloseComponent();
    }

    #endregion

    #region Set parameters wrapper related

    /// <summary>
    /// When tracking is on, parameters are first applied and compared by
    /// SetParametersAndTrackChanges. A render is required before initialization or when any
    /// render-relevant value changed, and change observers start before the base class runs. If the
    /// combined observer task already ran to completion or was canceled, nothing more happens. A
    /// pending or faulted one is awaited here, so a fault is rethrown, and a render follows
    /// completion.
    /// </summary>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task>? invokeObserveParameterChangeMethodsTasks = null;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object>> changes = null!;
            int renderRelevantChangeCount = 0;

            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);

            if (!IsInitialized || renderRelevantChangeCount > 0) RequireRender();

            InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
        }

        await base.SetParametersAsync(parameters);

        _trackParameterChanges = true;

        if (invokeObserveParameterChangeMethodsTasks is not null)
        {
            Task allTasks = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);

            if (allTasks.Status is not (TaskStatus.RanToCompletion or TaskStatus.Canceled))
            {
                await allTasks;
                StateHasChanged();
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>> changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        // Each level of the class hierarchy gets its own key in changes. A null previousIndex
        // gives 0 here, 0 gives 1, and this index is passed to the base call as its previousIndex.
        int index = (previousIndex + 1) ?? default;

        _trackParameterChanges = false;
        base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, index);

        Dictionary<string, object>? localChanges = null;
        foreach (var parameter in parameters)
        {
            switch (parameter.Name)
            {
                case "ChildContent":
                {
                    var typedParameterValue = (RenderFragment)parameter.Value;
                    // A null replaced by null is not a change. Otherwise the fragments are
                    // compared by Equals, and a different one replaces the old value. The previous
                    // value is recorded under "ChildContent" and counts as a render-relevant
                    // change.
                    if (ChildContent is not null || parameter.Value is not null)
                    {
                        if (ChildContent is null || !ChildContent.Equals(parameter.Value))
                        {
                            var previousParameterValue = ChildContent;
                            ChildContent = typedParameterValue;
                            (localChanges ??= [])["ChildContent"] = previousParameterValue!;
                            renderRelevantChangeCount++;
                        }
                    }

                    break;
                }
            }
        }

        // This level's changes are stored only if there are any, and the outer dictionary is
        // created on first use.
        if (localChanges is not null) (changes ??= [])[index] = localChanges;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>> changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
    {
        // Uses the same index step as SetParametersAndTrackChanges, so both walk the hierarchy
        // levels in the same way. This class adds no observer methods of its own.
        int index = (previousIndex + 1) ?? default;

        base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, index);
    }

    #endregion
}
