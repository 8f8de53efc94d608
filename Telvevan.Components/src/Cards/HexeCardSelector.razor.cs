/*
 * Holds the logic behind a card list with an optional new-item card, and sends clicks and
 * confirm-key presses to the parent through OnItemClick and OnNewItemCardClick. Selection comes
 * from the parent as a single SelectedItem, a list of SelectedItemsIds, or both, and
 * IsItemSelected checks them by Id. SetParametersAsync replaces the ComponentBase parameter
 * handling. It copies an incoming value only when it differs from the current one, records the
 * replaced value under the parameter's name, and then requests a render. Disabled blocks every
 * event path and makes IsItemSelected report false.
 */
using System.ComponentModel;
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Extensions;
using Telvevan.Components.Icons;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Cards;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeCardSelector<TItem, TIdentifier> : ComponentBase
    where TItem : class, IIdentificable<TIdentifier>, new()
{
    private readonly IStringLocalizer<Translations> _stringLocalizer;
    /// <summary>
    /// Supplies the confirm hotkey whose key value OnItemKeyDownAsync compares with the pressed
    /// key.
    /// </summary>
    private readonly IClientApplicationConfiguration _applicationConfiguration;

    /// <summary>
    /// Cascaded by name from an ancestor, yet copied through the same change-tracking switch as the
    /// direct parameters.
    /// </summary>
    [CascadingParameter(Name = "IsLoading")]
    public bool IsLoading { get; set; }

    #region ==== Props ====

    [Parameter]
    public string Class { get; set; }

    [Parameter, EditorRequired]
    public IEnumerable<TItem> Items { get; set; }

    [Parameter, EditorRequired]
    public RenderFragment<TItem> ItemTemplate { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public bool DisableNewItem { get; set; }

    [Parameter]
    public int? TabIndex { get; set; }

    [Parameter]
    public string ItemWidth { get; set; }

    [Parameter]
    public Func<TItem, string> GetItemClass { get; set; }

    // New
    [Parameter]
    public EventCallback OnNewItemCardClick { get; set; }

    [Parameter]
    public HexeIconName NewItemCardIconType { get; set; }

    [Parameter]
    public string NewItemCardMessage { get; set; }

    // Single Selection
    [Parameter]
    public TItem SelectedItem { get; set; }

    // Multi Selection
    [Parameter]
    public List<TIdentifier> SelectedItemsIds { get; set; }

    /// <summary>
    /// Raised for a click or confirm key on an item card, except when Disabled is set or when the
    /// item's Id equals SelectedItem's Id.
    /// </summary>
    [Parameter]
    public EventCallback<TItem> OnItemClick { get; set; }

    #endregion ==== Props ====

    #region ==== Events ====

    /// <summary>
    /// A null item stands for the new-item card. Only the configured confirm key acts. On an item
    /// card it goes through InvokeItemClickAsync, so the disabled and already-selected checks apply
    /// there too. Every other key completes without effect.
    /// </summary>
    private Task OnItemKeyDownAsync(KeyboardEventArgs args, TItem item = null)
    {
        if (Disabled)
            return Task.CompletedTask;

        if (args.Key == _applicationConfiguration.DefaultHotKeys.Confirm.KeyEventValue)
        {
            if (item is null)
            {
                // Checked here because this path raises the callback directly instead of going
                // through InvokeNewItemCardClick.
                if (DisableNewItem)
                    return Task.CompletedTask;

                return OnNewItemCardClick.InvokeAsync();
            }
            else
                return InvokeItemClickAsync(item);
        }

        return Task.CompletedTask;
    }

    #endregion ==== Events ====


    #region ==== UI Events ====

    /// <summary>
    /// Click handler for the new-item card; either Disabled or DisableNewItem suppresses the
    /// callback.
    /// </summary>
    private Task InvokeNewItemCardClick()
    {
        if (Disabled || DisableNewItem)
            return Task.CompletedTask;

        return OnNewItemCardClick.InvokeAsync();
    }

    private Task InvokeItemClickAsync(TItem item)
    {
        if (Disabled)
            return Task.CompletedTask;

        // Clicking the item already held in SelectedItem raises nothing; the match uses Ids and
        // the default comparer, not references. SelectedItemsIds plays no part here, so an item
        // listed there still raises OnItemClick.
        if (SelectedItem is not null && EqualityComparer<TIdentifier>.Default.Equals(SelectedItem.Id, item.Id))
            return Task.CompletedTask;

        return OnItemClick.InvokeAsync(item);
    }

    #endregion ==== UI Events ====

    #region ==== Helpers ====

    /// <summary>
    /// True when the Id matches SelectedItem's Id or any entry of SelectedItemsIds; both may be set
    /// at once and either match is enough. Disabled forces false. The list lookup is a linear scan,
    /// so each card check costs one pass over SelectedItemsIds.
    /// </summary>
    private bool IsItemSelected(TIdentifier itemId)
        => !Disabled && ((SelectedItem is not null && EqualityComparer<TIdentifier>.Default.Equals(SelectedItem.Id, itemId))
                         || (SelectedItemsIds is not null && SelectedItemsIds.Any(id => EqualityComparer<TIdentifier>.Default.Equals(id, itemId))));

    /// <summary>
    /// Turns true at the end of the first SetParametersAsync call and stays true from then on.
    /// </summary>
    protected bool IsInitialized { get; private set; }

    #endregion ==== Helpers ====

    #region ==== Override ====

    /// <summary>
    /// Together with IsInitialized, decides whether SetParametersAsync copies values.
    /// SetParametersAndTrackChanges clears it while running, and SetParametersAsync sets it again
    /// afterwards.
    /// </summary>
    private bool _trackParameterChanges = false;

    /// <summary>
    /// Does not call the ComponentBase implementation, so hooks such as OnInitialized and
    /// OnParametersSet are not run from here. Parameters are assigned only by
    /// SetParametersAndTrackChanges. The changes dictionary lives only for the duration of this
    /// call.
    /// </summary>
    public override Task SetParametersAsync(ParameterView parameters)
    {
        // The first call and every later tracked call copy parameters; the flag turns on after
        // the first pass, so the initial values are also read through this method.
        if (_trackParameterChanges || !IsInitialized)
        {
            Dictionary<int, Dictionary<string, object>> changes = null;
            SetParametersAndTrackChanges(parameters, ref changes);
        }

        _trackParameterChanges = true;
        IsInitialized = true;

        // Requests a render on every parameter set, even when nothing changed, because the base
        // method that normally schedules rendering is not called.
        StateHasChanged();

        return Task.CompletedTask;
    }

    /// <summary>
    /// Count of SelectedItemsIds when it was last copied. It lets that case detect a list the
    /// parent changed in place and passed again as the same instance.
    /// </summary>
    int? _oldSelectedItemsIdsCount = null;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>> changes, int? previousIndex = null)
    {
        // A null previousIndex gives null + 1, which is null, so the index is 0; a previousIndex
        // of 2 gives 3.
        var thisIndex = (previousIndex + 1) ?? 0;
        _trackParameterChanges = false;
        // Created only on the first real change, so an unchanged parameter set allocates nothing.
        Dictionary<string, object> parameterChanges = null;
        foreach (var parameter in parameters)
        {
            switch (parameter.Name)
            {
                case "IsLoading":
                    // The unboxing cast runs before the comparison, so a null supplied for a bool
                    // parameter throws here.
                    var isLoading = (bool)parameter.Value;
                    // bool.Equals(object) is true only for a boxed bool with the same value.
                    if (IsLoading.Equals(parameter.Value))
                        break;

                    var previousIsLoading = IsLoading;
                    IsLoading = isLoading;

                    parameterChanges ??= new();
                    parameterChanges["IsLoading"] = previousIsLoading;
                    break;
                case "Class":
                    var @class = (string)parameter.Value;
                    // Both null counts as unchanged; otherwise string Equals compares content, and
                    // a null current value with a non-null new one falls through as a change.
                    if ((Class == null && parameter.Value == null) || (Class != null && Class.Equals(parameter.Value)))
                        break;

                    var previousClass = Class;
                    Class = @class;

                    parameterChanges ??= new();
                    parameterChanges["Class"] = previousClass;
                    break;
                case "Items":
                    var items = (IEnumerable<TItem>)parameter.Value;
                    // Unless the collection type overrides Equals, this is reference identity. A
                    // new instance with the same elements counts as a change; elements added to
                    // the same instance do not.
                    if ((Items == null && parameter.Value == null) || (Items != null && Items.Equals(parameter.Value)))
                        break;

                    var previousItems = Items;
                    Items = items;

                    parameterChanges ??= new();
                    parameterChanges["Items"] = previousItems;
                    break;
                case "ItemTemplate":
                    var itemTemplate = (RenderFragment<TItem>)parameter.Value;
                    // Delegate Equals is true only when target and method both match.
                    if ((ItemTemplate == null && parameter.Value == null) || (ItemTemplate != null && ItemTemplate.Equals(parameter.Value)))
                        break;

                    var previousItemTemplate = ItemTemplate;
                    ItemTemplate = itemTemplate;

                    parameterChanges ??= new();
                    parameterChanges["ItemTemplate"] = previousItemTemplate;
                    break;
                case "Disabled":
                    var disabled = (bool)parameter.Value;
                    if (Disabled.Equals(parameter.Value))
                        break;

                    var previousDisabled = Disabled;
                    Disabled = disabled;

                    parameterChanges ??= new();
                    parameterChanges["Disabled"] = previousDisabled;
                    break;
                case "DisableNewItem":
                    var disableNewItem = (bool)parameter.Value;
                    if (DisableNewItem.Equals(parameter.Value))
                        break;

                    var previousDisableNewItem = DisableNewItem;
                    DisableNewItem = disableNewItem;

                    parameterChanges ??= new();
                    parameterChanges["DisableNewItem"] = previousDisableNewItem;
                    break;
                case "TabIndex":
                    var tabIndex = (int?)parameter.Value;
                    // A null stored value and a null new value are equal; otherwise int? Equals
                    // compares the numbers.
                    if ((TabIndex == null && parameter.Value == null) || (TabIndex != null && TabIndex.Equals(parameter.Value)))
                        break;

                    var previousTabIndex = TabIndex;
                    TabIndex = tabIndex;

                    parameterChanges ??= new();
                    parameterChanges["TabIndex"] = previousTabIndex;
                    break;
                case "ItemWidth":
                    var itemWidth = (string)parameter.Value;
                    if ((ItemWidth == null && parameter.Value == null) || (ItemWidth != null && ItemWidth.Equals(parameter.Value)))
                        break;

                    var previousItemWidth = ItemWidth;
                    ItemWidth = itemWidth;

                    parameterChanges ??= new();
                    parameterChanges["ItemWidth"] = previousItemWidth;
                    break;
                case "GetItemClass":
                    var getItemClass = (Func<TItem, string>)parameter.Value;
                    if ((GetItemClass == null && parameter.Value == null) || (GetItemClass != null && GetItemClass.Equals(parameter.Value)))
                        break;

                    var previousGetItemClass = GetItemClass;
                    GetItemClass = getItemClass;

                    parameterChanges ??= new();
                    parameterChanges["GetItemClass"] = previousGetItemClass;
                    break;
                case "OnNewItemCardClick":
                    var onNewItemCardClick = (EventCallback)parameter.Value;
                    if (OnNewItemCardClick.Equals(parameter.Value))
                        break;

                    var previousOnNewItemCardClick = OnNewItemCardClick;
                    OnNewItemCardClick = onNewItemCardClick;

                    parameterChanges ??= new();
                    parameterChanges["OnNewItemCardClick"] = previousOnNewItemCardClick;
                    break;
                case "NewItemCardIconType":
                    var newItemCardIconType = (HexeIconName)parameter.Value;
                    // Enum Equals against the boxed value compares the underlying value.
                    if (NewItemCardIconType.Equals(parameter.Value))
                        break;

                    var previousNewItemCardIconType = NewItemCardIconType;
                    NewItemCardIconType = newItemCardIconType;

                    parameterChanges ??= new();
                    parameterChanges["NewItemCardIconType"] = previousNewItemCardIconType;
                    break;
                case "NewItemCardMessage":
                    var newItemCardMessage = (string)parameter.Value;
                    if ((NewItemCardMessage == null && parameter.Value == null) || (NewItemCardMessage != null && NewItemCardMessage.Equals(parameter.Value)))
                        break;

                    var previousNewItemCardMessage = NewItemCardMessage;
                    NewItemCardMessage = newItemCardMessage;

                    parameterChanges ??= new();
                    parameterChanges["NewItemCardMessage"] = previousNewItemCardMessage;
                    break;
                case "SelectedItem":
                    var selectedItem = (TItem)parameter.Value;
                    // Uses TItem's Equals, which without an override is reference identity. A
                    // fresh instance with the same Id therefore counts as a change, even though
                    // the click and selection checks go by Id.
                    if ((SelectedItem == null && parameter.Value == null)
                     || (SelectedItem != null && SelectedItem.Equals(parameter.Value)))
                        break;

                    var previousSelectedItem = SelectedItem;
                    SelectedItem = selectedItem;

                    parameterChanges ??= new();
                    parameterChanges["SelectedItem"] = previousSelectedItem;
                    break;
                case "SelectedItemsIds":
                    var selectedItemsIds = (List<TIdentifier>)parameter.Value;
                    // Unlike the other reference cases, receiving the same list instance alone is
                    // not enough to count as unchanged.
                    if (SelectedItemsIds == null && parameter.Value == null)
                        break;
                    else if (SelectedItemsIds != null && SelectedItemsIds.Equals(parameter.Value))
                    {
                        // Same instance and same count as the last copy means unchanged. Example:
                        // the parent adds an Id to the list it already passed, so the count goes
                        // from 2 to 3 and the list counts as changed. Swapping one Id for another
                        // keeps the count at 2 and counts as unchanged. In the same-instance case,
                        // the recorded previous value is that already modified list.
                        if (_oldSelectedItemsIdsCount == selectedItemsIds?.Count)
                            break;
                    }

                    var previousSelectedItemsIds = SelectedItemsIds;
                    SelectedItemsIds = selectedItemsIds;
                    // Kept in step with the copied list so the next pass compares against this
                    // count; null when the list is null.
                    _oldSelectedItemsIdsCount = selectedItemsIds?.Count;

                    parameterChanges ??= new();
                    parameterChanges["SelectedItemsIds"] = previousSelectedItemsIds;
                    break;
                case "OnItemClick":
                    var onItemClick = (EventCallback<TItem>)parameter.Value;
                    // Written as a negated condition instead of an early break, with the same
                    // effect as the other cases.
                    if (!OnItemClick.Equals(parameter.Value))
                    {
                        var previousOnItemClick = OnItemClick;
                        OnItemClick = onItemClick;

                        parameterChanges ??= new();
                        parameterChanges["OnItemClick"] = previousOnItemClick;
                    }
                    break;
            }

        }

        // Only a pass with at least one change adds an entry, so a null changes means no parameter
        // differed.
        if (parameterChanges != null)
        {
            (changes ??= new())[thisIndex] = parameterChanges;
        }

    }

    /// <summary>
    /// Receives the index-keyed changes map built by SetParametersAndTrackChanges and a task list
    /// to append to; in this class its body is empty.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>> changes, ref List<Task> invokeMethodTasks, int? previousIndex = null)
    {

    }

    #endregion ==== Override ====
}
