using System;
using System.Linq;
using Telvevan.Common.Helpers;
using Telvevan.Common.Serialization.Json;
using Telvevan.Extensions.HealthChecks.Extensions;
using Telvevan.Extensions.Logging;
using Telvevan.Extensions.Logging.DependencyInjection;
using Telvevan.Extensions.ServiceDiscovery;
using Telvevan.WebServer.Diagnostics;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.ResponseCompression;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using OpenTelemetry;
using OpenTelemetry.Logs;
using OpenTelemetry.Trace;
using ProtoBuf.Grpc.Server;

namespace Telvevan.WebServer.Extensions;

/// <summary>
/// Extension methods for <see cref="WebApplicationBuilder" />.
/// </summary>
public static class WebApplicationBuilderExtensions
{
    #region ConfigureWebApplication

    /// <summary>
    /// Configures a web application specifically for an entry service, including web server,
    /// OpenTelemetry monitoring, logging, service discovery, error handling, JSON serialization,
    /// response compression, request localization, and health check support.
    /// </summary>
    /// <param name="builder">
    /// The <see cref="WebApplicationBuilder" /> instance to configure.
    /// </param>
    /// <param name="serviceName">
    /// The name of the service, used for logging, tracing, and environment variable resolution.
    /// </param>
    /// <param name="monitoringExcludedPaths">
    /// Optional array of URL paths to exclude from HTTP monitoring (logging and tracing).
    /// </param>
    /// <param name="addHealthCheck">
    /// If <c>true</c>, adds basic <c>live</c> and <c>ready</c> health check endpoints.
    /// </param>
    /// <param name="configureLogging">
    /// Optional delegate to customize logging configuration using <see cref="LoggingConfigurationBuilder" />.
    /// </param>
    /// <param name="configureRequestLocalization">
    /// Optional delegate to customize <see cref="RequestLocalizationOptions" />.
    /// When not provided, only <see cref="AcceptLanguageHeaderRequestCultureProvider" /> is configured.
    /// Use this to override the provider chain, e.g. to use
    /// <see cref="CookieRequestCultureProvider" /> or <see cref="RouteDataRequestCultureProvider" />
    /// alongside the header-based fallback.
    /// </param>
    /// <param name="errorPagePathFormat">
    /// Optional error page path format (e.g. <c>"/error?statusCode={0}"</c>).
    /// When set, unhandled exceptions on non-API paths redirect to this page instead of returning
    /// a plain-text response. The page handler must read feature interfaces
    /// (<c>IStatusCodeReExecuteFeature</c>, <c>IExceptionHandlerFeature</c>) to render details.
    /// </param>
    /// <returns>
    /// The same <see cref="WebApplicationBuilder" /> with all services and configuration registered.
    /// </returns>
    public static WebApplicationBuilder ConfigureEntryWebApplication(
        this WebApplicationBuilder builder,
        string serviceName,
        string[]? monitoringExcludedPaths = null,
        bool addHealthCheck = true,
        Action<LoggingConfigurationBuilder>? configureLogging = null,
        Action<RequestLocalizationOptions>? configureRequestLocalization = null,
        string? errorPagePathFormat = null)
    {
        ConfigureWebApplication(
            builder,
            serviceName,
            monitoringExcludedPaths,
            configureLogging);

        builder.Services.ConfigureServiceDiscovery(builder.Environment);
        builder.Services.AddHexeExceptionHandling(); 
        builder.Services.AddProblemDetails();
        if (!string.IsNullOrEmpty(errorPagePathFormat))
        {
            builder.Services.Configure<HexeExceptionHandlingOptions>(options =>
            {
                options.ErrorPagePathFormat = errorPagePathFormat;
            });
        }

        builder.Services.Configure<ForwardedHeadersOptions>(options =>
        {
            // Clear KnownNetworks and KnownProxies to trust only the explicit ForwardLimit hop.
            options.ForwardLimit = 1;
            options.ForwardedHeaders = ForwardedHeaders.All;
            options.KnownIPNetworks.Clear();
            options.AllowedHosts.Clear();
            options.KnownProxies.Clear();
        });

        builder.Services
            .Configure<JsonOptions>(options =>
                HexeJsonSerializerOptions.ApplyDefaults(options.JsonSerializerOptions))
            .ConfigureHttpJsonOptions(options =>
                HexeJsonSerializerOptions.ApplyDefaults(options.SerializerOptions));

        if (!builder.Environment.IsDevelopment())
        {
            builder.Services.AddResponseCompression(options =>
            {
                options.MimeTypes = ResponseCompressionDefaults.MimeTypes.Concat(["application/octet-stream"]);
                options.EnableForHttps = true;
            });
        }

        builder.Services.AddLocalization().Configure<RequestLocalizationOptions>(options =>
        {
            string[] supportedCultures = [.. LanguageHelper.SUPPORTED_LANGUAGES.Select(language => language.Culture)];

            options.SetDefaultCulture("en-US");
            options.AddSupportedCultures(supportedCultures);
            options.AddSupportedUICultures(supportedCultures);
            options.FallBackToParentUICultures = true;
            options.ApplyCurrentCultureToResponseHeaders = true;
            options.RequestCultureProviders.Clear();
            options.AddInitialRequestCultureProvider(new AcceptLanguageHeaderRequestCultureProvider());

            configureRequestLocalization?.Invoke(options);
        });

        if (addHealthCheck)
        {
            builder.Services.AddHealthChecks()
                .AddCheck("live", () => HealthCheckResult.Healthy())
                .AddCheck("ready", () => HealthCheckResult.Healthy(), tags: ["ready"]);
        }

        return builder;
    }

    /// <summary>
    /// Configures the web application based for a gRPC service.
    /// </summary>
    /// <param name="builder">
    /// The web application builder.
    /// </param>
    /// <param name="serviceName">
    /// The service name.
    /// </param>
    /// <param name="monitoringExcludedPaths">
    /// The URL paths that was be excluded from http monitoring.
    /// </param>
    /// <param name="addHealthCheck">
    /// If is to add a health check using service default health check.
    /// When is <c>true</c> adds default <c>live</c> and <c>ready</c> gRPC health checks.
    /// </param>
    /// <param name="configureLogging">
    /// The callback used for configuring logging.
    /// </param>
    /// <returns>
    /// The web application builder.
    /// </returns>
    /// <exception cref="InvalidOperationException">
    /// Thrown if 'GRPC_PORT' is not defined.
    /// </exception>
    public static WebApplicationBuilder ConfigureGrpcWebApplication(
        this WebApplicationBuilder builder,
        string serviceName,
        string[]? monitoringExcludedPaths = null,
        bool addHealthCheck = true,
        Action<LoggingConfigurationBuilder>? configureLogging = null)
    {
        return builder
            .ConfigureWebApplication(serviceName, monitoringExcludedPaths, configureLogging)
            .ConfigureGrpc(addHealthCheck);
    }

    /// <summary>
    /// Configures the web application for any application type.
    /// </summary>
    /// <param name="builder">
    /// The web application builder.
    /// </param>
    /// <param name="serviceName">
    /// The service name.
    /// </param>
    /// <param name="monitoringExcludedPaths">
    /// The URL paths that was be excluded from http monitoring.
    /// </param>
    /// <param name="configureLogging">
    /// The callback used for configuring logging.
    /// </param>
    /// <returns>
    /// The web application builder.
    /// </returns>
    public static WebApplicationBuilder ConfigureWebApplication(
        this WebApplicationBuilder builder,
        string serviceName,
        string[]? monitoringExcludedPaths = null,
        Action<LoggingConfigurationBuilder>? configureLogging = null)
    {
        return builder
            .ConfigureWebApplicationCore()
            .ConfigureOpenTelemetry(monitoringExcludedPaths)
            .ConfigureLogging(serviceName, configureLogging);
    }

    /// <summary>
    /// Configures core web application behavior.
    /// </summary>
    /// <param name="builder">
    /// The web application builder.
    /// </param>
    /// <returns>
    /// The web application builder.
    /// </returns>
    private static WebApplicationBuilder ConfigureWebApplicationCore(this WebApplicationBuilder builder)
    {
        var isDevelopment = builder.Environment.IsDevelopment();
        var httpPort = builder.Configuration.GetValue<int?>("HTTP_PORT");

        builder.WebHost
            .UseSetting(WebHostDefaults.DetailedErrorsKey, isDevelopment.ToString().ToLowerInvariant())
            .CaptureStartupErrors(isDevelopment)
            .UseShutdownTimeout(
                isDevelopment ? TimeSpan.FromSeconds(5) : TimeSpan.FromSeconds(30))
            .ConfigureKestrel((context, serverOptions) =>
            {
                // Remove any server header details from response.
                serverOptions.AddServerHeader = false;
                if (httpPort.HasValue)
                {
                    serverOptions.ListenAnyIP(httpPort.Value, listenOptions =>
                    {
                        listenOptions.Protocols = HttpProtocols.Http1;
                    });
                }
            });

        builder.Services
            .Configure<ApiBehaviorOptions>(options =>
            {
                // Suppress automatic model validation.
                options.SuppressModelStateInvalidFilter = true;
            })
            .Configure<RouteOptions>(options =>
            {
                options.LowercaseUrls = true;
            });

        return builder;
    }

    /// <summary>
    /// Configures logging using Serilog.
    /// </summary>
    /// <param name="builder">
    /// The web application builder.
    /// </param>
    /// <param name="serviceName">
    /// The service name.
    /// </param>
    /// <param name="configure">
    /// Configuration callback.
    /// </param>
    /// <returns>
    /// The web application builder.
    /// </returns>
    public static WebApplicationBuilder ConfigureLogging(
        this WebApplicationBuilder builder,
        string serviceName,
        Action<LoggingConfigurationBuilder>? configure = null)
    {
        builder.Services.AddLogging(serviceName, loggingConfigurationBuilder =>
        {
            loggingConfigurationBuilder
                .ReadFromConfiguration(builder.Configuration)
                .WriteToConsole();

            configure?.Invoke(loggingConfigurationBuilder);
        });

        return builder;
    }

    /// <summary>
    /// Configures OpenTelemetry tracing, metrics, and logging export.
    /// </summary>
    /// <param name="builder">
    /// The web application builder to configure OpenTelemetry for.
    /// </param>
    /// <param name="monitoringExcludedPaths">
    /// The URL paths that was be excluded from http monitoring.
    /// </param>
    /// <returns>
    /// The web application builder.
    /// </returns>
    public static WebApplicationBuilder ConfigureOpenTelemetry(
        this WebApplicationBuilder builder,
        string[]? monitoringExcludedPaths = null)
    {
        var isTracingEnabled = builder.Configuration.GetValue<bool>("ENABLE_TRACING");
        var isSupportMetricsEnabled = builder.Configuration.GetValue<bool>("ENABLE_METRICS");

        if (!isTracingEnabled && !isSupportMetricsEnabled)
        {
            return builder;
        }

        if (monitoringExcludedPaths is not null)
        {
            monitoringExcludedPaths = [.. monitoringExcludedPaths.Union(MONITORING_EXCLUDED_PATHS)];
        }
        else
        {
            monitoringExcludedPaths = MONITORING_EXCLUDED_PATHS;
        }

        builder.Logging.AddOpenTelemetry(logging =>
        {
            logging.IncludeFormattedMessage = true;
            logging.IncludeScopes = true;
            logging.AddOtlpExporter();
        });

        var openTelemetry = builder.Services.AddOpenTelemetry();
        if (isTracingEnabled)
        {
            openTelemetry.WithTracing(tracing =>
            {
                tracing.AddAspNetCoreInstrumentation(options =>
                {
                    options.Filter = httpContext => IsPathMonitored(
                        httpContext.Request.Path.Value,
                        monitoringExcludedPaths);
                });
                tracing.AddOtlpExporter();
            });
        }

        if (isSupportMetricsEnabled)
        {
            openTelemetry.WithMetrics();
        }

        return builder;
    }

    /// <summary>
    /// Configures gRPC features.
    /// </summary>
    /// <param name="builder">
    /// The web application builder.
    /// </param>
    /// <param name="addHealthCheck">
    /// If is to add a health check using service default health check.
    /// When is <c>true</c> adds default <c>live</c> and <c>ready</c> gRPC health checks.
    /// </param>
    /// <returns>
    /// The web application builder.
    /// </returns>
    public static WebApplicationBuilder ConfigureGrpc(
        this WebApplicationBuilder builder,
        bool addHealthCheck = true)
    {
        var grpcPort = builder.Configuration.GetValue<int?>("GRPC_PORT");
        if (grpcPort is not null)
        {
            builder.WebHost.ConfigureKestrel((context, serverOptions) =>
            {
                serverOptions.ListenAnyIP(grpcPort.Value, listenOptions =>
                {
                    listenOptions.Protocols = HttpProtocols.Http2;
                });
            });
        }
        else
        {
            throw new InvalidOperationException($"Service configured to use 'gRPC' endpoints but no 'GRPC_PORT' env variable provided");
        }

        builder.Services
            .AddCodeFirstGrpc(options =>
            {
                options.EnableDetailedErrors = builder.Environment.IsDevelopment();
            });

        if (addHealthCheck)
        {
            builder.Services.AddGrpcHealthChecks(options =>
                {
                    options.Services.Map("liveness", context => context.Name.Contains("live"));
                    options.Services.Map("readiness", context => context.Tags.Contains("ready"));
                })
                .TryAddHealthCheck("live", () => HealthCheckResult.Healthy())
                .TryAddHealthCheck("ready", () => HealthCheckResult.Healthy(), tags: ["ready"]);
        }

        return builder;
    }

    /// <summary>
    /// Paths whose requests should be excluded from monitoring instrumentation.
    /// </summary>
    private static readonly string[] MONITORING_EXCLUDED_PATHS = ["/health", "/health/ready", "/health/live", "/internal/metrics"];
    /// <summary>
    /// File extensions to exclude from monitoring.
    /// </summary>
    private static readonly string[] MONITORING_EXCLUDED_EXTENSIONS = [".json", ".css", ".js"];
    private static bool IsPathMonitored(string? path, string[] monitoringExcludedPaths)
    {
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }

        foreach (var excludedPath in monitoringExcludedPaths)
        {
            if (path.Equals(excludedPath, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
        }

        foreach (var excludedExtension in MONITORING_EXCLUDED_EXTENSIONS)
        {
            if (path.EndsWith(excludedExtension, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
        }

        return true;
    }
    #endregion
}
