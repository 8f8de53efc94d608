/*
 * Adds a sidenav picker to the single fuzzy lookup: the label click, an icon button beside the
 * input, an action row in the dropdown and a hot key all call OpenSidenavLookupAsync. That method
 * shows the TLookupSidenavContentComponent with the current options and value and, on a positive
 * result, raises ValueChanged with the returned item. The hot key is registered after the first
 * render, once the input element exists. The icon beside the input switches between opening the
 * sidenav and navigating to the edit route of the chosen item.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telvevan.Components.Buttons;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Services.Sidenav;
using Telvevan.Components.Shared;
using Telvevan.Components.Tooltips;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Inputs;

/// <summary>
/// The attribute tells the trimmer to keep every member of the content component type, which this
/// class only passes on as a type argument.
/// </summary>
public class RenbetiaSingleLookup<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TLookupSidenavContentComponent, TLookupItem, TFilters, TIdentifier>
    : RenbetiaSingleFuzzyLookup<TLookupItem, TFilters, TIdentifier, HexeLookupOptions<TLookupItem, TFilters>>
    where TLookupSidenavContentComponent : RenbetiaSingleLookupSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier>
    where TLookupItem : class, ILookupItem<TIdentifier>
    where TFilters : IFuzzySearchFilter, new()
{
    private readonly IHexeSidenavLookupService _lookupSidenav;

    /// <inheritdoc />
    public override string InputElementId { get; } = ComponentHelper.CreateUniqueId("inpslkp");
    
    public RenbetiaSingleLookup(IClientApplicationConfiguration applicationConfiguration, IStringLocalizer<Translations> stringLocalizer, HexeNavigationService navigationService, WebServerHttpClient httpClient, IHexeHotKeysService hotKeysService, IHexeSidenavLookupService lookupSidenav)
        : base(applicationConfiguration, stringLocalizer, navigationService, httpClient, hotKeysService)
    {
        _lookupSidenav = lookupSidenav;

        // Assigned before the first render, so the base render passes this handler to the input
        // container as its label click.
        OnLabelClick = EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(OpenSidenavLookupAsync));
    }

    /// <inheritdoc />
    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);

        // Runs only on the first render, so this method registers the activation key once;
        // Initialize is given the input id before the key is added.
        if (firstRender)
        {
            _hexeHotKeysService.Initialize(InputElementId);
            _hexeHotKeysService.Add(_applicationConfiguration.DefaultHotKeys.LookupActivation, OpenSidenavLookupAsync);
        }
    }

    private async Task OpenSidenavLookupAsync()
    {
        // The dropdown is closed before the disabled and read-only checks, so it closes even when
        // no sidenav opens.
        ToggleDropdown(false);

        if (Disabled || IsReadOnly) {
            return;
        }

        var data = await _lookupSidenav.ShowSingleLookupAsync<TLookupSidenavContentComponent, TLookupItem, TFilters, TIdentifier>(Options, Value);

        if (data.Kind == HexeSidenavResultKind.Positive) {
            // Not awaited, so Focus runs without waiting for the parent's handler; a non-positive
            // result leaves the value unchanged.
            ValueChanged.InvokeAsync(data.Data).AndForget();
        }

        Focus();
    }
    
    protected void GoToEditEntity(TLookupItem item) => _navigationService.NavigateTo(Options.GetEditEntityRoute(item));

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        base.BuildRenderTree(__builder);
    }

    /// <summary>
    /// With DisableEditCreateEntity true the search button shows whenever the input is editable;
    /// otherwise it shows only while Value is null. A null Options counts as false. Example: flag
    /// false and a value chosen gives false, so the view button appears instead.
    /// </summary>
    private bool IsShowLookupAdditionalContentVisible() => Options?.DisableEditCreateEntity == true ? !Disabled && !IsReadOnly : Value is null;

    protected internal override RenderFragment RenderInputAdditionalContent {
        get {
            // The base adds this fragment through AddContent, which places it in its own region,
            // so its sequence numbers starting at 0 do not clash with the base's.
            return builder => {
                if (IsShowLookupAdditionalContentVisible())
                {
                    builder.OpenComponent<HexeTooltip>(0);
                    builder.AddComponentParameter(1, "Text", _stringLocalizer["ShowLookup"].Value);
                    builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) => {
                        __builder2.OpenComponent<HexeIconButton>(3);
                        __builder2.AddComponentParameter(4, "Class", "renbetia-input-additional-icon-button");
                        __builder2.AddComponentParameter(5, "Icon", new HexeIconName(HexeWellKnownIconType.ManageSearch));
                        // In the branch where Value is null the button can show while the input is
                        // disabled or read-only, so it is disabled here too, and
                        // OpenSidenavLookupAsync returns early in that case anyway.
                        __builder2.AddComponentParameter(6, "Disabled", Disabled || IsReadOnly);
                        // Kept out of the tab order; from the keyboard the sidenav is reached
                        // through the activation hot key instead.
                        __builder2.AddComponentParameter(7, "TabIndex", -1);
                        __builder2.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(OpenSidenavLookupAsync)));
                        __builder2.CloseComponent();
                    }));
                    builder.CloseComponent();
                }
                else if (Value is not null)
                {
                    builder.OpenComponent<HexeTooltip>(9);
                    builder.AddComponentParameter(10, "Text", _stringLocalizer["View"].Value);
                    builder.AddAttribute(11, "ChildContent", (RenderFragment)((__builder2) => {
                        __builder2.OpenComponent<HexeIconButton>(12);
                        __builder2.AddComponentParameter(13, "Class", "renbetia-input-additional-icon-button");
                        __builder2.AddComponentParameter(14, "Icon", new HexeIconName(HexeWellKnownIconType.Visibility));
                        __builder2.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => {
                            // Value is read when the button is clicked, not when the fragment
                            // renders.
                            GoToEditEntity(Value);
                        })));
                        __builder2.AddComponentParameter(16, "TabIndex", -1);
                        __builder2.CloseComponent();
                    }));
                    builder.CloseComponent();
                }
            };
        }
    }

    /// <summary>
    /// The action row shows the ShowLookup text followed by the name of the activation key, and
    /// clicking it opens the sidenav, which first closes this dropdown.
    /// </summary>
    protected internal override RenderFragment RenderDropdownAdditionalContent {
        get {
            return builder => {
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "renbetia-autocomplete-dropdown-action");
                builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler(OpenSidenavLookupAsync)));
                builder.OpenElement(20, "span");
                builder.AddContent(21, _stringLocalizer["ShowLookup"]);
                builder.AddContent(22, " ");
                builder.AddContent(23, HotKeysKeyHelper.GetKeyName(_applicationConfiguration.DefaultHotKeys.LookupActivation.Key));
                builder.CloseElement();
                builder.CloseElement();
            };
        }
    }
}
