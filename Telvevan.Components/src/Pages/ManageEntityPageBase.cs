/*
 * Provides a base page that lists entities of one type in a filterable datatable, opening an
 * entity's edit route when a row is clicked and optionally offering create and copy actions.
 * Subclasses supply the title, the edit route, the list URL and the datatable setup, and may
 * supply a create route, where a null or empty create route turns creation off. OnInitialized
 * builds the items provider from the list URL before handing it, with the shared configuration, to
 * ConfigureDatatable, so subclass setup sees both. Rendering cascades the page to descendants,
 * draws the title and table, then appends a bottom bar with create and back buttons.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Telvevan.Common.Models;
using Telvevan.Components.Datatable;
using Telvevan.Components.Filters;
using Telvevan.Components.Icons;
using Telvevan.Components.Resources;
using Telvevan.Components.Routing;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Filters;

namespace Telvevan.Components.Pages;

public abstract class ManageEntityPageBase<TListItem, TIdentifier, TFilters, [System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All)] TFiltersSidenavContentComponent> : RenbetiaRoutableComponent
    where TListItem : class, IIdentificable<TIdentifier>
    where TIdentifier : struct
    where TFilters : class, ICloneableFilters<TFilters>
    where TFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TFilters>
{
    /// <summary>
    /// Created with the instance and never replaced, so row actions added by subclasses and the
    /// configuration handed to the datatable on every render are the same object.
    /// </summary>
    private readonly HexeDatatableConfiguration<TListItem> _datatableConfiguration = new()
    {
    };

    /// <summary>
    /// Computed once in OnInitialized, so later changes in what GetCreateEntityRoute returns do not
    /// update the button's hidden state or the hot key registration.
    /// </summary>
    private bool _isCreationDisallowed;

    /// <summary>
    /// Assigned in OnInitialized and null until then, so DatatableItemsProvider must not be read
    /// before initialization.
    /// </summary>
    [PreserveState] private HexeDatatableHttpItemsProvider<TListItem, TIdentifier, TFilters> _datatableItemsProvider = null!;
    private readonly string _tableName;
    private readonly IClientApplicationConfiguration _applicationConfiguration;
    private readonly IStringLocalizer<Translations> _stringLocalizer;
    private readonly IHexeDatatableItemsProviderFactory _datatableItemsProviderFactory;

    protected abstract string GetLocalizedTitle();

    protected abstract string GetEditEntityRoute(TListItem entity);

    protected abstract string GetListUrl();

    protected abstract void ConfigureDatatable(HexeDatatableConfiguration<TListItem> configuration, HexeDatatableHttpItemsProvider<TListItem, TIdentifier, TFilters> itemsProvider);

    /// <summary>
    /// Rendered inside the bottom bar ahead of the create and back definitions; null adds nothing.
    /// </summary>
    protected virtual RenderFragment? BottomAppBarAdditionalContent => null;

    protected HexeDatatableHttpItemsProvider<TListItem, TIdentifier, TFilters> DatatableItemsProvider => _datatableItemsProvider;

    protected HexeDatatableConfiguration<TListItem> DatatableConfiguration => _datatableConfiguration;

    protected ManageEntityPageBase(IStringLocalizer<Telvevan.Components.Resources.Translations> stringLocalizer,
        IHexeDatatableItemsProviderFactory datatableItemsProviderFactory,
        IClientApplicationConfiguration applicationConfiguration)
    {
        // Uses the runtime type, so the table is named after the concrete subclass rather than
        // this base class; a subclass called ManageOrdersPage yields "ManageOrdersPage".
        this._tableName = this.GetType().Name;
        this._stringLocalizer = stringLocalizer;
        this._datatableItemsProviderFactory = datatableItemsProviderFactory;
        this._applicationConfiguration = applicationConfiguration;
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        SetLocalizedTitle(GetLocalizedTitle());

        // A null and an empty route both disallow creation, matching the guard in the navigation
        // methods.
        _isCreationDisallowed = string.IsNullOrEmpty(GetCreateEntityRoute());

        if (!_isCreationDisallowed)
        {
            // Registered only when creation is allowed, so pages without a create route leave the
            // New hot key unbound.
            this._hotKeysService.Add(this._applicationConfiguration.DefaultHotKeys.New, NavigateToCreateEntity);
        }

        // Must run before ConfigureDatatable, which receives this provider.
        _datatableItemsProvider = _datatableItemsProviderFactory.CreateHttpItemsProvider<TListItem, TIdentifier, TFilters>(GetListUrl());

        ConfigureDatatable(_datatableConfiguration, _datatableItemsProvider);
    }

    /// <summary>
    /// The default null means a hidden create button, no New hot key and a copy action that does
    /// nothing.
    /// </summary>
    protected virtual string? GetCreateEntityRoute() => null;

    /// <summary>
    /// Adds a Copy row action to the shared configuration; calling it inside ConfigureDatatable
    /// puts the action in place before the first render.
    /// </summary>
    protected void EnableEntityCopyAction()
    {
        _datatableConfiguration.RowActions.Add(new HexeDatatableItemAction<TListItem>
        {
            Icon = new HexeIconName(HexeWellKnownIconType.ContentCopy),
            Description = _stringLocalizer["Copy"],
            Action = entity =>
            {
                NavigateToCopyEntity(entity);
                return Task.CompletedTask;
            }
        });
    }

    private void NavigateToEditEntity(TListItem entity)
    {
        _navigationService.NavigateTo(GetEditEntityRoute(entity));
    }

    private void NavigateToCreateEntity()
    {
        var routeTemplate = GetCreateEntityRoute();
        if (string.IsNullOrEmpty(routeTemplate))
        {
            // The route is read again here rather than taken from _isCreationDisallowed, so an
            // empty route at call time simply does nothing.
            return;
        }

        _navigationService.NavigateTo(routeTemplate);
    }

    private void NavigateToCopyEntity(TListItem entity)
    {
        var routeTemplate = GetCreateEntityRoute();
        if (string.IsNullOrEmpty(routeTemplate))
        {
            return;
        }

        // For a create route of /orders/new and an entity with Id 42 this gives
        // /orders/new?copy=42.
        var route = routeTemplate + $"?copy={entity.Id}";

        _navigationService.NavigateTo(route);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Cascades the page itself as an ITelleVotateHandler; IsFixed tells Blazor the value never
        // changes, so descendants are not re-notified when the page rerenders.
        __builder.OpenComponent<CascadingValue<ITelleVotateHandler>>(0);
        __builder.AddComponentParameter(1, "Value", this);
        __builder.AddComponentParameter(2, "IsFixed", true);
        __builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenComponent<ManageEntityPageTitle>(4);
            contentBuilder.AddComponentParameter(5, "Title", GetLocalizedTitle());
            contentBuilder.CloseComponent();

            contentBuilder.OpenElement(7, "div");
            contentBuilder.AddAttribute(8, "class", "hexe-section-container");
            contentBuilder.OpenComponent<HexeFilterableDatatable<TIdentifier, TListItem, TFilters, TFiltersSidenavContentComponent>>(9);
            contentBuilder.AddComponentParameter(10, "Name", _tableName);
            // Cast to the base provider type that the datatable parameter expects.
            contentBuilder.AddComponentParameter(11, "ItemsProvider", (HexeDatatableItemsProvider<TListItem, TFilters>)_datatableItemsProvider);
            contentBuilder.AddComponentParameter(12, "Configuration", _datatableConfiguration);
            // Clicking a row navigates to the route GetEditEntityRoute returns for that row.
            contentBuilder.AddComponentParameter(13, "OnRowClick", EventCallback.Factory.Create<TListItem>(this, NavigateToEditEntity));
            contentBuilder.CloseComponent();
            contentBuilder.CloseElement();
        }));
        __builder.CloseComponent();

        __builder.OpenComponent<ManagePageBottomAppBar>(15);
        // This callback always has a delegate, so the bar always renders the create definition and
        // _isCreationDisallowed only hides it.
        __builder.AddComponentParameter(16, "CreateButtonClick", EventCallback.Factory.Create(this, NavigateToCreateEntity));
        __builder.AddComponentParameter(17, "IsCreateButtonHidden", _isCreationDisallowed);
        // The back callback is likewise always bound, so the back button is always present.
        __builder.AddComponentParameter(18, "BackButtonClick", EventCallback.Factory.Create(this, RemoveFromNavigation));
        __builder.AddComponentParameter(19, "ChildContent", (RenderFragment)(appBarBuilder =>
        {
            appBarBuilder.AddContent(20, BottomAppBarAdditionalContent);
        }));
        __builder.CloseComponent();
    }
}
