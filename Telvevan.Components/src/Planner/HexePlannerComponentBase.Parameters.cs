using Telvevan.Common.Extensions;
using Telvevan.Common.Models;
using Telvevan.Components.Abstractions.Extensions;
using Telvevan.Components.Annotations;
using Telvevan.Components.Generators.SetParameters;
using Telvevan.Components.InteractableSvg;
using Telvevan.Components.Planner.Internals;
using Telvevan.Components.Planner.Observables.Extensions;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Tasks.Extensions;
using Telvevan.MVVM;
using Telvevan.MVVM.ComponentModel;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using R3;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Planner;

/// <summary>
/// Defines the base class for the Hexe planner component.
/// </summary>
/// <typeparam name="TItem">Type of the item handled by the planner.</typeparam>
/// <typeparam name="TItemIdentifier">Type of item identifier.</typeparam>
/// <typeparam name="TRowIdentifier">Type of row identifier.</typeparam>
/// <typeparam name="TRowFilters">Type of filters for rows.</typeparam>
/// <typeparam name="TRowFiltersSidenavContentComponent">Type of filters sidenav content component.</typeparam>
[OptimizeSetParameters]
public partial class HexePlannerComponentBase<TItem, TItemIdentifier, TRowIdentifier,
    TRowFilters, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TRowFiltersSidenavContentComponent> : HexeInteractableSvgComponentBase, IDisposable
    where TRowIdentifier : struct
    where TRowFilters : class, ICloneableFilters<TRowFilters>, IDisplayableFilters where TRowFiltersSidenavContentComponent : Filters.HexeFiltersSidenavContentComponentBase<TRowFilters>
    where TItem : HexePlannerItemBase<TItemIdentifier, TRowIdentifier>
{
    #region Fields

    private int _numberOfDayColumns, _numberOfRows, _leftColumnWidth, _headerRowsHeight;

    [PreserveState] private readonly ComponentStateReference<DateOnly> _startDate;

    [PreserveState] protected ComponentStateReference<HexePlannerWorkingConfiguration> _plannerActiveConfiguration;

    protected HexePlannerRow<TRowIdentifier>[] _visibleRows = [];

    private protected readonly Dictionary<TItemIdentifier, RenderItemElementBase<TItem>> _renderItems = [];
    private protected readonly Dictionary<TRowIdentifier, RenderItemElementBase<TItem>[]> _renderItemsByRow = [];
    private protected readonly Dictionary<int, RenderItemElementBase<TItem>[]> _renderItemsByFooterRow = [];
    private readonly Dictionary<TItemIdentifier, int> _footerRowByItemId = [];
    private readonly Dictionary<RenderAreaId, RenderItemDisabledPeriod<TRowIdentifier>> _renderDisabledPeriod = [];
    private readonly Dictionary<ItemGroupKey, Dictionary<DateOnly, HexePlannerGroupData>> _renderGroupsData = [];
    private readonly Dictionary<Guid, int> _rowYCoordinatesCache = [];

    /// <summary>
    /// Indicates if we should track parameters changes.
    /// It is set to true only after the initial call to SetParametersAsync.
    /// Method ObserveParameterChange should be executed only after the initial call to SetParametersAsync.
    /// </summary>
    private bool _trackParameterChanges;

    #endregion

    #region Public parameters

    /// <summary>
    /// Gets or sets the state handler of parent component.
    /// It could be used to manage This component state by the specified parent component.
    /// </summary>
    [Parameter]
    public ITelleVotateHandler? ParentStateHandler { get; set; }

    /// <summary>
    /// Gets or sets the configuration of the planner.
    /// </summary>
    [Parameter]
    public HexePlannerConfiguration<TRowIdentifier>? Configuration { get; set; }

    /// <summary>
    /// Gets or sets the current filters.
    /// </summary>
    [Parameter, AutoObserveParameterChange(nameof(OnRowFiltersChangedAsync))]
    public TRowFilters? RowFilters { get; set; }

    /// <summary>
    /// Gets or sets the event callback that is fired when <see cref="RowFilters"/> changes.
    /// </summary>
    [Parameter]
    public EventCallback<TRowFilters> RowFiltersChanged { get; set; }

    /// <summary>
    /// Gets or sets the items provider.
    /// </summary>
    [Parameter, AutoObserveParameterChange]
    public HexePlannerItemProvider<TItem, TItemIdentifier, TRowIdentifier>? ItemsProvider { get; set; }

    /// <summary>
    /// Gets or sets the content of Period tooltip.
    /// </summary>
    [Parameter]
    public RenderFragment<HexePlannerEventArguments<TItem>>? ItemTooltipContent { get; set; }

    /// <summary>
    /// Gets or sets the callback function invoked when an item is clicked.
    /// </summary>
    [Parameter]
    public EventCallback<HexePlannerEventArguments<TItem>> OnItemClick { get; set; }

    /// <summary>
    /// Gets or sets the callback function invoked when a disabled item is clicked.
    /// </summary>
    [Parameter]
    public EventCallback<HexePlannerEventArguments<HexePlannerDisabledPeriod<TRowIdentifier>>> OnDisabledItemClick { get; set; }

    /// <summary>
    /// Gets or sets the callback function invoked when a planner period is selected.
    /// </summary>
    [Parameter]
    public EventCallback<HexePlannerSelection<TRowIdentifier, TItem>> OnPeriodSelection { get; set; }

    /// <summary>
    /// Gets or sets the callback function invoked when an item drag operation ends.
    /// </summary>
    [Parameter]
    public EventCallback<HexePlannerDragEndEventArguments<TRowIdentifier, TItem>> OnDragItemEnd { get; set; }

    /// <summary>
    /// Gets or sets the callback function invoked when the mode changes.
    /// </summary>
    [Parameter]
    public EventCallback<int> OnModeChanged { get; set; }

    /// <summary>
    /// Gets or sets a value indicating if the component is disabled.
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }

    #endregion

    #region Private properties

    /// <summary>
    /// Gets a value indicating if this component is fully initialized.
    /// </summary>
    protected bool IsInitialized { get; private set; }

    #endregion

    #region Public parameters life-cycle methods

    /// <inheritdoc/>
    [GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task>? invokeObserveParameterChangeMethodsTasks = null;
        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object>>? changes = null;
            // Work only if we have already initialized values
            SetParametersAndTrackChanges(parameters, ref changes);
            InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
        }
        await base.SetParametersAsync(parameters);
        _trackParameterChanges = true;
        IsInitialized = true;

        if (invokeObserveParameterChangeMethodsTasks is not null)
        {
            var whenAllTask = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);
            if (whenAllTask is { Status: not TaskStatus.RanToCompletion and not TaskStatus.Canceled })
            {
                await whenAllTask;
                StateHasChanged();
            }
        }
    }

    /// <summary>
    /// Compares the current <see cref="ParameterView"/> with the existing state of the component to track changes.
    /// If the component has already been initialized, changes are recorded in <paramref name="changes"/>.
    /// After execution, <see cref="_trackParameterChanges"/> is set to <c>false</c> to ensure tracking occurs only once.
    /// This method is called by the generated <see cref="SetParametersAsync"/> code in the generated file.
    /// </summary>
    /// <param name="parameters">The new <see cref="ParameterView"/> received by the component.</param>
    /// <param name="changes">A reference to the dictionary used to store the detected parameter changes.</param>
    /// <param name="previousIndex">An optional index associated with the previous state.</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>>? changes, int? previousIndex = default)
    {
        int currentIndex = (previousIndex + 1) ?? 0;
        _trackParameterChanges = false;
        Dictionary<string, object>? localChanges = null;
        foreach (var parameter in parameters)
        {
            switch (parameter.Name)
            {
                case "ParentStateHandler":

                    var castedParentStateHandlervalue = (ITelleVotateHandler?)parameter.Value;
                    if (ParentStateHandler is null ? parameter.Value is not null : !ParentStateHandler.Equals(parameter.Value))
                    {
                        var lastParentStateHandlervalue = ParentStateHandler;
                        ParentStateHandler = castedParentStateHandlervalue;
                        (localChanges ??= new Dictionary<string, object>())["ParentStateHandler"] = lastParentStateHandlervalue!;
                    }
                    break;

                case "Configuration":

                    var castedConfigurationvalue = (HexePlannerConfiguration<TRowIdentifier>?)parameter.Value;
                    if (Configuration is null ? parameter.Value is not null : !Configuration.Equals(parameter.Value))
                    {
                        var lastConfigurationvalue = Configuration;
                        Configuration = castedConfigurationvalue;
                        (localChanges ??= new Dictionary<string, object>())["Configuration"] = lastConfigurationvalue!;
                    }
                    break;

                case "RowFilters":

                    var castedRowFiltersvalue = (TRowFilters?)parameter.Value;
                    if (RowFilters is null ? parameter.Value is not null : !RowFilters.Equals(parameter.Value))
                    {
                        var lastRowFiltersvalue = RowFilters;
                        RowFilters = castedRowFiltersvalue;
                        (localChanges ??= new Dictionary<string, object>())["RowFilters"] = lastRowFiltersvalue!;
                    }
                    break;

                case "RowFiltersChanged":

                    var castedRowFiltersChangedvalue = (EventCallback<TRowFilters>)parameter.Value;
                    if (!RowFiltersChanged.Equals(parameter.Value))
                    {
                        var lastRowFiltersChangedvalue = RowFiltersChanged;
                        RowFiltersChanged = castedRowFiltersChangedvalue;
                        (localChanges ??= new Dictionary<string, object>())["RowFiltersChanged"] = lastRowFiltersChangedvalue!;
                    }
                    break;

                case "ItemsProvider":

                    var castedItemsProvidervalue = (HexePlannerItemProvider<TItem, TItemIdentifier, TRowIdentifier>?)parameter.Value;
                    if (ItemsProvider is null ? parameter.Value is not null : !ItemsProvider.Equals(parameter.Value))
                    {
                        var lastItemsProvidervalue = ItemsProvider;
                        ItemsProvider = castedItemsProvidervalue;
                        (localChanges ??= new Dictionary<string, object>())["ItemsProvider"] = lastItemsProvidervalue!;
                    }
                    break;

                case "ItemTooltipContent":

                    var castedItemTooltipContentvalue = (RenderFragment<HexePlannerEventArguments<TItem>>?)parameter.Value;
                    if (ItemTooltipContent is null ? parameter.Value is not null : !ItemTooltipContent.Equals(parameter.Value))
                    {
                        var lastItemTooltipContentvalue = ItemTooltipContent;
                        ItemTooltipContent = castedItemTooltipContentvalue;
                        (localChanges ??= new Dictionary<string, object>())["ItemTooltipContent"] = lastItemTooltipContentvalue!;
                    }
                    break;

                case "OnItemClick":

                    var castedOnItemClickvalue = (EventCallback<HexePlannerEventArguments<TItem>>)parameter.Value;
                    if (!OnItemClick.Equals(parameter.Value))
                    {
                        var lastOnItemClickvalue = OnItemClick;
                        OnItemClick = castedOnItemClickvalue;
                        (localChanges ??= new Dictionary<string, object>())["OnItemClick"] = lastOnItemClickvalue!;
                    }
                    break;

                case "OnDisabledItemClick":

                    var castedOnDisabledItemClickvalue = (EventCallback<HexePlannerEventArguments<HexePlannerDisabledPeriod<TRowIdentifier>>>)parameter.Value;
                    if (!OnDisabledItemClick.Equals(parameter.Value))
                    {
                        var lastOnDisabledItemClickvalue = OnDisabledItemClick;
                        OnDisabledItemClick = castedOnDisabledItemClickvalue;
                        (localChanges ??= new Dictionary<string, object>())["OnDisabledItemClick"] = lastOnDisabledItemClickvalue!;
                    }
                    break;

                case "OnPeriodSelection":

                    var castedOnPeriodSelectionvalue = (EventCallback<HexePlannerSelection<TRowIdentifier, TItem>>)parameter.Value;
                    if (!OnPeriodSelection.Equals(parameter.Value))
                    {
                        var lastOnPeriodSelectionvalue = OnPeriodSelection;
                        OnPeriodSelection = castedOnPeriodSelectionvalue;
                        (localChanges ??= new Dictionary<string, object>())["OnPeriodSelection"] = lastOnPeriodSelectionvalue!;
                    }
                    break;

                case "OnDragItemEnd":

                    var castedOnDragItemEndvalue = (EventCallback<HexePlannerDragEndEventArguments<TRowIdentifier, TItem>>)parameter.Value;
                    if (!OnDragItemEnd.Equals(parameter.Value))
                    {
                        var lastOnDragItemEndvalue = OnDragItemEnd;
                        OnDragItemEnd = castedOnDragItemEndvalue;
                        (localChanges ??= new Dictionary<string, object>())["OnDragItemEnd"] = lastOnDragItemEndvalue!;
                    }
                    break;

                case "OnModeChanged":

                    var castedOnModeChangedvalue = (EventCallback<int>)parameter.Value;
                    if (!OnModeChanged.Equals(parameter.Value))
                    {
                        var lastOnModeChangedvalue = OnModeChanged;
                        OnModeChanged = castedOnModeChangedvalue;
                        (localChanges ??= new Dictionary<string, object>())["OnModeChanged"] = lastOnModeChangedvalue!;
                    }
                    break;

                case "Disabled":

                    var castedDisabledvalue = (bool)parameter.Value;
                    if (!Disabled.Equals(parameter.Value))
                    {
                        var lastDisabledvalue = Disabled;
                        Disabled = castedDisabledvalue;
                        (localChanges ??= new Dictionary<string, object>())["Disabled"] = lastDisabledvalue!;
                    }
                    break;

                default:
                    break;
            }
        }
        if (localChanges != null)
        {
            (changes ??= [])[currentIndex] = localChanges;
        }
    }

    /// <summary>
    /// Invokes the necessary parameter change-observing methods if any changes were detected.
    /// This method is also called by the generated <see cref="SetParametersAsync"/> code.
    /// </summary>
    /// <param name="changes">The dictionary containing the detected changes per parameter.</param>
    /// <param name="invokeMethodTasks">The list of tasks that are waiting for in SetParametersAsync.</param>
    /// <param name="previousIndex">An optional index associated with the previous state.</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = default)
    {
        int currentIndex = (previousIndex + 1) ?? 0;
        Dictionary<string, object>? localChanges = null;
        changes?.TryGetValue(currentIndex, out localChanges);
        if (localChanges != null)
        {
            if (localChanges.TryGetValue("ItemsProvider", out var itemsProviderOutput))
            {
                OnItemsProviderParametersChanged((HexePlannerItemProvider<TItem, TItemIdentifier, TRowIdentifier>)itemsProviderOutput);
            }

            if (localChanges.TryGetValue("Configuration", out var configurationOutput))
            {
                OnConfigurationParameterChanged((HexePlannerConfiguration<TRowIdentifier>)configurationOutput);
            }

            if (localChanges.TryGetValue("RowFilters", out var rowFiltersOutput))
            {
                (invokeMethodTasks ??= []).Add(
                    OnRowFiltersChangedAsync((TRowFilters)rowFiltersOutput));
            }

            if (localChanges.TryGetValue("ParentStateHandler", out var parentStateHandlerOutput))
            {
                OnParentStateHandlerChanged((ITelleVotateHandler)parentStateHandlerOutput);
            }
        }
    }

    #endregion
}
