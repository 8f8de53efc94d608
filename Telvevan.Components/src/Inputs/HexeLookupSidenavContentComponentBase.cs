using System.ComponentModel;
using Telvevan.Components.Annotations;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Sidenavs;
using Telvevan.MVVM.Filters;

namespace Telvevan.Components.Inputs;

/// <summary>
/// Provides a base class for components that handle lookup operations in a sidenav, supporting value selection and
/// integration with filters.
/// </summary>
/// <remarks>Inherit from this class to implement custom sidenav components that require lookup functionality,
/// such as selecting an item from a list or database. The base class manages lifecycle events, cancellation of
/// ongoing operations, and provides hooks for responding to selection changes. This class is marked as non-browsable
/// in design tools and is not intended for direct instantiation in user interfaces.</remarks>
/// <typeparam name="TValue">The type of value that can be selected or returned by the lookup operation.</typeparam>
/// <typeparam name="TFilters">The type of filters that can be applied to the lookup operation.</typeparam>
[EditorBrowsable(EditorBrowsableState.Never)]
[OptimizeSetParameters]
public abstract partial class HexeLookupSidenavContentComponentBase<TValue, TFilters>
    : HexeSidenavContentComponentBase, IHexeSidenavContentWithResult<TValue>, IDisposable
    where TFilters : IFilters
{
}
