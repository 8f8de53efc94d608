/*
 * Renders a datatable configuration sidenav that adds a Filters tab, hosts a TFiltersComponent
 * inside it through DynamicComponent, and returns the filters together with the configuration as
 * its result. SetParametersAsync can first run a tracked pass: SetParametersAndTrackChanges
 * assigns Filters and records the old value under this class's callee index, then
 * InvokeObserveParameterChangeMethods calls OnFiltersChanged. OnFiltersChanged copies Filters into
 * the parameter dictionary given to the hosted component. On each render, BuildRenderTree
 * refreshes the displayable filter information that feeds the tab badge before the base render
 * runs.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Filters;
using Telvevan.Components.Resources;
using Telvevan.Components.Sidenavs;
using Telvevan.Components.Tabs;
using Telvevan.MVVM.Filters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Datatable
{
    /// <summary>
    /// TFiltersComponent keeps DynamicallyAccessedMembers because it reaches DynamicComponent only
    /// as a Type value in _filtersComponentType.
    /// </summary>
    [OptimizeSetParameters]
    [UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Blazor binds the annotated \"DynamicComponent.Type\" parameter through the reflection based parameter binding of the framework, which isn't code we can change. Every type reaching that parameter comes from a location annotated with \"LinkerFlags.COMPONENT\", so the trimmer preserves everything the dynamic rendering needs.")]
    public class HexeFilterableDatatableConfigurationSidenavContentComponent<
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]TFiltersComponent, TFilters>
        : HexeDatatableConfigurationSidenavContentComponent, IHexeSidenavContentWithResult<HexeFilterableDatatableConfigurationSidenavResult<TFilters>>
        where TFiltersComponent : RenbetiaFiltersSidenavContentComponentBase<TFilters>
        where TFilters : ICloneableFilters<TFilters>
    {
        private readonly IStringLocalizer<Translations> _stringLocalizer;
        private readonly IDisplayableFiltersInformationBuilder _displayableFiltersInformationBuilder;                
        /// <summary>
        /// The same dictionary instance is passed to DynamicComponent on every render, and only
        /// OnFiltersChanged writes to it, under the key "Filters", so it stays empty until a
        /// tracked Filters change happens.
        /// </summary>
        private readonly Dictionary<string, object> _filtersComponentParams;
        private readonly Type _filtersComponentType;
        /// <summary>
        /// Stays null until a render sees Filters implement IDisplayableFilters, and keeps its last
        /// value when a later Filters does not.
        /// </summary>
        private DisplayableFiltersInformation? _displayableFiltersInformation;

        public HexeFilterableDatatableConfigurationSidenavContentComponent(
            IStringLocalizer<Translations> stringLocalizer,
            IDisplayableFiltersInformationBuilder displayableFiltersInformationBuilder) : base(stringLocalizer)
        {
            _stringLocalizer = stringLocalizer;
            _displayableFiltersInformationBuilder = displayableFiltersInformationBuilder;
            _filtersComponentParams = [];
            _filtersComponentType = typeof(TFiltersComponent);
        }

        [Parameter]
        public TFilters? Filters { get; set; }

        /// <summary>
        /// Ignores valueNew and reads the property, which already holds the newly assigned value
        /// when this runs; the key must match the parameter name on the hosted filters component.
        /// </summary>
        [ObserveParameterChange(nameof(Filters))]
        private void OnFiltersChanged(TFilters? valueNew) => _filtersComponentParams["Filters"] = Filters;

        /// <summary>
        /// Hands back the current Filters reference and Configuration as they are at call time,
        /// with no cloning here.
        /// </summary>
        HexeFilterableDatatableConfigurationSidenavResult<TFilters> IHexeSidenavContentWithResult<HexeFilterableDatatableConfigurationSidenavResult<TFilters>>.GetResult()
        {
            return new HexeFilterableDatatableConfigurationSidenavResult<TFilters> { Filters = Filters, Configuration = Configuration };
        }

        public override async Task SetParametersAsync(ParameterView parameters)
        {
            List<Task>? invokeObserveParameterChangeMethodsTasks = null;
            // The flag starts true, is cleared inside SetParametersAndTrackChanges and is set
            // again only after the base call returns, so a nested call to this method in between
            // skips tracking.
            if (_trackParameterChanges)
            {
                Dictionary<int, Dictionary<string, object?>>? changes = null;
                var renderRelevantChangeCount = 0;
                SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);
                InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
            }
            // Runs after the observers have been invoked, so Filters and _filtersComponentParams
            // already hold the new value when the base processes the parameters.
            await base.SetParametersAsync(parameters);
            _trackParameterChanges = true;
            if (invokeObserveParameterChangeMethodsTasks != null)
            {
                var task = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);
                // When every observer task has already completed or been cancelled, no await or
                // extra render happens; a pending task is awaited and followed by a rerender, and
                // a faulted one rethrows at the await before StateHasChanged.
                if (task.Status != TaskStatus.RanToCompletion && task.Status != TaskStatus.Canceled)
                {
                    await task;
                    StateHasChanged();
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, ref int renderRelevantChangeCount, int? previousIndex = default)
        {
            // With no previousIndex this is 0; a caller passing 2 gets 3, and that value is passed
            // on to the base, so each level of the hierarchy gets its own key in changes.
            var currentCalleeIndex = previousIndex + 1 ?? 0;

            _trackParameterChanges = false;
            base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, currentCalleeIndex);
            Dictionary<string, object?>? propertyChanges = null;
            
            foreach (var parameter in parameters)
            {
                if (parameter.Name == "Filters")
                {
                    var value = (TFilters?)parameter.Value;
                    // Nothing is recorded when both values are null or when the current Filters
                    // equals the incoming value.
                    if (Filters != null || parameter.Value != null)
                    {
                        if(Filters != null)
                        {
                            if(Filters.Equals(parameter.Value)) continue;
                        }
                        var tempPropertyValue = Filters;
                        Filters = value;
                        (propertyChanges ??= [])["Filters"] = tempPropertyValue;
                    }                    
                }
            }
            // An entry is created only when something changed, so changes can remain null.
            if(propertyChanges != null)
                (changes ??= [])[currentCalleeIndex] = propertyChanges;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = default)
        {
            var currentCalleeIndex = previousIndex + 1 ?? 0;

            base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, currentCalleeIndex);
            {
                Dictionary<string, object?>? propertyChanges = null;
                // Tolerates a null changes dictionary; on a miss propertyChanges stays null and no
                // observer runs.
                changes?.TryGetValue(currentCalleeIndex, out propertyChanges);
                if(propertyChanges?.TryGetValue("Filters", out var value) == true)
                {
                    OnFiltersChanged((TFilters?)value);
                }
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (Filters is IDisplayableFilters displayable)
            {
                // Computed before base.BuildRenderTree so content produced during that call reads
                // the current count.
                _displayableFiltersInformation = _displayableFiltersInformationBuilder.GetDisplayableInformation(displayable);
            }
            base.BuildRenderTree(__builder);
        }

        protected override RenderFragment AdditionalTabs => __builder =>
        {
            __builder.OpenComponent<HexeTab>(0);
            __builder.AddComponentParameter(1, "Title", (string)_stringLocalizer["Filters"]);
            __builder.AddComponentParameter(2, "Id", 0);
            // A null information object makes the comparison false, so the badge is hidden and its
            // content is null.
            __builder.AddComponentParameter(3, "ShowBadge", _displayableFiltersInformation?.FiltersSetCount > 0);
            __builder.AddComponentParameter(4, "BadgeContent", _displayableFiltersInformation?.FiltersSetCount.ToString());
            // The tab is hidden when there are no filters to edit or when the configuration
            // disables filter editing.
            __builder.AddComponentParameter(5, "IsHidden", Filters == null || Configuration.DisableFiltersEdit);
            __builder.AddAttribute(6, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenElement(7, "div");
                childBuilder.AddAttribute(8, "class", "hexe-section-container");
                childBuilder.OpenComponent<DynamicComponent>(9);
                childBuilder.AddComponentParameter(10, "Type", _filtersComponentType);
                childBuilder.AddComponentParameter(11, "Parameters", _filtersComponentParams);
                childBuilder.CloseComponent();
                childBuilder.CloseElement();
            }));
            __builder.CloseComponent();
        };

        private enum HexeFilterableDatatableConfigurationSidenavTabType
        {
            Filters,
        }

        private bool _trackParameterChanges = true;
    }
}
