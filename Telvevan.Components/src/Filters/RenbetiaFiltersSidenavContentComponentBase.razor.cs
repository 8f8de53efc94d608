/*
 * Base for sidenav filter contents: the component receives a filters object as a parameter and
 * hands back that same value as its sidenav result.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Sidenavs;
using Telvevan.MVVM.Filters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Filters;

[OptimizeSetParameters]
public partial class RenbetiaFiltersSidenavContentComponentBase<TFilters> : HexeSidenavContentComponentBase, IHexeSidenavContentWithResult<TFilters>
            where TFilters : IFilters
{
    [Parameter]
    public TFilters Filters { get; set; }
    /// <inheritdoc />
    public TFilters GetResult() => Filters;
}
