using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Telvevan.Components.Filters;
using Telvevan.Components.Layout;
using Telvevan.MVVM.Filters;

namespace Telvevan.Components.Services.Sidenav;

/// <summary>
/// Manager for custom filter sidenavs
/// </summary>
public interface IHexeSidenavFiltersService
{
    /// <summary>
    /// Shows a filters sidenav to modify the given filters
    /// </summary>
    /// <typeparam name="TFiltersSidenavContentComponent"></typeparam>
    /// <typeparam name="TFilters"></typeparam>
    /// <param name="startingFilters">The filters to modify</param>
    /// <returns>A task that completes with result of the proposal</returns>
    Task<RenbetiaSidenavResult<TFilters>> ShowFiltersAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TFiltersSidenavContentComponent, TFilters>(TFilters? startingFilters)
        where TFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TFilters>
        where TFilters : ICloneableFilters<TFilters>;
}
