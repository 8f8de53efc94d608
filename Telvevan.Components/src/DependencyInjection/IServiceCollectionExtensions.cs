/*
 * Registers the component library in a service collection. It validates the options, then
 * registers the application configuration type so that its concrete type and
 * IClientApplicationConfiguration resolve through the same registration. It adds a typed HTTP
 * client whose base address comes from the options, then registers every component service with
 * the caller's lifetime. Last come the two hosted services, R3, the hot-key service and
 * localization.
 */
using Telvevan.Common.Localization;
using Telvevan.Components.Datatable;
using Telvevan.Components.Inputs;
using Telvevan.Components.Services;
using Telvevan.Components.Services.Dialog;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Services.Popover;
using Telvevan.Components.Services.Sidenav;
using Telvevan.Components.Services.Storage;
using Telvevan.Components.Services.Toast;
using Telvevan.Components.Services.Tooltip;
using Telvevan.Components.Services.Window;
using Telvevan.Components.Shared;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using R3;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.DependencyInjection;

public static class IServiceCollectionExtensions
{
    /// <summary>
    /// The lifetime applies to the configuration and to every AddService registration. The hosted
    /// services, R3, localization and the transient hot-key service keep their own lifetimes.
    /// </summary>
    public static IServiceCollection AddTelleVo<[DynamicallyAccessedMembers(
        DynamicallyAccessedMemberTypes.PublicConstructors)] TApplicationConfiguration>(this IServiceCollection services,
        Action<RenbetiaComponentOptions> configureOptions,
        ServiceLifetime lifetime = ServiceLifetime.Singleton)
        where TApplicationConfiguration : class, IClientApplicationConfiguration
    {
        // Validation runs when IOptions<RenbetiaComponentOptions>.Value is first read, not here. A
        // missing base URL, a missing antiforgery header name or a VirtualUrlIdentifierChar left
        // at '\0' then throws an OptionsValidationException carrying the message below.
        services.AddOptions<RenbetiaComponentOptions>()
            .Configure(configureOptions)
            .Validate(options =>
            {
                if (
                    string.IsNullOrEmpty(options.WebServerBaseUrl) ||
                    string.IsNullOrEmpty(options.AntiforgeryTokenHeaderName) ||
                    options.VirtualUrlIdentifierChar == default
                )
                {
                    return false;
                }
                return true;
            }, "Invalid components configuration options. Please configure them within 'services.AddTelleVo(Action<RenbetiaComponentOptions> options)'.");

        // The concrete type is registered under itself first so the interface registration below
        // can forward to it. With Singleton, both resolve to one instance; with Scoped, to one
        // instance per scope; with Transient, each resolution builds a new object.
        AddService<TApplicationConfiguration, TApplicationConfiguration, TApplicationConfiguration>(
            services, lifetime);
        services.Add(new ServiceDescriptor(typeof(IClientApplicationConfiguration),
            (serviceProvider) => serviceProvider.GetRequiredService<TApplicationConfiguration>(), lifetime));

        // The configure callback runs each time a WebServerHttpClient is created. Reading
        // options.Value there triggers the validation above, so an empty WebServerBaseUrl fails
        // validation before the Uri constructor sees it, which is what the null-forgiving operator
        // relies on.
        services.AddHttpClient<WebServerHttpClient>((serviceProvider, httpClient) =>
        {
            IOptions<RenbetiaComponentOptions> options = serviceProvider.GetRequiredService<IOptions<RenbetiaComponentOptions>>();
            httpClient.BaseAddress = new Uri(options.Value.WebServerBaseUrl!);
        });

        AddService<TApplicationConfiguration, IHexeDatatableItemsProviderFactory, HexeDatatableItemsProviderFactory>(
            services, lifetime);
        AddService<TApplicationConfiguration, IHexeWindowService, HexeWindowService>(
            services, lifetime);
        AddService<TApplicationConfiguration, IHexeSidenavService, RenbetiaSidenavService>(
            services, lifetime);
        AddService<TApplicationConfiguration, IHexeSidenavFiltersService, RenbetiaSidenavFiltersService>(
            services, lifetime);
        AddService<TApplicationConfiguration, IHexeSidenavLookupService, RenbetiaSidenavLookupService>(
            services, lifetime);
        AddService<TApplicationConfiguration, IHexeDialogService, HexeDialogService>(
            services, lifetime);
        AddService<TApplicationConfiguration, IHexePopoverService, RenbetiaPopoverService>(
            services, lifetime);
        AddService<TApplicationConfiguration, IHexeTooltipService, HexeTooltipService>(
            services, lifetime);
        AddService<TApplicationConfiguration, IHexeToastService, HexeToastService>(
            services, lifetime);
        AddService<TApplicationConfiguration, IHexeLookupOptionsFactory, HexeLookupOptionsFactory>(
            services, lifetime);
        // Storage, overlap, navigation and entity-operation services are registered under their
        // concrete types only, so consumers must ask for those classes rather than an interface.
        AddService<TApplicationConfiguration, RenbetiaLocalStorageService, RenbetiaLocalStorageService>(
            services, lifetime);
        AddService<TApplicationConfiguration, RenbetiaSessionStorageService, RenbetiaSessionStorageService>(
            services, lifetime);
        AddService<TApplicationConfiguration, RenbetiaInMemoryStorageService, RenbetiaInMemoryStorageService>(
            services, lifetime);
        AddService<TApplicationConfiguration, HexeOverlapService, HexeOverlapService>(
            services, lifetime);
        AddService<TApplicationConfiguration, HexeNavigationService, HexeNavigationService>(
            services, lifetime);
        AddService<TApplicationConfiguration, HexeEntityOperationService, HexeEntityOperationService>(
            services, lifetime);

        return services
            .AddHostedService<TelleVoStartupHostedService>()
            .AddHostedService<ClientApplicationConfigurationHostedService>()
            .AddBlazorWebAssemblyR3()
            .AddTransient<IHexeHotKeysService, HexeHotKeysService>()
            .AddRenbetiaLocalization();
    }

    /// <summary>
    /// Adds one descriptor mapping TService to TImplementation with the given lifetime. The
    /// DynamicallyAccessedMembers annotation keeps TImplementation's public constructors when
    /// trimming, so the container can still construct it.
    /// </summary>
    private static void AddService<[DynamicallyAccessedMembers(
        DynamicallyAccessedMemberTypes.PublicConstructors)] TApplicationConfiguration, TService
        , [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors)] TImplementation>(
        IServiceCollection services, 
        ServiceLifetime lifetime)
        where TApplicationConfiguration : class, IClientApplicationConfiguration
        where TService : class
        where TImplementation : class, TService
    {
        services.Add(new ServiceDescriptor(typeof(TService), typeof(TImplementation), lifetime));
    }
}
