using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Telvevan.Components.Inputs;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;

namespace Telvevan.Components.Services.Sidenav;

/// <summary>
/// Manager for lookup loading by sidenavs
/// </summary>
public interface IHexeSidenavLookupService
{
    /// <summary>
    /// Show a lookup sidenav to retrieve a single selection
    /// </summary>
    /// <typeparam name="TLookupSidenavContentComponent"></typeparam>
    /// <typeparam name="TLookupItem"></typeparam>
    /// <typeparam name="TFilters"></typeparam>
    /// <param name="lookupOptions">Lookup-specific options</param>
    /// <param name="selection">Optional selection to set as starting</param>
    /// <returns>A task that completes with result of the proposal</returns>
    Task<RenbetiaSidenavResult<TLookupItem?>> ShowSingleLookupAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TLookupSidenavContentComponent, TLookupItem, TFilters, TIdentifier>(HexeLookupOptions<TLookupItem, TFilters>? lookupOptions, TLookupItem? selection = null)
        where TLookupSidenavContentComponent : RenbetiaSingleLookupSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier>
        where TLookupItem : class, ILookupItem<TIdentifier>
        where TFilters : IFilters, new();

    /// <summary>
    /// Show a lookup sidenav to retrieve a multi selection
    /// </summary>
    /// <typeparam name="TLookupSidenavContentComponent"></typeparam>
    /// <typeparam name="TLookupItem"></typeparam>
    /// <typeparam name="TFilters"></typeparam>
    /// <param name="lookupOptions">Lookup-specific options</param>
    /// <param name="selection">Optional selection to set as starting</param>
    /// <returns>A task that completes with result of the proposal</returns>
    Task<RenbetiaSidenavResult<List<TLookupItem>?>> ShowMultiLookupAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TLookupSidenavContentComponent, TLookupItem, TFilters, TIdentifier>(HexeLookupOptions<TLookupItem, TFilters>? lookupOptions, List<TLookupItem>? selection = null)
        where TLookupSidenavContentComponent : HexeMultiLookupSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier>
        where TLookupItem : class, ILookupItem<TIdentifier>
        where TFilters : IFilters, new();
}
