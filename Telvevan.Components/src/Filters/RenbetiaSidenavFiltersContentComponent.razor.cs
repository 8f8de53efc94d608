/*
 * Hosts a filters sidenav component chosen by type argument. It renders a div holding a
 * DynamicComponent of that type and forwards its own Filters parameter through a shared parameter
 * dictionary. Whenever Filters changes, the observer writes the new value into the dictionary, so
 * the next render passes it on. GetResult returns that same Filters value.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Sidenavs;
using Telvevan.MVVM.Filters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Filters;

/// <summary>
/// Displays the filters.
/// Can be used in an filters menu.
/// </summary>
[OptimizeSetParameters]
[UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Blazor binds the annotated \"DynamicComponent.Type\" parameter through the reflection based parameter binding of the framework, which isn't code we can change. Every type reaching that parameter comes from a location annotated with \"LinkerFlags.COMPONENT\", so the trimmer preserves everything the dynamic rendering needs.")]
public partial class RenbetiaSidenavFiltersContentComponent<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TFiltersSidenavContentComponent, TFilters> : HexeSidenavContentComponentBase, IHexeSidenavContentWithResult<TFilters>
    where TFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TFilters>
    where TFilters : IFilters
{
    /// <summary>
    /// Read once per instance. The constraint ties this type to the same TFilters that this
    /// component forwards.
    /// </summary>
    private readonly Type _filtersComponentType = typeof(TFiltersSidenavContentComponent);

    /// <summary>
    /// The "Filters" key must match the parameter name on the inner component base, because
    /// DynamicComponent passes entries by name.
    /// </summary>
    private readonly Dictionary<string, object> _filtersComponentParams = new();

    [Parameter]
    public TFilters Filters { get; set; }

    [ObserveParameterChange(nameof(Filters))]
    private void OnFiltersChanged(TFilters _) => _filtersComponentParams["Filters"] = Filters;

    /// <inheritdoc />
    public TFilters GetResult() => Filters;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "renbetia-section-container");

        // Sequence numbers stay constant so the renderer can match this component across renders
        // when diffing.
        builder.OpenComponent<DynamicComponent>(2);
        builder.AddComponentParameter(3, nameof(DynamicComponent.Type), _filtersComponentType);
        // The same dictionary instance is passed on every render. Its current entries, not a new
        // object, carry the latest Filters.
        builder.AddComponentParameter(4, nameof(DynamicComponent.Parameters), (IDictionary<string, object>)_filtersComponentParams);
        builder.CloseComponent();

        builder.CloseElement();
    }
}
