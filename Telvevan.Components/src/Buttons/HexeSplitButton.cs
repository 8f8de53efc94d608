/*
 * Renders a button whose main face runs the click callback of the currently selected item, next to
 * a dropdown that lists every registered item. Child items reach this instance through a cascading
 * value and register or unregister themselves, which raises a flag. After the next render, the
 * selection is recomputed and the component renders again. The item last picked from the dropdown
 * is written to local storage under a key built from Name. That stored id is read back before
 * initialization, so the same item is reselected once it registers. While a loading state is
 * active, clicks do nothing and a skeleton or a progress circle is shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Telvevan.Common.Extensions;
using Telvevan.Components.Annotations;
using Telvevan.Components.DropdownMenus;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Progress;
using Telvevan.Components.Services.Storage;
using Telvevan.Components.Skeleton;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.Buttons;

[OptimizeSetParameters]
public partial class HexeSplitButton : HexeButtonComponentBase
{
    /// <summary>
    /// Id read from local storage that is waiting to be matched to an item. It is reset to 0 once
    /// the matching item is selected, so a stored choice is applied only once.
    /// </summary>
    private short _lastUsedItemId;
    private HexeSplitButtonItem _currentItem;
    private readonly List<HexeSplitButtonItem> _itemDefinitions;
    private readonly RenbetiaLocalStorageService _storageManager;
    /// <summary>
    /// Set whenever the item list changes and consumed in OnAfterRender, so several registrations
    /// in one render pass cause a single selection update.
    /// </summary>
    private bool _splitButtonItemsChanged;
    private bool _trackParameterChanges;

    public HexeSplitButton(RenbetiaLocalStorageService storageManager)
    {
        _itemDefinitions = new List<HexeSplitButtonItem>();
        _storageManager = storageManager;
        _trackParameterChanges = true;
    }

    [Parameter, EditorRequired]
    public string Name { get; set; }

    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);

        // Items register while the child content renders, so the selection can only be settled
        // after a render. The flag is cleared before StateHasChanged so the extra render does not
        // loop.
        if (_splitButtonItemsChanged)
        {
            _splitButtonItemsChanged = false;
            UpdateSelectionByCurrentValue();
            StateHasChanged();
        }
    }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges changes)
    {
        if (!IsInitialized)
        {
            // The stored id is read only before the first parameter set completes. Later parameter
            // changes, including a new Name, do not reload it.
            _lastUsedItemId = _storageManager.GetValue(GetStorageKey(), (short)0);
        }
    }

    internal void AddItemDefinition(HexeSplitButtonItem itemDefinition)
    {
        // Selection, removal and storage all match items by Id, so Ids must be unique. A second
        // item with the same Id throws instead of registering.
        if (_itemDefinitions.Any(existingItem => existingItem.Id == itemDefinition.Id))
        {
            throw new InvalidDataException($"Found duplicated split button item with id '{itemDefinition.Id}'");
        }

        _itemDefinitions.Add(itemDefinition);
        _splitButtonItemsChanged = true;
    }

    internal void RemoveItemDefinition(HexeSplitButtonItem itemDefinition)
    {
        // Removal matches by Id rather than by reference, and an item that is not registered is
        // ignored.
        var index = _itemDefinitions.FindIndex(item => item.Id == itemDefinition.Id);

        if (index < 0)
        {
            return;
        }

        _itemDefinitions.RemoveAt(index);
        _splitButtonItemsChanged = true;
    }

    /// <summary>
    /// Chooses _currentItem. A pending stored id wins when an item with that Id exists; otherwise
    /// the existing choice is kept, or the first registered item is used.
    /// </summary>
    private void UpdateSelectionByCurrentValue()
    {
        if (_lastUsedItemId > 0)
        {
            var storedItem = _itemDefinitions.FirstOrDefault(item => item.Id == _lastUsedItemId);
            if (storedItem is not null)
            {
                _currentItem = storedItem;
                _lastUsedItemId = 0;
                return;
            }

            // The stored id stays pending here, so a later registration with that Id can still
            // take over the selection.
            _currentItem ??= _itemDefinitions.FirstOrDefault();
        }
        else
        {
            if (_currentItem is not null)
            {
                // When the current item has been removed, the item with the closest Id takes its
                // place, and ties go to the lower Id. Example: items 2, 4 and 6 with 4 selected;
                // removing 4 leaves distances of 2 and 2, so item 2 is picked. An empty list
                // yields null.
                if (_itemDefinitions.FirstOrDefault(item => item.Id == _currentItem.Id) is null)
                {
                    _currentItem = _itemDefinitions.OrderBy(item => Math.Abs(item.Id - _currentItem.Id)).ThenBy(item => item.Id)
                        .FirstOrDefault();
                }
                return;
            }

            // With no selection yet, the first item in registration order becomes current.
            if (_currentItem is null)
            {
                _currentItem = _itemDefinitions.FirstOrDefault();
            }
        }
    }

    private Task SelectAndInvokeItemAsync(HexeSplitButtonItem itemDefinition)
    {
        // Dropdown choices are ignored while loading, so neither the selection nor the stored id
        // changes.
        if (ShowLoading || IsLoading)
        {
            return Task.CompletedTask;
        }

        _currentItem = itemDefinition;

        // Persisting the id here is what lets OnParametersChanged restore this choice in later
        // instances that use the same Name.
        _storageManager.SetValue(GetStorageKey(), itemDefinition.Id);

        return InvokeItemOnClickAsync(itemDefinition);
    }

    private Task InvokeItemOnClickAsync(HexeSplitButtonItem itemDefinition)
    {
        // Used by both the main button and the dropdown. The item is null when no item has
        // registered yet.
        if (ShowLoading || IsLoading || itemDefinition is null)
        {
            return Task.CompletedTask;
        }

        return itemDefinition.OnClick.InvokeAsync();
    }

    private string GetStorageKey()
    {
        // The key depends only on Name, so split buttons that share a Name share one stored
        // choice.
        return $"sbtn-{Name.ToKebabCase()}-item";
    }

    /// <summary>
    /// The parameter-change observers, such as OnParametersChanged, run before
    /// base.SetParametersAsync, so the stored id is loaded ahead of initialization.
    /// </summary>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task> invokeObserveParameterChangeMethodsTasks = null;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object>> changes = null;
            var renderRelevantChangeCount = 0;

            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);
            InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
        }

        await base.SetParametersAsync(parameters);

        _trackParameterChanges = true; // Restaure the original value

        if (invokeObserveParameterChangeMethodsTasks is not null)
        {
            var invokeObserveParameterChangeMethodsTask = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);

            if (invokeObserveParameterChangeMethodsTask.Status == TaskStatus.RanToCompletion ||
                invokeObserveParameterChangeMethodsTask.Status == TaskStatus.Canceled)
            {
                // We'll consider a canceled task the same as a task that ran to completion because the pattern we
                // are following here is only to detect if any ObserveParameterChange attribute has marked the
                // component instance as dirty, in which case the component need to be rendered. Canceling the task
                // has the same final effect as completing it, from the rendering point of view.
                // No need to wait for the task to complete and then try to render if the tasks have already
                // completed, which what would happen if we try to render after awaiting the returned Task.
                return;
            }

            // At least one observer is still running, so this waits for all of them and then
            // renders again so their effects appear.
            await invokeObserveParameterChangeMethodsTask;

            StateHasChanged();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Child content is rendered inside a fixed cascading value, so each item receives this
        // instance once. This happens before the loading check, so items keep rendering and stay
        // registered while the skeleton is shown.
        builder.OpenComponent<CascadingValue<HexeSplitButton>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent",
            (RenderFragment)(childBuilder => childBuilder.AddContent(4, ChildContent)));
        builder.CloseComponent();

        if (IsLoading)
        {
            builder.OpenComponent<HexeSkeleton>(5);
            builder.AddComponentParameter(6, "Class", Class);
            builder.AddComponentParameter(7, "Width", "120px");
            builder.AddComponentParameter(8, "Height", "2.68em");
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<HexeDropdownMenu>(9);
        builder.AddAttribute(10, "Reference", (RenderFragment<HexeDropdownMenu>)(menu => referenceBuilder =>
        {
            referenceBuilder.OpenElement(11, "button");
            referenceBuilder.AddAttribute(12, "id", _elementId);
            referenceBuilder.AddAttribute(13, "type", "button");
            // The split styling applies only with two or more items. With a single item, the class
            // is just the shared CSS class after a leading space.
            referenceBuilder.AddAttribute(14, "class", (_itemDefinitions.Count > 1 ? "hexe-split-button" : null) + " " + _cssClass);
            referenceBuilder.AddAttribute(15, "disabled", Disabled);
            referenceBuilder.AddAttribute(16, "tabindex", Disabled ? -1 : TabIndex);
            // The main face runs whichever item is current at click time, without re-rendering
            // this component. Stopping propagation keeps the click from reaching surrounding
            // handlers.
            referenceBuilder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                EventHelper.AsNonRenderingEventHandler<MouseEventArgs>(_ => InvokeItemOnClickAsync(_currentItem))));
            referenceBuilder.AddEventStopPropagationAttribute(18, "onclick", true);

            referenceBuilder.OpenElement(19, "span");
            referenceBuilder.AddAttribute(20, "class", "hexe-button-label");

            if (ShowLoading)
            {
                referenceBuilder.OpenComponent<HexeProgressCircular>(21);
                referenceBuilder.AddComponentParameter(22, "IsIndeterminate", true);
                referenceBuilder.AddComponentParameter(23, "Size", _progressSize);
                referenceBuilder.AddComponentParameter(24, "Color", _progressColor);
                referenceBuilder.CloseComponent();
            }
            else if (_currentItem is not null)
            {
                if (!StartIcon.IsEmpty)
                {
                    referenceBuilder.OpenComponent<HexeIcon>(25);
                    referenceBuilder.AddComponentParameter(26, "Icon", StartIcon);
                    referenceBuilder.AddComponentParameter(27, "Class", "hexe-button-icon-start");
                    referenceBuilder.AddComponentParameter(28, "Size", (HexeIconSizeType?)HexeIconSizeType.Medium);
                    referenceBuilder.CloseComponent();
                }

                referenceBuilder.AddContent(29, _currentItem.ChildContent);
            }

            referenceBuilder.CloseElement();

            // The arrow toggle sits inside the button. Its own stopped propagation keeps a click
            // that opens the menu from also firing the main button's click.
            if (_itemDefinitions.Count > 1)
            {
                referenceBuilder.OpenElement(30, "div");
                referenceBuilder.AddAttribute(31, "class", "d-flex layout-row ml-8 hexe-split-button-toggle");
                referenceBuilder.AddAttribute(32, "tabindex", "-1");
                referenceBuilder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(menu.Toggle)));
                referenceBuilder.AddEventStopPropagationAttribute(34, "onclick", true);

                referenceBuilder.OpenComponent<HexeIcon>(35);
                referenceBuilder.AddComponentParameter(36, "Icon", new HexeIconName(HexeWellKnownIconType.KeyboardArrowDown));
                referenceBuilder.AddComponentParameter(37, "Class", "hexe-button-icon-start");
                referenceBuilder.AddComponentParameter(38, "Size", (HexeIconSizeType?)HexeIconSizeType.Medium);
                referenceBuilder.CloseComponent();

                referenceBuilder.CloseElement();
            }

            referenceBuilder.CloseElement();
        }));
        builder.AddAttribute(39, "Content", (RenderFragment)(contentBuilder =>
        {
            // Each dropdown entry selects its item, stores it and runs it. Capturing the loop
            // variable gives every entry its own item.
            foreach (var itemDefinition in _itemDefinitions)
            {
                contentBuilder.OpenComponent<HexeDropdownMenuItem>(40);
                contentBuilder.AddComponentParameter(41, "OnClick",
                    EventCallback.Factory.Create(this, () => SelectAndInvokeItemAsync(itemDefinition)));
                contentBuilder.AddAttribute(42, "ChildContent",
                    (RenderFragment)(itemBuilder => itemBuilder.AddContent(43, itemDefinition.ChildContent)));
                contentBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }
}
