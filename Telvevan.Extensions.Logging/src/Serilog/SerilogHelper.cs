using System;
using Telvevan.Extensions.Logging;
using Serilog;
using Serilog.Extensions.Hosting;

namespace Telvevan.Extensions.Logging.Serilog;

/// <summary>
/// Provides helper methods for configuring and creating Serilog loggers with default settings and bootstrap logger
/// support.
/// </summary>
/// <remarks>SerilogHelper simplifies common Serilog configuration scenarios by offering convenient static methods
/// for setting up loggers that enrich log events with machine name and application details. It is primarily intended to
/// streamline logger setup during application startup, including scenarios where a bootstrap logger is required before
/// the full application host is built.</remarks>
public static class SerilogHelper
{
    /// <summary>
    /// Creates a reloadable bootstrap logger configured with Serilog using the specified application name and optional
    /// configuration callback.
    /// </summary>
    /// <remarks>The returned logger supports runtime reloading and is typically used to initialize logging
    /// before the main application logging pipeline is fully configured. If no callback is provided, a default console
    /// sink with an output template is used.</remarks>
    /// <param name="appName">The name of the application to be included as a property in all log events produced by the logger.</param>
    /// <param name="configure">An optional delegate that allows customization of the logger's configuration, such as adding sinks.</param>
    /// <returns>A ReloadableLogger instance configured with Serilog settings, suitable for use as a bootstrap logger in
    /// applications that support dynamic reconfiguration.</returns>
    public static ReloadableLogger CreateBootstrapLogger(string appName, Action<LoggingConfigurationBuilder>? configure = null)
    {
        // Machine name, application name and log-context properties are added before any caller
        // configuration, so a callback cannot skip them and every sink receives them.
        var loggerConfiguration = SetupLoggerConfigurationDefaults(
            new global::Serilog.LoggerConfiguration(),
            appName
        );

        // A null callback means the caller gave no sinks. Without this fallback the bootstrap
        // logger would write nowhere during startup.
        if (configure == null)
        {
            loggerConfiguration.WriteTo.Console(
                outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}"
            );
        }
        else
        {
            // The builder wraps the same configuration instance, so each call in the callback adds
            // directly to the logger built below.
            var builder = new SerilogLoggingConfigurationBuilder(loggerConfiguration);
            configure(builder);
        }

        // The logger is built only after the defaults and callback have run, because the
        // configuration is consumed once it is created. Later it can be reloaded by the hosted
        // Serilog setup.
        return loggerConfiguration.CreateBootstrapLogger();
    }

    /// <summary>
    /// Configures a Serilog LoggerConfiguration with application-specific defaults for context and machine name
    /// enrichment.
    /// </summary>
    /// <remarks>Use this method to standardize logging enrichment across your application by ensuring all log
    /// events include consistent application and machine context. This can simplify log filtering and analysis in
    /// distributed or multi-machine environments.</remarks>
    /// <param name="loggerConfiguration">The LoggerConfiguration instance to enhance with default application enrichment.</param>
    /// <param name="appName">The name of the application to include as a property in all log events produced by the logger.</param>
    /// <returns>The updated LoggerConfiguration instance with enrichment for application name and machine name.</returns>
    public static global::Serilog.LoggerConfiguration SetupLoggerConfigurationDefaults(global::Serilog.LoggerConfiguration loggerConfiguration, string appName)
    {
        // FromLogContext lets scoped properties pushed at runtime reach events; the two fixed
        // properties tag every entry the same way.
        return loggerConfiguration
            .Enrich.FromLogContext()
            .Enrich.WithMachineName()
            .Enrich.WithProperty("Application", appName);
    }
}
