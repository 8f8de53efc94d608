using System.Runtime.Versioning;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Telvevan.Extensions.Logging;

/// <summary>
/// Represents a builder for configuring logging, providing a fluent API for defining log level settings and output destinations.
/// </summary>
public abstract class LoggingConfigurationBuilder
{
    /// <summary>
    /// Reads logging settings from the specified configuration.
    /// </summary>
    /// <param name="configuration">The configuration that holds the logging settings.</param>
    /// <param name="sectionName">The name of the configuration section that holds the logging settings. If <see langword="null"/> or empty,
    /// the default section is used.</param>
    /// <returns>The current <see cref="LoggingConfigurationBuilder"/> instance, allowing additional configuration to be applied.</returns>
    public abstract LoggingConfigurationBuilder ReadFromConfiguration(IConfiguration configuration, string? sectionName = null);

    /// <summary>
    /// Sets the default logging level for all log messages.
    /// </summary>
    /// <param name="logEventLevel">The minimum logging level required for a log event to be written. For example, <see cref="LogLevel.Debug"/> allows
    /// debug messages, while <see cref="LogLevel.Error"/> restricts logging to errors and more severe events.</param>
    /// <returns>The current <see cref="LoggingConfigurationBuilder"/> instance, allowing additional configuration to be applied.</returns>
    public abstract LoggingConfigurationBuilder SetMinimumLevel(LogLevel logEventLevel);

    /// <summary>
    /// Overrides the minimum log event level for a specific source.
    /// </summary>
    /// <remarks>Use this method to fine-tune logging behavior for individual components or subsystems. Source
    /// names are case-sensitive and should match those used by the logging framework.</remarks>
    /// <param name="source">The name of the logger source to apply the override to. Typically corresponds to a logger category or namespace.</param>
    /// <param name="logEventLevel">The log level to use for the specified source. Messages with a severity equal to or higher than this level will
    /// be logged.</param>
    /// <returns>The current instance of <see cref="LoggingConfigurationBuilder"/> with the updated minimum level for the
    /// specified source.</returns>
    public abstract LoggingConfigurationBuilder SetMinimumLevelOverride(string source, LogLevel logEventLevel);

    /// <summary>
    /// Configures the logging output to be written to the console.
    /// </summary>
    /// <remarks>This method sets up logging to use the console as a destination. You can combine it with other
    /// configuration methods to customize logging behavior.</remarks>
    /// <param name="doAsync">Specifies whether logging should be performed asynchronously. Set to <see langword="true"/> to enable
    /// asynchronous logging; otherwise, logging is performed synchronously.</param>
    /// <param name="outputTemplate">The template used to format log messages. If <see langword="null"/>, the default template is used.</param>
    /// <returns>The current <see cref="LoggingConfigurationBuilder"/> instance to allow for method chaining.</returns>
    public abstract LoggingConfigurationBuilder WriteToConsole(bool doAsync = false, string? outputTemplate = null);

    /// <summary>
    /// Configures the logger to write log messages to the specified file.
    /// </summary>
    /// <remarks>The log file will rotate daily, creating a new file for each day. The retained file count
    /// controls how many historical log files are kept; older files beyond this limit are removed automatically. The
    /// specified output template determines the format of the log messages written to the file.</remarks>
    /// <param name="filePath">The full path of the file where log messages will be written. Cannot be null or empty.</param>
    /// <param name="retainedFileCountLimit">The maximum number of log files to retain; older files are removed.</param>
    /// <param name="outputTemplate">The template used to format log messages. If left <see langword="null"/>, the default format is applied.</param>
    /// <returns>The current <see cref="LoggingConfigurationBuilder"/> instance, enabling fluent configuration.</returns>
    public abstract LoggingConfigurationBuilder WriteToFile(string filePath, int retainedFileCountLimit = 7, string? outputTemplate = null);

    /// <summary>
    /// Configures the logging system to write log messages to the Windows Event Log using the specified application
    /// name as the event source.
    /// </summary>
    /// <remarks>This method is only supported on Windows platforms. The specified <paramref name="appName"/> is
    /// used as the event source in the Event Log.</remarks>
    /// <param name="appName">The name of the application to register as the event source in the Windows Event Log. Cannot be null or empty.</param>
    /// <returns>The current <see cref="LoggingConfigurationBuilder"/> instance, configured to write logs to the Event Log.</returns>
    [SupportedOSPlatform("windows")]
    public abstract LoggingConfigurationBuilder WriteToEventLog(string appName);
}
