using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Telvevan.Components.Annotations;
using Telvevan.Components.Services.Http;
using Telvevan.Components.TreeView;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.ViewModels;

namespace Telvevan.Components.Inputs;

/// <summary>
/// Abstract base component for TreeView-based multi-selection lookup sidenav content.
/// </summary>
[HexeInteropBundleType(HexeInteropBundleType.Full)]
public abstract class RenbetiaMultiLookupTreeViewSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier>
    : HexeMultiLookupSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier>
    where TLookupItem : class, ILookupItem<TIdentifier>, ITreeViewItem<TIdentifier>
    where TFilters : IFilters
    where TIdentifier : struct
{
    [Inject]
    protected WebServerHttpClient _httpClient { get; set; } = null!;

    /// <summary>
        /// The TreeView component reference.
        /// Accessible to derived classes for additional TreeView configuration or interactions.
        /// </summary>
    protected HexeTreeView<TIdentifier, TLookupItem> _treeView = null!;

    /// <summary>
    /// Indicates whether the initial data is still being loaded.
    /// </summary>
    protected bool _isLoading;

    /// <summary>
    /// Loaded items.
    /// </summary>
    protected List<TLookupItem> _items = new();

    /// <inheritdoc />
    protected override async Task OnInitializedAsync()
    {
        // Let the base class finish its setup first, so Options and Selection are in place before
        // the request is built from them.
        await base.OnInitializedAsync();

        // Render once with the loading flag set, so the loading state shows while the request is
        // pending.
        _isLoading = true;
        StateHasChanged();

        await LoadTreeViewDataAsync();

        _isLoading = false;
        // This second render creates the tree over the loaded items, which is why the checked
        // state is applied only after it.
        StateHasChanged();

        UpdateSelection();
    }

    /// <inheritdoc />
    protected internal override void UpdateSelection()
    {
        // Before the tree has rendered the reference is null and this does nothing; the call in
        // OnInitializedAsync reapplies the selection once the items are shown.
        _treeView?.SetItemsChecked(Selection?.Select(item => item.Id).ToList());
    }

    /// <inheritdoc />
    public override List<TLookupItem> GetResult()
    {
        // Ids that match no loaded item are dropped, and the result keeps the order of _items, not
        // the order of checking.
        var selectedIds = _treeView.GetCheckedItems().ToHashSet();
        return _items.Where(item => selectedIds.Contains(item.Id)).ToList();
    }

    /// <summary>
    /// Loads the items from the lookup's request endpoint. Can be overridden by subclasses.
    /// </summary>
    protected internal virtual async Task LoadTreeViewDataAsync()
    {
        // The request carries the lookup filters and, only when Options implement the mask
        // interface, the additional entity mask; otherwise the mask is null.
        var response = await _httpClient.GetAsync<ListItemsParamsViewModel<TFilters, TIdentifier>, ListItemsDataViewModel<TLookupItem>>(
            Options.GetRequestUrl(),
            new ListItemsParamsViewModel<TFilters, TIdentifier>
            {
                DisplayParams = new DisplayParamsViewModel<TFilters>
                {
                    Filters = GetFiltersForRequest()
                },
                AdditionalEntityMask = (Options as IHexeLookupOptionsAdditionalEntityMask)?.GetAdditionalEntityMask()
            },
            CancellationToken);

        // On a non-success response _items stays as it was, empty on first load, so the tree shows
        // nothing rather than failing.
        if (!response.HasNonSuccessCode)
        {
            _items = response.Data.Items.ToList();
        }
    }

    /// <summary>
    /// Returns the filters to use for the HTTP request. By default returns <c>Options.Filters</c>.
    /// </summary>
    protected virtual TFilters GetFiltersForRequest() => Options.Filters;
}
