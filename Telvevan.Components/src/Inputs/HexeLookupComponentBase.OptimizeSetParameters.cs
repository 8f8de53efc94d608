using Telvevan.Components.Annotations;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;


namespace Telvevan.Components.Inputs;

public abstract partial class HexeLookupComponentBase<TLookupItem, TValue, TFilters, TIdentifier, TLookupOptions>
{
    protected readonly IStringLocalizer<Translations> _stringLocalizer;

    protected readonly HexeNavigationService _navigationService;

    private readonly WebServerHttpClient _httpClient;

    protected readonly IHexeHotKeysService _hexeHotKeysService;

    [Parameter, EditorRequired] public TLookupOptions? Options { get; set; } = default!;

    /// <summary>
    /// Initializes a new instance of the HexeLookupComponentBase class with the specified services and configuration
    /// dependencies.
    /// </summary>
    /// <remarks>Use this constructor to create a derived lookup component with the necessary services and
    /// configuration for supporting hot keys, navigation, localization, and HTTP communication. The configured delegates
    /// enable customizable string conversion and asynchronous search operations for lookup items.</remarks>
    /// <param name="applicationConfiguration">
    /// The configuration service used to access application-wide settings and feature flags.
    /// </param>
    /// <param name="stringLocalizer">
    /// The localization service used to retrieve localized strings for user interface elements.
    /// </param>
    /// <param name="navigationService">
    /// The service responsible for programmatic navigation within the application.
    /// </param>
    /// <param name="httpClient">
    /// The HTTP client used to communicate with the server for retrieving lookup data.
    /// </param>
    /// <param name="hotKeysService">
    /// The service for managing keyboard shortcuts and hot key actions within the component.
    /// </param>
    public HexeLookupComponentBase(IClientApplicationConfiguration applicationConfiguration, IStringLocalizer<Translations> stringLocalizer, HexeNavigationService navigationService, WebServerHttpClient httpClient, IHexeHotKeysService hotKeysService)
        : base(applicationConfiguration)
    {
        _stringLocalizer = stringLocalizer;
        _navigationService = navigationService;
        _httpClient = httpClient;
        _hexeHotKeysService = hotKeysService;

        // Items are displayed through their own description; the lambda is static, so it cannot
        // capture instance state.
        ToStringFunc = static value =>
        {
            return value.GetDescription();
        };

        // Every autocomplete query is routed through the server search below, not through a local
        // list.
        SearchFunc = SearchAsync;
    }

    public override void Dispose()
    {
        base.Dispose();

        // Called after base cleanup so the finalizer is skipped only once the base has been
        // released.
        GC.SuppressFinalize(this);

        // The hot key service is disposed here, so this component is treated as owning it.
        _hexeHotKeysService.Dispose();
    }
}
