using System;
using Microsoft.Extensions.DependencyInjection;
using Serilog;
using Telvevan.Extensions.Logging.Serilog;

namespace Telvevan.Extensions.Logging.DependencyInjection;

/// <summary>
/// Provides extension methods for configuring logging services in an IServiceCollection instance.
/// </summary>
/// <remarks>This static class enables fluent configuration of logging within the application's dependency
/// injection container. Use the methods in this class to register and customize logging behaviors before building the
/// service provider.</remarks>
public static class IServiceCollectionExtensions
{
    /// <summary>
    /// Configures logging for the application using Serilog and dependency injection.
    /// </summary>
    /// <remarks>This method enables application-wide structured logging via Serilog. The configuration delegate
    /// specifies logging settings such as sinks and minimum levels. Log events are enriched with the application name
    /// and machine name.</remarks>
    /// <param name="services">The service collection to which the logging services will be added.</param>
    /// <param name="appName">The name of the application to be included in log output for identification purposes.</param>
    /// <param name="configure">A delegate that customizes the logging configuration.</param>
    /// <returns>The same IServiceCollection instance so that additional calls can be chained.</returns>
    public static IServiceCollection AddLogging(this IServiceCollection services, string appName, Action<LoggingConfigurationBuilder> configure)
    {
        // The callback runs when the container builds the logger, so serviceProvider is available
        // but not used here.
        return services.AddSerilog(
            (serviceProvider, loggerConfiguration) =>
            {
                // Defaults are applied to the host's configuration before the caller's callback,
                // matching the bootstrap logger so both tag entries the same way.
                var configBuilder = new Telvevan.Extensions.Logging.Serilog.SerilogLoggingConfigurationBuilder(SerilogHelper.SetupLoggerConfigurationDefaults(loggerConfiguration, appName));
                configure(configBuilder);
            },
            preserveStaticLogger: true,
            writeToProviders: false
        );
    }
}
