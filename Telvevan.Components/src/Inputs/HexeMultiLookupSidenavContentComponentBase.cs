/*
 * Base classes for the side panel content of the multi-value lookup, fixing the panel result to a
 * List of items. The datatable variant builds an HTTP items provider from the lookup options in
 * OnInitialized and turns on row-by-row selection. UpdateSelection passes the current selection
 * into the table, and GetResult returns the table's selected rows.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Datatable;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Inputs;

/// <summary>
/// Adds no members. It only fixes the value type to List&lt;TLookupItem&gt; and is hidden from
/// editor completion.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public abstract class
    HexeMultiLookupSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier> : HexeLookupSidenavContentComponentBase<TLookupItem, TFilters, List<TLookupItem>, TIdentifier>
    where TLookupItem : class, ILookupItem<TIdentifier>
    where TFilters : IFilters
{
}

[HexeInteropBundleType(HexeInteropBundleType.Full)]
public abstract class HexeMultiLookupDatatableSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier>
    : HexeMultiLookupSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier>
    where TLookupItem : class, ILookupItem<TIdentifier>
    where TFilters : IFilters
{

    /// <summary>
    /// The provider and configuration are built once in OnInitialized. _datatable stays null until
    /// it is assigned, which UpdateSelection checks for.
    /// </summary>
    protected HexeDatatableConfiguration<TLookupItem> _datatableConfiguration;
    protected HexeDatatableHttpItemsProvider<TLookupItem, TIdentifier, TFilters> _datatableItemsProvider;
    protected HexeDatatable<TIdentifier, TLookupItem, TFilters> _datatable;

    [Inject]
    protected IHexeDatatableItemsProviderFactory _httpItemsProviderFactory { get; set; }

    [MemberNotNull(nameof(_datatableItemsProvider))]
    [MemberNotNull(nameof(_datatableConfiguration))]
    protected override void OnInitialized()
    {
        base.OnInitialized();

        _datatableItemsProvider = _httpItemsProviderFactory.CreateHttpItemsProvider<TLookupItem, TIdentifier, TFilters>(Options.GetRequestUrl());
        _datatableItemsProvider.Filters = Options.Filters;
        _datatableItemsProvider.AdditionalEntityMask = Options is IHexeLookupOptionsAdditionalEntityMask optionsMask ? optionsMask.GetAdditionalEntityMask() : default;
        _datatableItemsProvider.GroupBy = Options.GroupBy;
        _datatableItemsProvider.OrderBy = Options.OrderBy;

        // Select-all is turned off while selecting rows one by one stays on.
        _datatableConfiguration = new HexeDatatableConfiguration<TLookupItem> { DisableFiltersEdit = Options.DisableFiltersEdit, DisableMultiselectionAll = true, AllowMultiSelection = true };
    }

    internal protected override void UpdateSelection()
    {
        if (_datatable != null)
            _datatable.SetMultiSelection(Selection);
    }

    /// <summary>
    /// Returns a new list copied from the table's selection, not the table's own collection.
    /// </summary>
    public override List<TLookupItem> GetResult()
    {
        return [.. _datatable.GetSelection().SelectedItems];
    }
}
