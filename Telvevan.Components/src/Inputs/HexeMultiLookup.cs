/*
 * Renders a lookup that holds several values: chosen items appear as chips in front of a text box
 * that searches for more, and a side panel offers a larger list to pick from. A single chip
 * highlight, stored in _selectedItemSelectionIndex, is moved by OnInputKeyDown and
 * SetSelectedItem. A null index means the caret is in the text box, and focus, blur and typing all
 * reset it to null. New choices come in through OnItemSelected or OpenSidenavLookupAsync and are
 * reported through ValueChanged. FilterSearchResults hides items that are already chosen.
 * BuildRenderTree reads the same index to decide which trailing button to show.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Telvevan.Common.Models;
using Telvevan.Components.Buttons;
using Telvevan.Components.Helpers;
using Telvevan.Components.Tooltips;
using Telvevan.Components.Extensions;
using Telvevan.Components.Icons;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Services.Sidenav;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Diagnostics.CodeAnalysis;
using Telvevan.Components.Datatable;
using System.Threading.Tasks;
using Telvevan.Components.Resources;

#endregion

namespace Telvevan.Components.Inputs;

/// <summary>
/// The DynamicallyAccessedMembers attribute keeps every member of TLookupSidenavContentComponent
/// from being trimmed, because that type is only passed on as a generic argument to the side panel
/// service.
/// </summary>
public class HexeMultiLookup<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TLookupSidenavContentComponent, TLookupItem, TFilters, TIdentifier>
    : HexeLookupComponentBase<TLookupItem, List<TLookupItem>, TFilters, TIdentifier, HexeLookupOptions<TLookupItem, TFilters>>
    where TLookupSidenavContentComponent : HexeMultiLookupSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier>
    where TLookupItem : class, ILookupItem<TIdentifier>
    where TFilters : IFuzzySearchFilter, new()
{
    /// <summary>
    /// Position in Value of the highlighted chip, or null when no chip is highlighted and keys act
    /// on the text box. The key handlers keep it below Value.Count.
    /// </summary>
    private int? _selectedItemSelectionIndex;
    private readonly IHexeSidenavLookupService _lookupSidenav;

    public HexeMultiLookup(
        IClientApplicationConfiguration applicationConfiguration,
        IStringLocalizer<Translations> stringLocalizer,
        HexeNavigationService navigationService,
        WebServerHttpClient httpClient,
        IHexeHotKeysService hotKeysService,
        IHexeSidenavLookupService lookupSidenav)
        : base(applicationConfiguration, stringLocalizer, navigationService, httpClient, hotKeysService)
    {
        // A fixed prefix plus a unique suffix, so several lookups on one page get distinct ids.
        // The container's ChildInputId and the input's id both use it.
        InputElementId = ComponentHelper.CreateUniqueId("inpmlkp");
        _lookupSidenav = lookupSidenav;
    }

    public override string InputElementId { get; }

    /// <summary>
    /// Runs after each added item and empties the fuzzy search text, so the next search does not
    /// reuse the text just used.
    /// </summary>
    protected internal override void OnValueChanged()
    {
        if (Options.Filters is IFuzzySearchFilter filters)
            filters.SearchText = null;
    }

    /// <summary>
    /// Typing puts the user back in the text box, so any chip highlight is dropped and a render is
    /// forced to clear it. Always returns false, whatever the base call returned.
    /// </summary>
    protected internal override bool OnInputTextChange()
    {
        base.OnInputTextChange();

        if (_selectedItemSelectionIndex != null)
        {
            _selectedItemSelectionIndex = null;
            RequireRender();
            StateHasChanged();
        }

        return false;
    }

    /// <summary>
    /// Appends rather than replaces, creating the list on first use. The same list instance is then
    /// passed to ValueChanged. The search text is emptied so the box is ready for the next entry.
    /// </summary>
    protected internal override void OnItemSelected(TLookupItem item)
    {
        Value ??= [];
        Value.Add(item);
        ValueChanged.InvokeAsync(Value).AndForget();

        // reset input (search) text
        _inputText = null;
        InputTextChanged.InvokeAsync(_inputText).AndForget();

        OnValueChanged();
    }

    /// <summary>
    /// Closes the dropdown even when the field cannot be edited. A positive panel result goes only
    /// to ValueChanged, so Value changes only when the parent passes the new list back. Focus
    /// returns to the input once the panel closes.
    /// </summary>
    private async Task OpenSidenavLookupAsync()
    {
        ToggleDropdown(false);

        if (Disabled || IsReadOnly)
            return;

        var sidenavResult = await _lookupSidenav.ShowMultiLookupAsync<TLookupSidenavContentComponent, TLookupItem, TFilters, TIdentifier>(Options, Value);

        if (sidenavResult.Kind == HexeSidenavResultKind.Positive)
            ValueChanged.InvokeAsync(sidenavResult.Data).AndForget();

        Focus();
    }

    /// <summary>
    /// Drops results whose Id is already among the chosen items, so search cannot add an item
    /// twice. Example: chosen Ids {3, 7} and results {3, 5, 7} leave only 5.
    /// </summary>
    protected internal override TLookupItem[] FilterSearchResults(TLookupItem[] searchResults)
    {
        if (Value == null)
            return searchResults;

        return searchResults.Where(searchResult => !Value.Select(lookupItem => lookupItem.Id).Contains(searchResult.Id)).ToArray();
    }

    /// <summary>
    /// Acts only when the base handler did not consume the key, and only while the popover is
    /// hidden, so arrow keys still move through open results. Returns true when the key was handled
    /// here.
    /// </summary>
    protected internal override bool OnInputKeyDown(KeyboardEventArgs args)
    {
        if (!base.OnInputKeyDown(args))
        {
            if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveLeft.KeyEventValue && _popover.IsVisible == false)
            {
                _preventDefault = true;

                // With no selection and no chips there is nothing to move to. Left at the start of
                // the text then has no effect beyond preventing the default.
                if (_selectedItemSelectionIndex == null && Value is not { Count: > 0 })
                    return false;

                // Coming from the text box, the last chip (the one next to the caret) is
                // highlighted. Value is non-null here because of the check above.
                if (_selectedItemSelectionIndex == null)
                    _selectedItemSelectionIndex = Value!.Count - 1;
                else
                {
                    // Moving left from the first chip stays on it: 0 minus 1 gives -1, which is
                    // clamped back to 0.
                    _selectedItemSelectionIndex -= 1;

                    if (_selectedItemSelectionIndex < 0)
                        _selectedItemSelectionIndex = 0;
                }

                // Moving onto a chip empties the search text, both locally and for any bound
                // parent.
                if (_selectedItemSelectionIndex != null)
                {
                    InputText = null;
                    InputTextChanged.InvokeAsync(null).AndForget();
                }

                return true;
            }

            if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveRight.KeyEventValue && _popover.IsVisible == false)
            {
                _preventDefault = true;

                // With no chip highlighted there is nothing to move, so the key is reported as not
                // handled.
                if (_selectedItemSelectionIndex == null)
                    return false;

                // Moving right past the last chip returns to the text box. With 3 chips, index 2
                // becomes 3, which reaches Count and resets to null.
                _selectedItemSelectionIndex += 1;

                if (Value != null && _selectedItemSelectionIndex >= Value.Count)
                    _selectedItemSelectionIndex = null;

                return true;
            }

            // Removes the highlighted chip in place and reports the same list. The index then
            // points at the chip that took its place. If the removed chip was the last one, the
            // index moves back: removing index 2 of 3 gives 1, and removing the only chip gives
            // null.
            if (args.Key == _applicationConfiguration.DefaultHotKeys.Delete.KeyEventValue && _popover.IsVisible == false && _selectedItemSelectionIndex != null)
            {
                Value!.RemoveAt(_selectedItemSelectionIndex.Value);
                ValueChanged.InvokeAsync(Value).AndForget();

                if (_selectedItemSelectionIndex.Value >= Value!.Count)
                    _selectedItemSelectionIndex = Value!.Count > 0 ? Value!.Count - 1 : null;

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Waits 100 ms, then clears the highlight only if the field has not regained focus in that
    /// time.
    /// </summary>
    protected internal override async Task OnBlurAsync()
    {
        await Task.Delay(100);

        if (!_hasFocus)
        {
            _selectedItemSelectionIndex = null;
            RequireRender();
            StateHasChanged();
        }

        return;
    }

    /// <summary>
    /// Focusing the input returns the user to the text box, so the chip highlight is cleared.
    /// </summary>
    protected internal override void OnFocus()
    {
        Focus();
        _selectedItemSelectionIndex = null;
        RequireRender();
        StateHasChanged();
    }

    /// <summary>
    /// A click on a chip focuses the input and highlights that chip, so the arrow and delete keys
    /// then act on it.
    /// </summary>
    private void SetSelectedItem(int index)
    {
        Focus();
        _selectedItemSelectionIndex = index;
        RequireRender();
        StateHasChanged();
    }

    protected void GoToEditEntity(TLookupItem item)
    {
        _navigationService.NavigateTo(Options.GetEditEntityRoute(item));
    }

    /// <summary>
    /// With DisableEditCreateEntity set, the search button shows whenever the field is editable.
    /// Otherwise it shows unless a chip is highlighted, and in that case BuildRenderTree shows the
    /// view button for that chip instead.
    /// </summary>
    private bool IsOpenLookupSidenavContentVisible()
    {
        if (Options?.DisableEditCreateEntity == true)
            return Disabled == false && IsReadOnly == false;

        return Value == null
            || _selectedItemSelectionIndex == null;
    }

    /// <summary>
    /// Sequence numbers are fixed per call site, as Blazor diffing expects, so every chip in the
    /// loop reuses 14 to 19.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HexeInputContainer>(0);
        builder.AddComponentParameter(1, "ChildInputId", InputElementId);
        builder.AddComponentParameter(2, "Class", "hexe-lookup multiselection " + Class);
        builder.AddComponentParameter(3, "Style", Style);
        builder.AddComponentParameter(4, "Disabled", Disabled);
        builder.AddComponentParameter(5, "IsReadOnly", IsReadOnly);
        builder.AddComponentParameter(6, "Label", Label);
        builder.AddComponentParameter(7, "HelperText", HelperText);
        builder.AddComponentParameter(8, "FieldIdentifier", FieldIdentifier);
        builder.AddComponentParameter(9, "IsMandatory", IsMandatory);
        builder.AddComponentParameter(10, "OnLabelClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(OpenSidenavLookupAsync)));
        builder.AddAttribute(11, "ChildContent", new RenderFragment(contentBuilder =>
        {
            contentBuilder.OpenElement(12, "div");
            contentBuilder.AddAttribute(13, "class", "d-flex flex-row flex-wrap flex-1");

            if (Value != null)
            {
                for (var i = 0; i < Value.Count; i++)
                {
                    // Copies the loop variable, because a for loop shares one variable across
                    // iterations and the click lambda would otherwise see its final value.
                    var scopedIndex = i;
                    var isSelected = _selectedItemSelectionIndex == i;

                    contentBuilder.OpenElement(14, "div");
                    contentBuilder.AddAttribute(15, "class", "hexe-lookup-item " + (isSelected ? "selected" : null));
                    contentBuilder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler(() => SetSelectedItem(scopedIndex))));
                    contentBuilder.OpenElement(17, "span");
                    contentBuilder.AddAttribute(18, "class", "hexe-typography-ellipsis");
                    contentBuilder.AddContent(19, ToStringFunc(Value[i]));
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();
                }
            }

            contentBuilder.OpenElement(20, "input");
            contentBuilder.AddAttribute(21, "id", InputElementId);
            contentBuilder.AddAttribute(22, "type", "text");
            contentBuilder.AddAttribute(23, "class", "hexe-input-root");
            // The placeholder is hidden as soon as any chip is shown.
            contentBuilder.AddAttribute(24, "placeholder", Value is { Count: > 0 } ? null : Placeholder);
            contentBuilder.AddAttribute(25, "disabled", Disabled);
            contentBuilder.AddAttribute(26, "readonly", IsReadOnly);
            contentBuilder.AddAttribute(27, "tabindex", TabIndex);
            contentBuilder.AddAttribute(28, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, EventHelper.AsNonRenderingEventHandler<FocusEventArgs>(OnFocusInternal)));
            contentBuilder.AddAttribute(29, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, EventHelper.AsNonRenderingEventHandler<FocusEventArgs>(OnBlurInternalAsync)));
            contentBuilder.AddAttribute(30, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnInputKeyDownInternal));
            // Whether the browser default for keydown is suppressed depends on _preventDefault as
            // it stood when this tree was built.
            contentBuilder.AddEventPreventDefaultAttribute(31, "onkeydown", _preventDefault);
            contentBuilder.AddAttribute(32, "value", BindConverter.FormatValue(_inputText));
            // Each input event stores the new text in _inputText before the change handler runs,
            // so the handler sees the updated text.
            contentBuilder.AddAttribute(33, "oninput", EventCallback.Factory.CreateBinder(this, (string? value) =>
            {
                _inputText = value;
                OnInputTextChangeInternal();
            }, _inputText));
            contentBuilder.SetUpdatesAttributeName("value");
            contentBuilder.CloseElement();
            contentBuilder.CloseElement();

            if (IsOpenLookupSidenavContentVisible())
            {
                contentBuilder.OpenComponent<HexeTooltip>(34);
                contentBuilder.AddComponentParameter(35, "Text", _stringLocalizer["ShowLookup"].Value);
                contentBuilder.AddAttribute(36, "ChildContent", new RenderFragment(tooltipBuilder =>
                {
                    tooltipBuilder.OpenComponent<HexeIconButton>(37);
                    tooltipBuilder.AddComponentParameter(38, "Class", "hexe-input-additional-icon-button");
                    tooltipBuilder.AddComponentParameter(39, "Icon", new HexeIconName(HexeWellKnownIconType.Search));
                    tooltipBuilder.AddComponentParameter(40, "Disabled", Disabled || IsReadOnly);
                    tooltipBuilder.AddComponentParameter(41, "TabIndex", (int?)-1);
                    tooltipBuilder.AddComponentParameter(42, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(OpenSidenavLookupAsync)));
                    tooltipBuilder.CloseComponent();
                }));
                contentBuilder.CloseComponent();
            }
            else if (Value != null && _selectedItemSelectionIndex != null)
            {
                contentBuilder.OpenComponent<HexeTooltip>(43);
                contentBuilder.AddComponentParameter(44, "Text", _stringLocalizer["View"].Value);
                contentBuilder.AddAttribute(45, "ChildContent", new RenderFragment(tooltipBuilder =>
                {
                    tooltipBuilder.OpenComponent<HexeIconButton>(46);
                    tooltipBuilder.AddComponentParameter(47, "Class", "hexe-input-additional-icon-button");
                    tooltipBuilder.AddComponentParameter(48, "Icon", new HexeIconName(HexeWellKnownIconType.Visibility));
                    // Value and the highlight index are read at click time, not at render time.
                    tooltipBuilder.AddComponentParameter(49, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => GoToEditEntity(Value[_selectedItemSelectionIndex.Value]))));
                    tooltipBuilder.AddComponentParameter(50, "TabIndex", (int?)-1);
                    tooltipBuilder.CloseComponent();
                }));
                contentBuilder.CloseComponent();
            }

            contentBuilder.AddContent(51, RenderLoader);
        }));
        builder.AddComponentReferenceCapture(52, value => _inputContainerRef = (HexeInputContainer)value);
        builder.CloseComponent();
        // The dropdown is rendered after the container as a sibling, not inside it.
        builder.AddContent(54, RenderDropdown);
    }
}
