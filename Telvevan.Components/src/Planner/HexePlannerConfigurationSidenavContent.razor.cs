/*
 * Renders a sidenav with two tabs and reports its outcome through GetResult. The first tab renders
 * a filters component whose type is TFiltersSidenavContentComponent, and it passes Filters to that
 * component through a parameter dictionary. The second tab edits a private copy of
 * WorkingConfiguration: visible columns, display options, layout size, visualization, grouping and
 * groups data. That copy is built in OnInitialized, so it exists before the render reads it. Edits
 * reach only the copy until GetResult returns it together with the filters and a grouping-changed
 * flag.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Filters;
using Telvevan.Components.Sidenavs;
using Telvevan.MVVM.Filters;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Planner;

[OptimizeSetParameters]
[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Blazor binds the annotated \"DynamicComponent.Type\" parameter through the reflection based parameter binding of the framework, which isn't code we can change. Every type reaching that parameter comes from a location annotated with \"LinkerFlags.COMPONENT\", so the trimmer preserves everything the dynamic rendering needs.")]
public partial class HexePlannerConfigurationSidenavContentComponent<TFiltersSidenavContentComponent, TFilters, TRowIdentifier> : HexeSidenavContentComponentBase, IHexeSidenavContentWithResult<HexePlannerConfigurationSidenavResult<TFilters, TRowIdentifier>>
    where TFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TFilters>
    where TFilters : ICloneableFilters<TFilters>
    where TRowIdentifier : struct
{
    /// <summary>
    /// Filled by a reference capture when the tabs render; its CurrentContent is drawn after the
    /// tabs, and OnCurrentContentRender calls StateHasChanged so that content refreshes.
    /// </summary>
    private Tabs.HexeTabs _tabs;
    private readonly Type _filtersComponentType;
    /// <summary>
    /// Passed as the Parameters of a DynamicComponent, so each key must match a parameter name on
    /// the filters component.
    /// </summary>
    private readonly Dictionary<string, object> _filtersComponentParams;
    private HexePlannerWorkingConfiguration _workingConfiguration;

    private readonly IStringLocalizer<Resources.Translations> _stringLocalizer;
    private readonly IDisplayableFiltersInformationBuilder _displayableFiltersInformationBuilder;

    public HexePlannerConfigurationSidenavContentComponent(
        IStringLocalizer<Resources.Translations> stringLocalizer,
        IDisplayableFiltersInformationBuilder displayableFiltersInformationBuilder)
    {
        _filtersComponentType = typeof(TFiltersSidenavContentComponent);
        _filtersComponentParams = new Dictionary<string, object>();
        _stringLocalizer = stringLocalizer;
        _displayableFiltersInformationBuilder = displayableFiltersInformationBuilder;
        _trackParameterChanges = true;
    }

    [Parameter] public TFilters Filters { get; set; }
    [Parameter] public HexePlannerConfiguration<TRowIdentifier> Configuration { get; set; }
    [Parameter] public HexePlannerWorkingConfiguration WorkingConfiguration { get; set; }

    [ObserveParameterChange(nameof(Filters))]
    private void OnFiltersChanged(TFilters _)
    {
        // Replaces the entry in the same dictionary instance, so the next render hands the new
        // filters to the dynamic filters component.
        _filtersComponentParams["Filters"] = Filters;
    }

    protected override void OnInitialized()
    {
        // The with expression copies shallowly, so both sets are replaced with new ones and
        // refilled below; otherwise the checkbox toggles would change the caller's sets. Example:
        // incoming columns {1,3}, unchecking 3 leaves the copy at {1} and the original still at
        // {1,3}.
        _workingConfiguration = WorkingConfiguration with
        {
            VisibleColumnIds = new HashSet<int>(),
            ActiveDisplayOptionIds = new HashSet<int>()
        };

        foreach (var columnId in WorkingConfiguration.VisibleColumnIds)
        {
            _workingConfiguration.VisibleColumnIds.Add(columnId);
        }

        foreach (var displayOptionId in WorkingConfiguration.ActiveDisplayOptionIds)
        {
            _workingConfiguration.ActiveDisplayOptionIds.Add(displayOptionId);
        }
    }

    private void UpdateColumnSelection(int columnId, bool isSelected)
    {
        if (isSelected)
        {
            _workingConfiguration.VisibleColumnIds.Add(columnId);
        }
        else
        {
            _workingConfiguration.VisibleColumnIds.Remove(columnId);
        }
    }

    private void UpdateDisplayOptionSelection(int displayOptionId, bool isSelected)
    {
        if (isSelected)
        {
            _workingConfiguration.ActiveDisplayOptionIds.Add(displayOptionId);
        }
        else
        {
            _workingConfiguration.ActiveDisplayOptionIds.Remove(displayOptionId);
        }
    }

    /// <summary>
    /// The tuple is the (CellHeight, CellWidth) of the chosen entry in Configuration.Layout.Sizes.
    /// </summary>
    private void OnLayoutChanged((int height, int width) layout)
    {
        _workingConfiguration.CellHeight = layout.height;
        _workingConfiguration.CellWidth = layout.width;
    }

    private void OnVisualizationChanged(int visualizationId)
    {
        // First throws if no definition has this id, but the select only offers ids taken from
        // this same list.
        _workingConfiguration.ActiveVisualization = Configuration.DisplayConfiguration.VisualizationDefinitions.First(visualization => visualization.Id == visualizationId);
    }

    private void OnGroupingChanged(int groupingId)
    {
        _workingConfiguration.ActiveGrouping = Configuration.DisplayConfiguration.GroupingDefinitions.First(grouping => grouping.Id == groupingId);
    }

    private int? GetActiveGroupsDataDefinitionId()
    {
        return _workingConfiguration.ActiveGroupsDataDefinition?.Id;
    }

    private void OnGroupsDataDefinitionChanged(int? groupsDataDefinitionId)
    {
        // FirstOrDefault lets the null item ("GroupsDataHidden") clear the selection, because no
        // definition matches a null id.
        _workingConfiguration.ActiveGroupsDataDefinition = Configuration.DisplayConfiguration.GroupsDataDefinitions
            .FirstOrDefault(groupsDataDefinition => groupsDataDefinition.Id == groupsDataDefinitionId);
    }

    HexePlannerConfigurationSidenavResult<TFilters, TRowIdentifier> IHexeSidenavContentWithResult<HexePlannerConfigurationSidenavResult<TFilters, TRowIdentifier>>.GetResult()
    {
        var sidenavResult = new HexePlannerConfigurationSidenavResult<TFilters, TRowIdentifier>
        {
            Filters = Filters,
            WorkingConfiguration = _workingConfiguration,
            IsGroupingChanged = _workingConfiguration.ActiveGrouping?.Id != WorkingConfiguration.ActiveGrouping?.Id
        };

        return sidenavResult;
    }

    private enum HexePlannerConfigurationSidenavTabType
    {
        Filters,
        Configuration
    }
}
