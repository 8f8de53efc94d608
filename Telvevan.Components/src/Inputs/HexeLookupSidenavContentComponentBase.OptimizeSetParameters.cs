using System.ComponentModel;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.DropdownMenus;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Sidenavs;
using Telvevan.MVVM.Filters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;


namespace Telvevan.Components.Inputs;

public abstract partial class HexeLookupSidenavContentComponentBase<TValue, TFilters>
{
    #region Component State

    /// <summary>
    /// One source serves the component's whole lifetime; it is cancelled and disposed together in
    /// Dispose.
    /// </summary>
    private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

    [Inject] private IStringLocalizer<Translations> _stringLocalizer { get; set; } = null!;

    [Inject] private HexeNavigationService _navigationService { get; set; } = null!;

    private bool _trackParameterChanges = true;

    /// <summary>
    /// Gets or sets the value that is currently selected in the lookup.
    /// </summary>
    [Parameter]
    public TValue? Selection { get; set; }

    /// <summary>
    /// Gets or sets the lookup configuration options used to customize the behavior and appearance of the lookup
    /// component.
    /// </summary>
	[Parameter]
    public IHexeLookupOptions<TFilters> Options { get; set; }

    #endregion
    #region partial methods

    /// <summary>
    /// Renders additional actions content for the sidenav, including a "Create New" button or dropdown menu for entity
    /// creation options, if editing is not disabled.
    /// </summary>
    /// <remarks>This method generates UI for creating new entities within the sidenav based on the current
    /// configuration. If multiple creation options are available, a dropdown menu is rendered; otherwise, a single button
    /// is shown. No content is rendered if entity editing is disabled.</remarks>
    /// <param name="builder">The render tree builder used to construct the additional actions content for the sidenav.</param>
    private void RenderSidenavCreateEntityAdditionalActionsContent(RenderTreeBuilder builder)
    {
        // With editing disabled no action is rendered, not even an empty placeholder.
        if (Options.DisableEditCreateEntity)
        {
            return;
        }

        List<HexeLookupOptionsCreateEntityOption>? createEntityOptions = Options.GetCreateEntityOptions();

        // A dropdown is used only for two or more options; zero or one option falls through to the
        // single button.
        if (createEntityOptions != null && createEntityOptions.Count > 1)
        {
            builder.OpenComponent<HexeDropdownMenu>(0);

            builder.AddAttribute(1, "Class", "mr-auto");

            // Sequence 2 is used twice in this component block. The Reference fragment renders the
            // toggle button.
            builder.AddAttribute(2, "Reference", (RenderFragment<HexeDropdownMenu>)(context => (RenderTreeBuilder dropDownMenuReferenceBuilder) =>
            {
                dropDownMenuReferenceBuilder.OpenComponent<HexeButton>(0);

                dropDownMenuReferenceBuilder.AddAttribute(1, "Variant", ButtonVariant.Filled);

                // Wrapped as a non-rendering handler, so opening the menu does not re-render this
                // component.
                dropDownMenuReferenceBuilder.AddAttribute(2, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(context.Toggle)));

                dropDownMenuReferenceBuilder.AddAttribute(3, "EndIcon", new HexeIconName(HexeWellKnownIconType.ArrowDropDown));

                dropDownMenuReferenceBuilder.AddAttribute(4, "ChildContent", (RenderFragment)((RenderTreeBuilder buttonContentBuilder) =>
                {
                    buttonContentBuilder.AddContent(0, _stringLocalizer["CreateNew"]);
                }));

                dropDownMenuReferenceBuilder.CloseComponent();
            }));

            builder.AddAttribute(2, "Content", (RenderFragment)((RenderTreeBuilder dropDownMenuContentBuilder) =>
            {
                foreach (var createEntityOption in createEntityOptions)
                {
                    dropDownMenuContentBuilder.OpenComponent<HexeDropdownMenuItem>(0);

                    // Each item captures its own loop variable, so a click navigates with the
                    // arguments of that option.
                    dropDownMenuContentBuilder.AddAttribute(1, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => this.GoToCreateEntity(createEntityOption.Arguments))));

                    dropDownMenuContentBuilder.AddAttribute(2, "ChildContent", (RenderFragment)((RenderTreeBuilder dropdownMenuItemContentBuilder) =>
                    {
                        dropdownMenuItemContentBuilder.AddContent(0, createEntityOption.Description);
                    }));

                    dropDownMenuContentBuilder.CloseComponent();
                }
            }));

            builder.CloseComponent();

            return;
        }

        builder.OpenComponent<HexeButton>(0);

        builder.AddAttribute(1, "Variant", ButtonVariant.Filled);

        builder.AddAttribute(2, "Class", "mr-auto");

        // With no options the arguments are null, and the route then gets only the search text.
        builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => this.GoToCreateEntity(createEntityOptions?.FirstOrDefault()?.Arguments))));

        builder.AddAttribute(5, "ChildContent", (RenderFragment)((RenderTreeBuilder buttonContentBuilder) =>
        {
            buttonContentBuilder.AddContent(0, _stringLocalizer["CreateNew"]);
        }));

        builder.CloseComponent();
    }

    private void GoToCreateEntity(string?[]? arguments)
    {
        string? searchText = null;

        if (Options.Filters is IFuzzySearchFilter fuzzySearchFilters)
        {
            searchText = fuzzySearchFilters.SearchText;
        }

        // The current search text always comes first, even when it is null, so the create form can
        // prefill it; option arguments follow it.
        string?[] createEntityArguments = [searchText];

        if (arguments != null && arguments.Length != 0)
        {
            createEntityArguments = [.. createEntityArguments, .. arguments];
        }

        _navigationService.NavigateTo(Options.GetCreateEntityRoute(createEntityArguments));
    }

    #endregion
    #region component overrides

    /// <summary>
    /// Performs initialization logic after the component's parameters have been set and before the first render.
    /// </summary>
    /// <remarks>Override this method to execute custom initialization code that should run once when the
    /// component is created. This method is called automatically by the Blazor framework and should not be invoked
    /// directly. Always call the base implementation to ensure proper lifecycle management.</remarks>
    protected override void OnInitialized()
    {
        base.OnInitialized();

        // This hooks the create actions into the hosting sidenav; it assumes SidenavInstance is
        // already set by the time initialization runs.
        SidenavInstance.RenderAdditionalActionsContent = RenderSidenavCreateEntityAdditionalActionsContent;
    }

    #endregion
    #region IDisposable

    protected CancellationToken CancellationToken
    {
        get { return _cancellationTokenSource.Token; }
    }

    /// <summary>
    /// Releases all resources used by the current instance of the lookup sidenav content component.
    /// </summary>
    /// <remarks>Call this method when the component is no longer needed to ensure that any asynchronous
    /// operations are canceled and system resources are released promptly. After calling this method, the instance
    /// should not be used.</remarks>
    public virtual void Dispose()
    {
        // Cancelled before disposal so that operations holding CancellationToken are notified.
        _cancellationTokenSource.Cancel();

        _cancellationTokenSource.Dispose();

        GC.SuppressFinalize(this);
    }

    #endregion
    #region IHexeSidenavContentWithResult

    /// <summary>
    /// Retrieves the result value produced by the sidenav content component.
    /// </summary>
    /// <returns>The result value of type <typeparamref name="TValue"/>, or <see langword="null"/> if no result is available.</returns>
	public abstract TValue? GetResult();

    #endregion
    #region SetParametersAsync
    /// <summary>
    /// Handles changes to the selected value and triggers any necessary updates.
    /// </summary>
    /// <param name="oldValue">The previous value before the selection change. May be null if no value was previously selected.</param>
    [ObserveParameterChange(nameof(Selection))]
    protected virtual void OnSelectionChanged(TValue? oldValue)
    {
    }

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task>? invokeObserveParameterChangeMethodsTasks = null;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object?>>? changes = null;
            var renderRelevantChangeCount = 0;

            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);
             
            // Observers run before the base call; synchronous handlers such as UpdateSelection see
            // the new Selection straight away.
            InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
        }

        await base.SetParametersAsync(parameters);

        _trackParameterChanges = true;

        if (invokeObserveParameterChangeMethodsTasks is not null)
        {
            var whenAllTask = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);

            // Observers that complete synchronously do not cause an extra render.
            if (whenAllTask.Status is not TaskStatus.RanToCompletion and not TaskStatus.Canceled)
            {
                await whenAllTask;

                StateHasChanged();
            }
        }
    }

    /// <summary>
    /// Sets component parameters and tracks changes to selected parameter values.
    /// </summary>
    /// <remarks>This method updates the component's parameters and records any changes to the specified
    /// parameters for tracking purposes. It is typically used internally by the framework to support parameter change
    /// notifications and optimizations.</remarks>
    /// <param name="parameters">The collection of parameters to apply to the component.</param>
    /// <param name="changes">A dictionary to receive recorded changes for all parameters that have changed, keyed by parameter index and name.</param>
    /// <param name="previousIndex">The index of the previous parameter change group, or null if this is the first group of changes.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SetParametersAndTrackChanges(ParameterView parameters, ref global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<string, object?>> changes, ref int renderRelevantChangeCount, global::System.Int32? previousIndex = default(global::System.Int32?))
    {
        // The index gives this class its own slot in the changes map;
        // InvokeObserveParameterChangeMethods must compute the same value.
        int index = (previousIndex ?? -1) + 1;

        this._trackParameterChanges = false;

        base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, index);

        Dictionary<string, object?>? changedParameters = null;

        foreach (var parameter in parameters)
        {
            switch (parameter.Name)
            {
                case "Selection":
                    TValue? newSelection_Value = (TValue?)parameter.Value;

                    // A null to null change is ignored, so OnSelectionChanged is not called for
                    // it.
                    if (Selection is null && newSelection_Value is null)
                    {
                        continue;
                    }

                    // Unchanged values are found with the value's own Equals.
                    if (Selection is not null && Selection.Equals(parameter.Value))
                    {
                        continue;
                    }

                    TValue? oldSelection_Value = this.Selection;

                    this.Selection = newSelection_Value;

                    (changedParameters ??= [])[nameof(Selection)] = oldSelection_Value;

                    break;
                case "Options":
                    // Options changes are stored, but no observer is invoked for them in this
                    // class.
                    IHexeLookupOptions<TFilters> newOptions_Value = (IHexeLookupOptions<TFilters>)parameter.Value!;

                    if (Options is not null || parameter.Value is not null)
                    {
                        if (Options is not null && Options.Equals(parameter.Value))
                        {
                            continue;
                        }

                        IHexeLookupOptions<TFilters> oldOptions_Value = this.Options;

                        this.Options = newOptions_Value;

                        (changedParameters ??= [])[nameof(Options)] = oldOptions_Value;
                    }
                    break;
            }
        }

        if (changedParameters is not null)
        {
            (changes ??= [])[index] = changedParameters;
        }
    }

    /// <summary>
    /// Invokes parameter change observer methods for the current component and its base components.
    /// </summary>
    /// <remarks>This method processes parameter changes and triggers registered observer methods for those
    /// changes. It is typically used internally by the component framework and should not be called directly by
    /// application code.</remarks>
    /// <param name="changes">A dictionary containing parameter change information keyed by component index. The inner
    /// dictionaries map parameter names to their previous values.</param>
    /// <param name="invokeMethodTasks">A list to which the asynchronous tasks for invoking observer methods will be added. If null, a new list may
    /// be created.</param>
    /// <param name="previousIndex">The index of the previous parameter change group used for invoking observer methods, or null if not applicable.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>> changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
    {
        int index = (previousIndex ?? -1) + 1;

        base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, index);

        Dictionary<string, object?>? changedParameters = null;

        // This level has no entry when none of its parameters changed, so nothing is invoked.
        changes?.TryGetValue(index, out changedParameters);

        if (changedParameters is not null)
        {
            if (changedParameters.TryGetValue(nameof(Selection), out var oldSelection_Value))
            {
                // The previous value is passed in, and the property already holds the new one.
                this.OnSelectionChanged((TValue?)oldSelection_Value);
            }
        }
    }

    #endregion
}
