using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using Telvevan.Common.Helpers;
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Datatable;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Filters;
using Telvevan.Components.Icons;
using Telvevan.Components.Resources;
using Telvevan.Components.Routing;
using Telvevan.Components.Services;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Services.Dialog;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.Storage;
using Telvevan.Components.Services.Toast;
using Telvevan.Components.Services.Window;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Filters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Pages;

/// <summary>Base class for responsive manage/edit entity pages with a datatable, a sidenav-based filter drawer and an edit component</summary>
/// <typeparam name="TListItem">The type of the items displayed in the datatable</typeparam>
/// <typeparam name="TEntity">The type of the entity handled by the edit component</typeparam>
/// <typeparam name="TIdentifier">The type of the entity identifier</typeparam>
/// <typeparam name="TFilters">The type of the datatable filters</typeparam>
/// <typeparam name="TFiltersSidenavContentComponent">The type of the filters sidenav content component</typeparam>
/// <typeparam name="TEditComponent">The type of the component used to create or edit an entity</typeparam>
[UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Blazor binds the annotated \"DynamicComponent.Type\" parameter through the reflection based parameter binding of the framework, which isn't code we can change. Every type reaching that parameter comes from a location annotated with \"LinkerFlags.COMPONENT\", so the trimmer preserves everything the dynamic rendering needs.")]
[HexeInteropBundleType(HexeInteropBundleType.Full)]
public abstract class ManageEditEntityPageBase<TListItem, TEntity, TIdentifier, TFilters, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TFiltersSidenavContentComponent, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TEditComponent> : RenbetiaRoutableComponentWithRequirements, IDisposable
        where TListItem : class, IIdentificable<TIdentifier>
        where TEntity : class, new()
        where TFilters : class, ICloneableFilters<TFilters>
        where TFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TFilters>
        where TEditComponent : EditEntityComponentBase<TEntity, TIdentifier>
{
    #region Protected members

    protected readonly IHexeDatatableItemsProviderFactory _datatableItemsProviderFactory;
    protected readonly WebServerHttpClient _httpClient;
    protected readonly HexeEntityOperationService _entityOperationService;
    protected readonly IHexeToastService _toastService;
    protected readonly IHexeWindowService _windowService;
    protected readonly RenbetiaInMemoryStorageService _inMemoryStorageService;
    /// <summary>The name used to identify the datatable</summary>
    private readonly string _tableName;

    /// <summary>Specifies what is the Id of the currently selected item. When the selected item is null this is the same as "new item"</summary>
    [PreserveState]
    protected TIdentifier _entityIdentifier;

    /// <summary>Specifies if we are editing a new copy (a new item based on the Edit component)</summary>
    [PreserveState]
    protected bool _isEntityCopy;

    /// <summary>Specifies if currently an entity is selected</summary>
    [PreserveState]
    protected bool _isEntitySelected;

    /// <summary>The name of the URL parameter used to specify the entity identifier when opening the edit page directly (as opposed to creating a new entity)</summary>
    protected abstract string EntityIdRouteParameterName { get; }

    /// <summary>Returns the localized title of the page</summary>
    protected abstract string GetLocalizedTitle();

    /// <summary>Returns the URL used to fetch the list of items displayed by the datatable</summary>
    protected abstract string GetListUrl();

    /// <summary>Configures the datatable. This method is called at <see cref="OnInitialized"/> time.</summary>
    /// <param name="configuration">The datatable configuration. Use it to define columns and row actions</param>
    /// <param name="itemsProvider">The datatable items provider. Use it to <see cref="HexeDatatableHttpItemsProvider{TListItem,TIdentifier,TFilters}.AddTrait">add traits</see> to the datatable</param>
    protected abstract void ConfigureDatatable(HexeDatatableConfiguration<TListItem> configuration, HexeDatatableHttpItemsProvider<TListItem, TIdentifier, TFilters> itemsProvider);

    private readonly HexeDatatableConfiguration<TListItem> _datatableConfiguration = new HexeDatatableConfiguration<TListItem>();
    /// <summary>Specifies if the edit component has a stored state that must be restored when it is rendered again</summary>
    [PreserveState]
    private readonly ComponentStateReference<bool> _hasEditComponentStoredState = new ComponentStateReference<bool>(false);
    /// <summary>The datatable items provider</summary>
    protected HexeDatatableHttpItemsProvider<TListItem, TIdentifier, TFilters> DatatableItemsProvider => _datatableItemsProvider;
    /// <summary>The datatable configuration</summary>
    protected HexeDatatableConfiguration<TListItem> DatatableConfiguration => _datatableConfiguration;
    /// <summary>Reference to the current edit component instance. Returns null if no entity is being edited</summary>
    protected TEditComponent EditComponentRef => (TEditComponent)_dynamicComponentRef?.Instance;

    /// <summary>
    /// The provider is preserved with the page state so filters and loaded data survive route
    /// switches.
    /// </summary>
    [PreserveState]
    private HexeDatatableHttpItemsProvider<TListItem, TIdentifier, TFilters> _datatableItemsProvider;
    private readonly IStringLocalizer<Translations> _stringLocalizer;
    private readonly IClientApplicationConfiguration _applicationConfiguration;
    private DynamicComponent _dynamicComponentRef;
    private HexeFilterableDatatable<TIdentifier, TListItem, TFilters, TFiltersSidenavContentComponent> _datatableRef;

    /// <summary>Constructor</summary>
    public ManageEditEntityPageBase(IStringLocalizer<Translations> stringLocalizer, IHexeDatatableItemsProviderFactory datatableItemsProviderFactory, WebServerHttpClient httpClient, IClientApplicationConfiguration applicationConfiguration, HexeEntityOperationService entityOperationService, IHexeToastService toastService, IHexeWindowService windowService, RenbetiaInMemoryStorageService inMemoryStorageService)
        : base()
    {
        // The runtime type name gives each derived page its own table name.
        _tableName = GetType().Name;
        _stringLocalizer = stringLocalizer;
        _datatableItemsProviderFactory = datatableItemsProviderFactory;
        _httpClient = httpClient;
        _applicationConfiguration = applicationConfiguration;
        _entityOperationService = entityOperationService;
        _toastService = toastService;
        _windowService = windowService;
        _inMemoryStorageService = inMemoryStorageService;
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Unsubscribed in Dispose. Without that, the window service would keep calling this page
        // after it is gone.
        _windowService.OnBreakpointChanged += WindowService_OnBreakpointChangedAsync;

        //Page title
        SetLocalizedTitle(GetLocalizedTitle());

        //If the user has permissions to create new entities we add the create hotkey
        if (IsEntityCreateAllowed())
        {
            // Registered only when creation is allowed, matching the hidden create button.
            _hotKeysService.Add(_applicationConfiguration.DefaultHotKeys.New, PrepareForCreateAsync, HotKeysExclude.Default, null);
        }

        //Back key
        _hotKeysService.Add(_applicationConfiguration.DefaultHotKeys.Back, OnBackButtonClicked, HotKeysExclude.None, null);

        //Build the items provider and the datatable configuration
        _datatableItemsProvider = _datatableItemsProviderFactory.CreateHttpItemsProvider<TListItem, TIdentifier, TFilters>(GetListUrl());
        // Copying produces a new entity, so the copy action requires create permission.
        if (IsEntityCreateAllowed())
        {
            _datatableConfiguration.RowActions.Add(new HexeDatatableItemAction<TListItem>
            {
                Icon = new HexeIconName(HexeWellKnownIconType.ContentCopy),
                Description = _stringLocalizer["Copy"],
                Action = CopyAsync
            });
        }
        // Runs after the copy action is added, so that action comes first in RowActions.
        ConfigureDatatable(_datatableConfiguration, _datatableItemsProvider);
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        //Check if exists a param with the entity id to display
        if (RouteData.TryGetParamValue<TIdentifier>(EntityIdRouteParameterName, out TIdentifier entityIdentifier))
        {
            // A route parameter that is present but null opens nothing.
            if (entityIdentifier is not null)
            {
                await PrepareForEditAsync(entityIdentifier);
            }
        }
        else if (_navigationService.IsUriLocationPathEndsWith("new"))
        {
            await PrepareForCreateAsync();
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        GC.SuppressFinalize(this);
        _windowService.OnBreakpointChanged -= WindowService_OnBreakpointChangedAsync;
    }

    protected override List<HexeRoutableComponentRequirement> GetRequirements()
        => new List<HexeRoutableComponentRequirement> { };

    protected override void OnRouteActivate()
    {
        // Nothing is refreshed while the requirements are not met, because the page renders
        // RequirementNotSatisfiedContent instead.
        if (!AreRequirementsSatisfied)
        {
            return;
        }

        //Page title
        SetLocalizedTitle(GetLocalizedTitle());

        //Invalidate the datatable when it was requested through the in-memory storage
        string invalidateKey = GetInvalidateListKey();
        if (!string.IsNullOrEmpty(invalidateKey))
        {
            // GetValueAndRemove consumes the flag, so one request causes only one reload.
            if (_inMemoryStorageService.GetValueAndRemove(invalidateKey, false))
            {
                _datatableItemsProvider.Invalidate();
            }
        }
    }

    protected override void OnRouteDeactivate()
    {
        //Notify the edit component about the deactivation
        EditEntityComponentBase<TEntity, TIdentifier> entityComponent = (EditEntityComponentBase<TEntity, TIdentifier>)EditComponentRef;
        if (entityComponent is not null)
        {
            entityComponent.NotifyComponentDeactivate();
        }

        // Records whether an editor (inline or in a dialog) was open when leaving the route, so
        // that editor restores its state when the page is shown again.
        _hasEditComponentStoredState.Set(EditComponentRef is not null || _currentOpenDialogInstance is not null);
    }

    /// <summary>Returns the key used with <see cref="HexeInMemoryStorageService"/> to know if the datatable must be invalidated when navigating to this page. It can return null to disable the mechanism</summary>
    protected virtual string GetInvalidateListKey()
        => null;

    /// <summary>Indicates if the current user has permissions to create new entities. When returning false the create button and the create hotkey are not shown/enabled</summary>
    protected virtual bool IsEntityCreateAllowed()
        => true;

    /// <summary>Returns the parameters passed to the edit component. You can override this method to add more parameters (call the base method and add yours to the returned dictionary)</summary>
    protected virtual Dictionary<string, object> GetEditComponentParameters()
        => new Dictionary<string, object>()
        {
            { nameof(EditEntityComponentBase<,>.ParentStateHandler), this },
            { nameof(EditEntityComponentBase<TEntity, TIdentifier>.EntityIdentifier), _entityIdentifier },
            { nameof(EditEntityComponentBase<TEntity, TIdentifier>.IsEntityCopy), _isEntityCopy },
            { nameof(EditEntityComponentBase<TEntity, TIdentifier>.ManageRouteData), RouteData },
            { nameof(EditEntityComponentBase<TEntity, TIdentifier>.OnInvalidateManageList), EventCallback.Factory.Create(this, InvalidateItemsProvider) },
            { nameof(EditEntityComponentBase<TEntity, TIdentifier>.OnCurrentContentRender), EventCallback.Factory.Create(this, StateHasChanged) },
            { nameof(EditEntityComponentBase<TEntity, TIdentifier>.OnBottomAppBarBackButtonClicked), EventCallback.Factory.Create(this, DeselectItem) },
            { nameof(EditEntityComponentBase<TEntity, TIdentifier>.HasStoredState), _hasEditComponentStoredState.Get() },
        };

    /// <summary>Invalidates the items provider (refreshes the datatable) and deselects the current item</summary>
    protected void InvalidateItemsProvider()
    {
        // Reloads the list first, then closes the editor.
        _datatableItemsProvider.Invalidate();
        DeselectItem();
    }

    /// <summary>Deselects the current item</summary>
    protected void DeselectItem()
    {
        //Notify the edit component about the deselection
        EditEntityComponentBase<TEntity, TIdentifier> entityComponent = (EditEntityComponentBase<TEntity, TIdentifier>)EditComponentRef;
        if (entityComponent is not null)
        {
            entityComponent.NotifyBeforeEntityDeselected();
        }

        //Deselect item in the datatable
        _datatableRef.SelectItem(null);

        // Resets every selection field together. The render tree and the back key both depend on
        // _isEntitySelected and the editor reference.
        _entityIdentifier = default;
        _isEntityCopy = false;
        // Dropping the reference makes EditComponentRef null at once, so the default bottom app
        // bar is rendered again.
        _dynamicComponentRef = null;
        _isEntitySelected = false;
        _hasEditComponentStoredState.Set(false);

        //Clear the stored state
        TelleVotateService.ClearState(EditEntityComponentBase.GetStoreStateKey(this));
    }

    #endregion

    #region Private members

    /// <summary>Creates a new empty item</summary>
    protected async Task PrepareForCreateAsync()
    {
        _entityIdentifier = default;
        if (typeof(TIdentifier) == typeof(string))
        {
            // For string identifiers the new-entity marker is "0", not the default value.
            _entityIdentifier = CastToHelper<TIdentifier>.From<string>("0");
        }
        _isEntityCopy = false;
        _isEntitySelected = true;
        // Re-render before the await below, because on narrow screens it does not return until the
        // dialog is closed.
        this.StateHasChanged();
        // Below LargeDevices the editor opens as a full-screen dialog. On wider screens the inline
        // editor appears on the next render because _isEntitySelected is now true.
        if (_windowService.Breakpoint < HexeWindowBreakpoint.Lg)
        {
            await OpenEditEntityDialogComponentAsync(isEntityCreate: true);
        }
    }

    /// <summary>Opens the item with the indicated identifier for edition</summary>
    protected async Task PrepareForEditAsync(TIdentifier entityIdentifier)
    {
        //Notify the edit component about the deselection
        EditEntityComponentBase<TEntity, TIdentifier> entityComponent = (EditEntityComponentBase<TEntity, TIdentifier>)EditComponentRef;
        // Gives the current editor a chance to react before its entity is replaced.
        if (entityComponent is not null)
        {
            entityComponent.NotifyBeforeEntityDeselected();
        }

        // Switching to another entity must not restore the stored state of the previous one.
        _hasEditComponentStoredState.Set(false);
        _entityIdentifier = entityIdentifier;
        _isEntityCopy = false;
        _isEntitySelected = true;
        StateHasChanged();
        if (_windowService.Breakpoint < HexeWindowBreakpoint.Lg)
        {
            await OpenEditEntityDialogComponentAsync(isEntityCreate: false);
        }
    }

    /// <summary>Handles the row click in the datatable</summary>
    private Task EditAsync(TListItem entity)
    {
        return PrepareForEditAsync(entity.Id);
    }

    /// <summary>Handles the copy action in the datatable row actions</summary>
    private async Task CopyAsync(TListItem entity)
    {
        //Notify the edit component about the deselection
        EditEntityComponentBase<TEntity, TIdentifier> entityComponent = (EditEntityComponentBase<TEntity, TIdentifier>)EditComponentRef;
        if (entityComponent is not null)
        {
            entityComponent.NotifyBeforeEntityDeselected();
        }

        _datatableRef?.SelectItem(entity);
        // Copying another entity must not restore the stored state of the previous one.
        _hasEditComponentStoredState.Set(false);
        _entityIdentifier = entity.Id;
        _isEntityCopy = true;
        _isEntitySelected = true;
        // Copies open as a create dialog because the result is a new entity.
        if (_windowService.Breakpoint < HexeWindowBreakpoint.Lg)
        {
            await OpenEditEntityDialogComponentAsync(isEntityCreate: true);
        }
        // On narrow screens this runs only after the dialog has closed.
        StateHasChanged();
    }

    private async Task OpenEditEntityDialogComponentAsync(bool isEntityCreate)
    {
        var pageParameters = GetEditComponentParameters();
        // The dialog instance is captured as soon as it exists. The render tree and the breakpoint
        // handler use it to tell whether the editor currently lives in a dialog.
        pageParameters["OnDialogInstanceInitialized"] = EventCallback.Factory.Create<HexeDialogInstance>(this, dialogInstance =>
        {
            _currentOpenDialogInstance = (HexeDialogInstance<TEditComponent>)dialogInstance;
        });

        // This await lasts until the dialog closes, not just until it opens.
        var reason = await _dialogService.ShowAsync<TEditComponent>(new HexeDialogOptions
        {
            Title = isEntityCreate ? _stringLocalizer["Create"] : _stringLocalizer["Edit"],
            IsFullScreen = true,
            IsolateNegativeButton = true,
            NegativeButton = isEntityCreate ? null : new HexeDialogOptionsButton
            {
                Text = _stringLocalizer["Delete"],
                Color = ButtonColor.Danger
            },
            NeutralButton = new HexeDialogOptionsButton()
            {
                Text = _stringLocalizer["Cancel"]
            },
            PositiveButton = new HexeDialogOptionsButton
            {
                Text = isEntityCreate ? _stringLocalizer["Create"] : _stringLocalizer["Save"],
            }
        }, pageParameters);

        // Cleared once ShowAsync returns, so the render condition shows the inline editor again
        // and the breakpoint handler stops treating a dialog as open.
        _currentOpenDialogInstance = null;

        // Any result other than Negative clears the selection and the stored editor state. A
        // Negative result leaves the selection as it is.
        if (reason != HexeDialogResultKind.Negative)
        {
            DeselectItem();
        }

        this.StateHasChanged();
    }

    private async void WindowService_OnBreakpointChangedAsync(HexeWindowBreakpoint breakpoint)
    {
        //If the window is reduced to small devices we must close the edit component
        if (breakpoint < HexeWindowBreakpoint.Lg && _isEntitySelected && _currentOpenDialogInstance is null)
        {
            //Notify the edit component about the deactivation
            EditEntityComponentBase<TEntity, TIdentifier> entityComponent = (EditEntityComponentBase<TEntity, TIdentifier>)EditComponentRef;
            if (entityComponent is not null)
            {
                entityComponent.NotifyComponentDeactivate();
            }

            // Re-render right after the deactivate notification and before the dialog opens,
            // because OpenEditEntityDialogComponentAsync only returns once the dialog is closed.
            this.StateHasChanged();
            // Set before opening so GetEditComponentParameters passes HasStoredState = true and
            // the dialog editor restores the state the inline editor left behind.
            _hasEditComponentStoredState.Set(true);
            // A copy or an entity with the default identifier (or the "0" new-entity marker for
            // string identifiers) opens as a create dialog, with the Create title and without the
            // Delete button. Any other identifier opens as an edit dialog.
            await OpenEditEntityDialogComponentAsync(_isEntityCopy || EqualityComparer<TIdentifier>.Default.Equals(_entityIdentifier, default) || (typeof(TIdentifier) == typeof(string) && Equals(_entityIdentifier, "0")));
        }
        else if (breakpoint >= HexeWindowBreakpoint.Lg && _isEntitySelected && _currentOpenDialogInstance is not null)
        {
            //Notify the edit component about the deactivation
            ((EditEntityComponentBase<TEntity, TIdentifier>)_currentOpenDialogInstance.ContentInstance).NotifyComponentDeactivate();

            // Set before closing so the inline editor, rendered again once the dialog is gone,
            // receives HasStoredState = true and restores the dialog editor's state.
            _hasEditComponentStoredState.Set(true);
            await _currentOpenDialogInstance.CloseAsync(HexeDialogResultKind.Negative);
            this.StateHasChanged();
        }
        // Runs after either branch. In the first branch this is only reached after the dialog has
        // been closed, so the flag never stays true past a layout switch.
        _hasEditComponentStoredState.Set(false);
    }

    private void OnBackButtonClicked()
    {
        // On wide screens with a selection, Back only closes the side editor. Otherwise it leaves
        // the page.
        if (_windowService.Breakpoint >= HexeWindowBreakpoint.Lg && _isEntitySelected)
        {
            DeselectItem();
            this.StateHasChanged();
        }
        else
        {
            RemoveFromNavigation();
        }
    }

    protected virtual RenderFragment ManagePageBottomAppBarDefinition => null;

    #endregion

    #region Dialog service helpers

    private HexeDialogInstance<TEditComponent> _currentOpenDialogInstance;

    #endregion

    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (AreRequirementsSatisfied)
        {
            // IsFixed means consumers are not notified again when this value changes. The value is
            // always this page instance.
            __builder.OpenComponent<CascadingValue<ITelleVotateHandler>>(0);
            __builder.AddComponentParameter(1, "Value", this);
            __builder.AddComponentParameter(2, "IsFixed", true);
            __builder.AddComponentParameter(3, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.OpenElement(4, "div");
                __builder2.AddAttribute(5, "class", "d-flex flex-column manage-edit-page-container");
                __builder2.OpenElement(6, "div");
                __builder2.AddAttribute(7, "class", "d-flex flex-row");
                __builder2.AddAttribute(8, "data-direction", "row");
                __builder2.OpenElement(9, "div");
                // On wide screens the table takes half of the width. The other half holds the
                // editor column.
                __builder2.AddAttribute(10, "class", "d-flex flex-column " + (_windowService.Breakpoint >= HexeWindowBreakpoint.Lg ? "flex-50 flex-grow-0" : null));
                __builder2.OpenComponent<ManageEntityPageTitle>(11);
                __builder2.AddComponentParameter(12, "Title", GetLocalizedTitle());
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(13, "\r\n\r\n                    ");
                __builder2.OpenElement(14, "div");
                __builder2.AddAttribute(15, "class", "hexe-section-container");
                __builder2.OpenComponent<HexeFilterableDatatable<TIdentifier, TListItem, TFilters, TFiltersSidenavContentComponent>>(16);
                __builder2.AddComponentParameter(17, "Name", _tableName);
                __builder2.AddComponentParameter(18, "ItemsProvider", _datatableItemsProvider);
                __builder2.AddComponentParameter(19, "Configuration", _datatableConfiguration);
                __builder2.AddComponentParameter(20, "OnRowClick", EventCallback.Factory.Create<TListItem>(this, EditAsync));
                __builder2.AddComponentReferenceCapture(21, (__value) => {
                    _datatableRef = (HexeFilterableDatatable<TIdentifier, TListItem, TFilters, TFiltersSidenavContentComponent>)__value;
                });
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();

                if (_windowService.Breakpoint >= HexeWindowBreakpoint.Lg)
                {
                    __builder2.OpenElement(22, "div");
                    __builder2.AddAttribute(23, "class", "d-flex flex-column flex-50 flex-grow-0 edit-component-container pl-12");

                    // The inline editor is rendered only while no dialog holds it, so the edit
                    // component never exists twice at the same time.
                    if (_isEntitySelected && _currentOpenDialogInstance is null)
                    {
                        __builder2.OpenComponent<DynamicComponent>(24);
                        __builder2.AddComponentParameter(25, "Type", typeof(TEditComponent));
                        // Parameters are rebuilt on every render, so the current identifier, copy
                        // flag and stored-state flag reach the editor.
                        __builder2.AddComponentParameter(26, "Parameters", GetEditComponentParameters());
                        __builder2.AddComponentReferenceCapture(27, (__value) => {
                            _dynamicComponentRef = (DynamicComponent)__value;
                        });
                        __builder2.CloseComponent();
                    }
                    else
                    {
                        __builder2.OpenElement(28, "div");
                        __builder2.AddAttribute(29, "class", "hexe-section-container no-content-data-container");
                        __builder2.AddAttribute(30, "style", "margin-top: 30px;");
                        __builder2.OpenComponent<NoDataPlaceholder>(31);
                        __builder2.AddComponentParameter(32, "Icon", new HexeIconName("HexeWellKnownIconType.Inbox"));
                        __builder2.AddComponentParameter(33, "Title", (string)_stringLocalizer["NoElementSelected"]);
                        __builder2.AddComponentParameter(34, "Subtitle", (string)_stringLocalizer["GenericInitialSelectionMessage"]);
                        __builder2.CloseComponent();
                        __builder2.CloseElement();
                    }

                    __builder2.CloseElement();
                }

                __builder2.CloseElement();

                // On wide screens with an editor open, the editor provides the bottom app bar.
                // Otherwise the page's own bar with Create and Back is shown.
                if (EditComponentRef is not null && _windowService.Breakpoint >= HexeWindowBreakpoint.Lg)
                {
                    __builder2.AddContent(35, EditComponentRef.RenderBottomAppBar);
                }
                else
                {
                    __builder2.OpenComponent<ManagePageBottomAppBar>(36);
                    __builder2.AddComponentParameter(37, "CreateButtonClick", EventCallback.Factory.Create(this, PrepareForCreateAsync));
                    // Matches the create hotkey, which is only registered when creation is
                    // allowed.
                    __builder2.AddComponentParameter(38, "IsCreateButtonHidden", !IsEntityCreateAllowed());
                    __builder2.AddComponentParameter(39, "BackButtonClick", EventCallback.Factory.Create(this, OnBackButtonClicked));
                    __builder2.AddAttribute(40, "ChildContent", (RenderFragment)(__builder3 => {
                        __builder3.AddContent(41, ManagePageBottomAppBarDefinition);
                    }));
                    __builder2.CloseComponent();
                }

                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
        }
        else
        {
            __builder.AddContent(42, RequirementNotSatisfiedContent);
        }
    }

    #endregion
}
