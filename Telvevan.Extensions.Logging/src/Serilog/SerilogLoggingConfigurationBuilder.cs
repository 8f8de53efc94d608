/*
 * Adapts the abstract fluent builder onto a Serilog LoggerConfiguration that the caller hands in.
 * Each method changes that shared configuration and returns the same builder, so calls chain.
 * Level methods translate Microsoft LogLevel values to Serilog levels through one private mapping.
 * Sink methods fill in default output templates when none is given. SerilogHelper and AddLogging
 * create the logger only after their configure callback returns, so every call here must happen
 * inside that callback.
 */
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Events;

namespace Telvevan.Extensions.Logging.Serilog;

internal sealed class SerilogLoggingConfigurationBuilder : LoggingConfigurationBuilder
{
    /// <summary>
    /// Holds the caller's configuration reference itself, so every change lands on the object the
    /// caller later builds the logger from.
    /// </summary>
    private readonly global::Serilog.LoggerConfiguration _loggerConfiguration;

    public SerilogLoggingConfigurationBuilder(global::Serilog.LoggerConfiguration loggerConfiguration)
    {
        _loggerConfiguration = loggerConfiguration;
    }

    public override LoggingConfigurationBuilder ReadFromConfiguration(IConfiguration configuration, string? sectionName = null)
    {
        // A null or empty section name passes null options, so Serilog reads its default section.
        _loggerConfiguration.ReadFrom.Configuration(configuration, string.IsNullOrEmpty(sectionName) ? null : new global::Serilog.Settings.Configuration.ConfigurationReaderOptions { SectionName = sectionName });
        return this;
    }

    public override LoggingConfigurationBuilder SetMinimumLevel(LogLevel logEventLevel)
    {
        // For example, LogLevel.Trace becomes LogEventLevel.Verbose before it is set.
        _loggerConfiguration.MinimumLevel.Is(ConvertLogEventLevelToLogLevel(logEventLevel));
        return this;
    }
    
    public override LoggingConfigurationBuilder SetMinimumLevelOverride(string source, LogLevel logEventLevel)
    {
        _loggerConfiguration.MinimumLevel.Override(source, ConvertLogEventLevelToLogLevel(logEventLevel));
        return this;
    }
    
    public override LoggingConfigurationBuilder WriteToConsole(bool doAsync = false, string? outputTemplate = null)
    {
        // A null template falls back to the same console format that CreateBootstrapLogger uses.
        outputTemplate ??= "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}";
        if (doAsync)
        {
            // The console sink is wrapped in Serilog's Async sink, which queues events and writes
            // them on a background worker.
            _loggerConfiguration.WriteTo.Async(writeTo =>
            {
                writeTo.Console(outputTemplate: outputTemplate);
            });
        }
        else
        {
            _loggerConfiguration.WriteTo.Console(outputTemplate: outputTemplate);
        }

        return this;
    }
    
    public override LoggingConfigurationBuilder WriteToFile(string filePath, int retainedFileCountLimit = 7, string? outputTemplate = null)
    {
        outputTemplate ??= "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}";
        // The file is opened with shared: true, so several processes can write to it. It rolls
        // daily and keeps retainedFileCountLimit files.
        _loggerConfiguration.WriteTo.File(
            filePath,
            shared: true,
            rollingInterval: RollingInterval.Day,
            retainedFileCountLimit: retainedFileCountLimit,
            outputTemplate: outputTemplate);
        return this;
    }
    
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    public override LoggingConfigurationBuilder WriteToEventLog(string appName)
    {
        _loggerConfiguration.WriteTo.EventLog(
            appName,
            manageEventSource: true,
            outputTemplate: "{Message}{NewLine}{Exception}");
        return this;
    }

    private static LogEventLevel ConvertLogEventLevelToLogLevel(LogLevel logEventLevel)
    {
        // Critical maps to Fatal. LogLevel.None and any other value throw
        // InvalidOperationException.
        return logEventLevel switch
        {
            LogLevel.Trace => LogEventLevel.Verbose,
            LogLevel.Debug => LogEventLevel.Debug,
            LogLevel.Information => LogEventLevel.Information,
            LogLevel.Warning => LogEventLevel.Warning,
            LogLevel.Error => LogEventLevel.Error,
            LogLevel.Critical => LogEventLevel.Fatal,
            _ => throw new InvalidOperationException($"Unknown log event level '{logEventLevel}'")
        };
    }
}
