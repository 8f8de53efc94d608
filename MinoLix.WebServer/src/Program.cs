/*
 * Boots the MinoLix web host. It builds a configuration from an embedded appsettings.json overlaid
 * by an optional override file in the platform data directory, and feeds it to both a bootstrap
 * Serilog logger and the host's logger. It then registers database, device, update and SignalR
 * services, sets up the HTTP pipeline and runs. GetStartupData supplies the data directory and the
 * service-hosting hook for the current OS. The --run-as-service flag decides whether that hook,
 * the update background services and Windows event log output are used. Main returns 0 after the
 * host stops and 1 if building or running throws, flushing the log either way.
 */
using MinoLix.WebServer.BackgroundServices;
using MinoLix.WebServer.Database;
using MinoLix.WebServer.Endpoints;
using MinoLix.WebServer.Http;
using MinoLix.WebServer.Managers.Device;
using MinoLix.WebServer.Managers.Settings;
using MinoLix.WebServer.Managers.Update;
using MinoLix.WebServer.SignalR;
using Telvevan.Common.Extensions;
using Telvevan.Common.Hosting.Startup;
using Telvevan.Common.Serialization.Json;
using Telvevan.Extensions.Logging;
using Telvevan.Extensions.Logging.Serilog;
using Telvevan.WebServer.Extensions;
using Telvevan.WebServer.Middlewares;
using ZalsaTro.Shared.ViewModels;
using MinoLix.Common.ViewModels;
using MinoLix.Utilities.Shared;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.Json;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.Extensions.Hosting;
using Serilog;
using System.Reflection;
using Telvevan.Database.Sqlite.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Components.WebAssembly.Server;
using Telvevan.Device.DependencyInjection;
using System.Text.Json;

namespace MinoLix.WebServer;

public static class Program
{
    /// <summary>
    /// The null-forgiving operator assumes the assembly carries a version; the string is handed to
    /// ConfigureLocalWebApplication.
    /// </summary>
    internal static readonly string SERVICE_VERSION = Assembly.GetExecutingAssembly().GetName().Version!.ToString();

    private const string OVERRIDE_APPSETTINGS_FILE_NAME = "appsettings.override.json";

    public static async Task<int> Main(string[] args)
    {
        // Matched as an exact argument anywhere in args; it is still passed on to
        // WebApplication.CreateBuilder below.
        var runAsService = args.Contains("--run-as-service");

        var version = Assembly.GetExecutingAssembly().GetName().Version!;

        // Runs before the try block and before Log.Logger is set, so a
        // PlatformNotSupportedException here, or a missing embedded resource below, ends Main
        // without the fatal log entry.
        var startupData = GetStartupData();

        var overrideAppSettingsPath = Path.Combine(startupData.BaseAdditionalFilePath, OVERRIDE_APPSETTINGS_FILE_NAME);

        // Load embedded appsettings as base
        var embeddedAppSettings = GetEmbeddedResourceStream("appsettings.json");

        // Later sources win, so keys in the override file replace embedded ones; optional: true
        // ignores a missing file, and with reloadOnChange off, edits need a restart.
        var embeddedOverrideConfiguration = new ConfigurationBuilder()
            .AddJsonStream(embeddedAppSettings)
            .AddJsonFile(overrideAppSettingsPath, optional: true, reloadOnChange: false)
            .Build();

        // Covers messages logged before the host exists, reading the same Logging section as the
        // host logger configured later.
        Log.Logger = SerilogHelper.CreateBootstrapLogger("MinoLix", logginConfigurationBuilder =>
        {
            // The bootsrap logger must also read the appsettings.override.json
            logginConfigurationBuilder
                .ReadFromConfiguration(embeddedOverrideConfiguration, "Logging")
                .WriteToConsole();

            if (OperatingSystem.IsWindows() && runAsService)
            {
                logginConfigurationBuilder.WriteToEventLog("MinoLix");
            }
        });

        Log.Information($"MinoLix version: {version} running on {startupData.OSDescription}");
        Log.Information($"Launched with args: {(args.Length == 0 ? "(empty)" : string.Join("; ", args))}");

        Log.Information($"Search for override appsettings in '{overrideAppSettingsPath}'");
        // Only reports the file; it was already loaded (or skipped) by the builder above.
        if (File.Exists(overrideAppSettingsPath))
        {
            Log.Warning("Found appsettings override file!");
        }
        else
        {
            Log.Information("No appsettings override file found.");
        }

        try
        {
            var builder = WebApplication.CreateBuilder(args);

            // Appended after the builder's default sources, so embedded and override values take
            // precedence over them.
            builder.Configuration.AddConfiguration(embeddedOverrideConfiguration);

            builder.ConfigureEntryWebApplication(
                "MinoLix",
                null,
                addHealthCheck: true,
                logginConfigurationBuilder =>
                {
                    // The override appsettings has override power to the embedded appsettings
                    logginConfigurationBuilder.ReadFromConfiguration(embeddedOverrideConfiguration, sectionName: "Logging");

                    if (OperatingSystem.IsWindows() && runAsService)
                    {
                        logginConfigurationBuilder.WriteToEventLog("MinoLix");
                    }
                });

            builder.Services.AddHostedService<DatabaseInitializationService>();

            // Only a service run gets the OS service lifetime and the update services; both update
            // services share the same pending-updates directory.
            if (runAsService)
            {
                startupData.ConfigureHostAsService(builder.Host);

                var pendingUpdatesDir = Path.Combine(startupData.BaseAdditionalFilePath, "updates", "pending");

                // Built by hand because the constructor takes two plain path strings besides the
                // logger.
                builder.Services.AddHostedService(provider =>
                    new UpdateCleanupBackgroundService(AppContext.BaseDirectory, pendingUpdatesDir, provider.GetRequiredService<ILogger<UpdateCleanupBackgroundService>>()));

                // ActivatorUtilities resolves the remaining constructor parameters from DI and
                // supplies pendingUpdatesDir as the extra argument.
                builder.Services.AddHostedService(provider =>
                    ActivatorUtilities.CreateInstance<CheckUpdateBackgroundService>(provider, pendingUpdatesDir));
            }

            builder.Services.AddSingleton<IUpdateService, UpdateService>();

            builder.Services.AddHostedService<SyncDeviceConfigurationsBackgroundService>();


            builder.Services.AddSingleton<MinoLixSignalRService>();

            // Resolving the concrete singleton makes the IStartupConfigurable registration return
            // that same instance instead of creating a second one.
            builder.Services.AddSingleton<IStartupConfigurable>(provider => provider.GetRequiredService<MinoLixSignalRService>())
                .AddStartupServiceConfigurations();
            

            // Minimal-API JSON and MVC JSON options (next line) get the same source-generated
            // contexts so both paths serialize the view models alike.
            builder.Services.ConfigureHttpJsonOptions(options =>
            {
                ApplySerializerContexts(options.SerializerOptions);
            });

            builder.Services.Configure<Microsoft.AspNetCore.Mvc.JsonOptions>(options => ApplySerializerContexts(options.JsonSerializerOptions));

            // The index endpoint renders the client's page as a Razor component.
            builder.Services.AddRazorComponents();

            builder.Services.AddAntiforgery(options =>
            {
                // Requests must carry the antiforgery token in this header.
                options.HeaderName = "X-XSRF-TOKEN";
            });


            // We can prevent JWT claim names getting mapped
            JsonWebTokenHandler.DefaultInboundClaimTypeMap.Clear();


            // CreateDirectory would also succeed on an existing directory; the check just skips
            // the call.
            var dataDirectory = Path.Combine(startupData.BaseAdditionalFilePath, "datastore");

            if (!Directory.Exists(dataDirectory))
            {
                Directory.CreateDirectory(dataDirectory);
            }

            var dataFilePath = Path.Combine(dataDirectory, "MinoLix".ToKebabCase() + ".db");

            Log.Information($"Database file path: '{dataFilePath}'");

            // SQLite connection string pointing at the file inside the datastore directory.
            builder.Services.AddRenbetiaSqliteDbContext<SyncDbContext, SyncDbMigrationManager>($"DataSource={dataFilePath};");

            builder.Services.AddScoped<ISettingsManager, SettingsManager>();

            builder.Services.AddScoped<IDeviceManager, DeviceManager>();

            builder.Services.AddZalsaTroClient(builder.Environment);

            builder.Services.AddFiscalPrinterDevice();

            // After Build the service collection and configuration can no longer be changed; only
            // middleware and endpoints follow.
            var host = builder.Build().ConfigureLocalWebApplication(SERVICE_VERSION);

            if (host.Environment.IsDevelopment())
            {
                host.UseWebAssemblyDebugging();
            }

            // Static and Blazor framework files are served before routing, so matching files are
            // answered without reaching endpoint matching.
            host.UseBlazorFrameworkFiles();

            host.UseStaticFiles();

            host.UseVirtualUrl();

            host.UseRouting();

            // Placed after routing and before the endpoint mappings so the token handling applies
            // to those endpoints.
            host.UseAntiforgeryToken("minolix-xsrf-token");

            host.MapApplicationEndpoints();

            host.MapIndexEndpoint();

            // Completes only when the host shuts down; exceptions from running also land in the
            // catch below.
            await host.RunAsync();

            return 0;
        }
        catch (Exception ex)
        {
            Log.Fatal(ex.Demystify(), "An unhandled exception occurred during bootstrapping");
            return 1;
        }
        finally
        {
            // Runs on both the success and failure paths so buffered log events reach their sinks.
            Log.CloseAndFlush();
        }
    }

    /// <summary>
    /// Picks the service-hosting hook per OS; on macOS the hook is empty, so --run-as-service
    /// changes nothing about the host lifetime there.
    /// </summary>
    private static StartupData GetStartupData()
    {
        if (OperatingSystem.IsWindows())
        {
            return CreateStartupData("Windows", host => host.UseWindowsService(options =>
            {
                options.ServiceName = "MinoLix";
            }));
        }

        if (OperatingSystem.IsLinux())
        {
            return CreateStartupData("Linux", host => host.UseSystemd());
        }

        if (OperatingSystem.IsMacOS())
        {
            return CreateStartupData("OSX", host =>
            {
            });
        }

        // Shared by all three branches; the data directory comes from the helper keyed on the
        // application name.
        StartupData CreateStartupData(string osDescription, Action<IHostBuilder> configureHostAsService)
        {
            return new StartupData()
            {
                OSDescription = $"{osDescription} {Environment.OSVersion.Version}",
                ConfigureHostAsService = configureHostAsService,
                BaseAdditionalFilePath = OperatingSystemPathHelper.GetDataDirectoryPath("MinoLix")
            };
        }

        // Reached only when none of the three OS checks matched.
        throw new PlatformNotSupportedException($"Run host as a service only support Windows, Linux and MacOS.");
    }

    private static Stream GetEmbeddedResourceStream(string resourceName)
    {
        // Manifest names are prefixed with the assembly's resource namespace; a null stream means
        // the resource isn't embedded under that name.
        return Assembly.GetExecutingAssembly().GetManifestResourceStream($"MinoLix.WebServer.{resourceName}")
            ?? throw new InvalidOperationException($"Unable to load embedded resource content of '{resourceName}'");
    }

    /// <summary>
    /// Carries the per-OS values from GetStartupData into Main.
    /// </summary>
    private record StartupData
    {
        public required string BaseAdditionalFilePath { get; init; }
        public required Action<IHostBuilder> ConfigureHostAsService { get; init; }
        public required string OSDescription { get; set; }
    }

    /// <summary>
    /// Appends to the resolver chain, which is consulted in order, so the MinoLix context is tried
    /// before the ZalsaTro one; each call adds both again.
    /// </summary>
    internal static void ApplySerializerContexts(JsonSerializerOptions options)
    {
        options.TypeInfoResolverChain.Add(HexeJsonSerializerOptions.ApplyDefaults(MinoLixViewModelJsonSerializerContext.Default));
        options.TypeInfoResolverChain.Add(HexeJsonSerializerOptions.ApplyDefaults(ZalsaTroSharedViewModelJsonSerializerContext.Default));
    }
}
