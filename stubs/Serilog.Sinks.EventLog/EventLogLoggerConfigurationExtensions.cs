// Stands in for the package Serilog.Sinks.EventLog (not served here): the WriteTo.EventLog extension that
// Telvevan.Extensions.Logging calls, writing rendered events to the Windows Event Log through System.Diagnostics.EventLog.
using System.Runtime.Versioning;
using Serilog.Configuration;
using Serilog.Formatting.Display;
using Serilog.Sinks.EventLog;

namespace Serilog;

/// <summary>
/// Adds the WriteTo.EventLog() extension method to <see cref="LoggerConfiguration"/>.
/// </summary>
[SupportedOSPlatform("windows")]
public static class EventLogLoggerConfigurationExtensions
{
    private const string DefaultOutputTemplate = "{Message}{NewLine}{Exception}";

    /// <summary>
    /// Writes log events to the Windows Event Log "Application" under the event source <paramref name="source"/>.
    /// </summary>
    /// <param name="loggerConfiguration">The sink configuration.</param>
    /// <param name="source">The event source the entries are written under.</param>
    /// <param name="manageEventSource">Create the event source when it does not exist (needs the rights to register sources).</param>
    /// <param name="outputTemplate">The template that renders each event into the entry's message.</param>
    public static LoggerConfiguration EventLog(
        this LoggerSinkConfiguration loggerConfiguration,
        string source,
        bool manageEventSource = false,
        string outputTemplate = DefaultOutputTemplate)
    {
        var formatter = new MessageTemplateTextFormatter(outputTemplate);
        return loggerConfiguration.Sink(new EventLogSink(source, manageEventSource, formatter));
    }
}
