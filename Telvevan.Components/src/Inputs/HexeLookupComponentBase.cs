using Telvevan.Components.Annotations;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;


namespace Telvevan.Components.Inputs;

/// <summary>
/// Defines a base class for a generic lookup component supporting search, selection, and advanced filtering
/// capabilities.
/// </summary>
/// <remarks>Inherit from this class to create custom lookup components that provide searchable, selectable
/// input with support for fuzzy search filters and configurable options. This base class provides hooks for
/// post-processing search results and handling input text changes, making it suitable for scenarios such as entity
/// selection, autocomplete, or advanced search UIs.</remarks>
/// <typeparam name="TLookupItem">The type of items to be displayed and selected by the lookup. Must implement <see cref="ILookupItem{TIdentifier}"/>.</typeparam>
/// <typeparam name="TValue">The type of the selected value returned by the component.</typeparam>
/// <typeparam name="TFilters">The type of filter object used to constrain lookup queries. Must implement <see cref="IFuzzySearchFilter"/> and have a public parameterless constructor.</typeparam>
/// <typeparam name="TIdentifier">The type of the unique identifier for each lookup item.</typeparam>
/// <typeparam name="TLookupOptions">The type of options used to configure lookup behavior. Must implement <see cref="IHexeFuzzyLookupOptions{TFilters}"/>.</typeparam>
[OptimizeSetParameters]
public abstract partial class HexeLookupComponentBase<TLookupItem, TValue, TFilters, TIdentifier, TLookupOptions> : RenbetiaAutocompleteComponentBase<TLookupItem, TValue>
    where TLookupItem : ILookupItem<TIdentifier>
    where TFilters : IFuzzySearchFilter, new()
    where TLookupOptions : IHexeFuzzyLookupOptions<TFilters>
{
}
