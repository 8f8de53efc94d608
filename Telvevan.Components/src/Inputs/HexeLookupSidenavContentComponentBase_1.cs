using System.ComponentModel;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;


namespace Telvevan.Components.Inputs;

/// <summary>
/// Defines a base class for sidenav components that provide lookup and selection functionality with support for custom
/// filters and value types.
/// </summary>
/// <remarks>Inherit from this class to create sidenav content components that require searchable selection of
/// values, such as in entity lookup or picker scenarios. The class keeps the selection state up to date when the
/// selected value changes and after the first render. This class is designed for use in interactive UI contexts and is
/// not intended for direct instantiation.</remarks>
/// <typeparam name="TLookupItem">The type of the item displayed in the lookup list.</typeparam>
/// <typeparam name="TFilters">The type that represents the filters applied to the lookup list.</typeparam>
/// <typeparam name="TValue">The type of value selected and managed by the component.</typeparam>
/// <typeparam name="TIdentifier">The type used to uniquely identify each lookup item.</typeparam>
[EditorBrowsable(EditorBrowsableState.Never)]
public abstract partial class HexeLookupSidenavContentComponentBase<TLookupItem, TFilters, TValue, TIdentifier>
    : HexeLookupSidenavContentComponentBase<TValue, TFilters>, IDisposable
    where TLookupItem : class, ILookupItem<TIdentifier>
    where TFilters : IFilters
{
}
