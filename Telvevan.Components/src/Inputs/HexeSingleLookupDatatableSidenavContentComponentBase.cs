using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Datatable;
using Telvevan.Components.Extensions;
using Telvevan.Components.Services.Sidenav;
using Telvevan.Components.TreeView;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Telvevan.Components.Inputs
{
    /// <summary>
    /// Base component to be inherited (in form <c>code behind</c>) by datatable sidenav component content in form single-selection.
    /// </summary>
    /// <typeparam name="TLookupItem">Type of item (must be derived from <see cref="ILookupItem"/>/<see cref="ILookupItem{TIdentifier}"/>).</typeparam>
    /// <typeparam name="TFilters">Type of filters (must be derived from <see cref="IFilters"/>).</typeparam>
    /// <typeparam name="TIdentifier">Type of identifier (-1, 13, "91e7977c-957d-412f-8bbd-040c475fef05" etc.).</typeparam>
    [HexeInteropBundleType(HexeInteropBundleType.Full)]
    public abstract class HexeSingleLookupDatatableSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier> : RenbetiaSingleLookupSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier>
        where TLookupItem : class, ILookupItem<TIdentifier>
        where TFilters : IFilters
    {
        /// <summary>
        /// Datatable configuration.
        /// </summary>
        protected HexeDatatableConfiguration<TLookupItem> _datatableConfiguration;

        /// <summary>
        /// Datatable items provider.
        /// </summary>
        protected HexeDatatableHttpItemsProvider<TLookupItem, TIdentifier, TFilters> _datatableItemsProvider;

        /// <summary>
        /// Datatable.
        /// </summary>
        protected HexeDatatable<TIdentifier, TLookupItem, TFilters> _datatable;

        /// <summary>
        /// Http items provider factory.
        /// </summary>
        [Inject]
        protected IHexeDatatableItemsProviderFactory _httpItemsProviderFactory { get; set; } = default!;

        /// <inheritdoc />
        [MemberNotNull(nameof(_datatableItemsProvider), nameof(_datatableConfiguration))]
        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Source data
            _datatableItemsProvider = _httpItemsProviderFactory.CreateHttpItemsProvider<TLookupItem, TIdentifier, TFilters>(Options.GetRequestUrl());
            // The provider shares the Filters instance from Options; ClearFilters replaces that
            // instance, so the provider keeps the old one until reassigned.
            _datatableItemsProvider.Filters = Options.Filters;
            // Only options that implement the mask interface send a mask; all others send null.
            _datatableItemsProvider.AdditionalEntityMask = (Options as IHexeLookupOptionsAdditionalEntityMask)?.GetAdditionalEntityMask();
            _datatableItemsProvider.GroupBy = Options.GroupBy;
            _datatableItemsProvider.OrderBy = Options.OrderBy;

            // Multiselection of all rows is always turned off because this panel picks a single
            // record.
            _datatableConfiguration = new HexeDatatableConfiguration<TLookupItem>()
            {
                DisableFiltersEdit = Options.DisableFiltersEdit,
                DisableMultiselectionAll = true
            };
        }

        /// <inheritdoc />
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                // The datatable reference is only set by the rendered markup, so the row click
                // handler can be wired no earlier than the first render; later renders keep the
                // same callback.
                _datatable.OnRowClick = EventCallback.Factory.Create<TLookupItem>(this, OnSelectedItemChangeAsync);
            }
        }

        /// <inheritdoc />
        public override void Dispose()
        {
            // Remove subscribers
            if (_datatable is not null)
            {
                // Replacing the callback with an empty one stops a late row click from writing a
                // result or closing a sidenav that is being torn down.
                _datatable.OnRowClick = EventCallback<TLookupItem>.Empty;
            }

            // Base
            base.Dispose();
            // Finalization is suppressed here as well, so a derived type with a finalizer does not
            // run it after Dispose.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Invoked on selection is changed in datatable.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected Task OnSelectedItemChangeAsync(TLookupItem item)
        {
            // The pick is stored before closing so the positive result carries the clicked row.
            _result = item;
            return SidenavInstance.CloseAsync(HexeSidenavResultKind.Positive);
        }

        /// <inheritdoc />
        protected internal override void UpdateSelection()
        {
            _result = Selection;
            // The datatable may not exist yet when this runs before the first render, so only the
            // result is updated then.
            _datatable?.SelectItem(Selection);
        }
    }

    /// <summary>
    /// Base component to be inherited (in form <c>code behind</c>) by treeview sidenav component content in form single-selection.
    /// </summary>
    /// <typeparam name="TLookupItem">Type of item (must be derived from <see cref="ILookupItem"/>/<see cref="ILookupItem{TIdentifier}"/>).</typeparam>
    /// <typeparam name="TFilters">Type of filters (must be derived from <see cref="IFilters"/>).</typeparam>
    /// <typeparam name="TIdentifier">Type of identifier (-1, 13, "91e7977c-957d-412f-8bbd-040c475fef05" etc.).</typeparam>
    [HexeInteropBundleType(HexeInteropBundleType.Full)]
    public abstract class HexeSingleLookupTreeViewSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier> : RenbetiaSingleLookupSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier>
        where TLookupItem : class, ILookupItem<TIdentifier>, ITreeViewItem<TIdentifier>
        where TFilters : IFilters
        where TIdentifier : struct
    {
        #region Protected

        /// <summary>
        /// HTTP client.
        /// </summary>
        [Inject]
        protected Telvevan.Components.Services.Http.WebServerHttpClient _httpClient { get; set; } = default!;

        /// <summary>
        /// A flag to indicate whether the component is currently loading data.
        /// </summary>
        protected bool _isLoading;

        /// <summary>
        /// Tree view.
        /// </summary>
        protected HexeTreeView<TIdentifier, TLookupItem> _treeView = default!;

        /// <summary>
        /// Source of items.
        /// </summary>
        protected List<TLookupItem> _items = new List<TLookupItem>();
        #endregion

        /// <inheritdoc />
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Load start data and refresh UI
            _isLoading = true;
            // The first StateHasChanged shows the loading state while the request runs; the second
            // shows the loaded items.
            StateHasChanged();
            await LoadTreeViewDataAsync();
            // _isLoading is not reset if loading throws, so the loading state would stay visible.
            _isLoading = false;
            StateHasChanged();

            // Update UI
            UpdateSelection();
        }

        /// <summary>
        /// Invoked on selection is changed in tree view.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        protected Task OnSelectedItemChangeAsync(HexeItemInteractionEventArgs<TLookupItem> args)
        {
            // A click on the node that is already the result is ignored, so the sidenav stays
            // open; a null item falls through, clears the result and still closes.
            if (args.Item is not null && EqualityComparer<TIdentifier?>.Default.Equals(_result?.Id, args.Item.Id))
            {
                return Task.CompletedTask;
            }

            _result = args.Item;
            return SidenavInstance.CloseAsync(HexeSidenavResultKind.Positive);
        }

        /// <inheritdoc />
        protected internal override void UpdateSelection()
        {
            _result = Selection;
            // The tree selection is started without awaiting it, so this method stays synchronous;
            // before the tree exists only the result is kept.
            _treeView?.SelectItemByIdAsync(Selection?.Id).AndForget();
        }

        /// <summary>
        /// Load tree view data.
        /// </summary>
        /// <returns></returns>
        protected internal virtual async Task LoadTreeViewDataAsync()
        {
            // Filters come from GetFiltersForRequest so a derived type can change them without
            // touching Options.
            Result<ListItemsDataViewModel<TLookupItem>> result = await _httpClient.GetAsync<ListItemsParamsViewModel<TFilters, TIdentifier>, ListItemsDataViewModel<TLookupItem>>(Options.GetRequestUrl(), new ListItemsParamsViewModel<TFilters, TIdentifier>()
            {
                DisplayParams = new DisplayParamsViewModel<TFilters>()
                {
                    Filters = GetFiltersForRequest()
                },
                AdditionalEntityMask = (Options as IHexeLookupOptionsAdditionalEntityMask)?.GetAdditionalEntityMask()
            }, CancellationToken);

            // On a failed response the previous items are kept, which on first load is the empty
            // list.
            if (!result.HasNonSuccessCode)
            {
                _items = result.Data.Items.ToList();
            }
        }

        /// <summary>
        /// Get filters for HTTP request.
        /// </summary>
        /// <returns></returns>
        protected virtual TFilters GetFiltersForRequest()
        {
            return Options.Filters;
        }
    }
}
