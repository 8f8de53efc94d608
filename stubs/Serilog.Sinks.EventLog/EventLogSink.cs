// Stands in for the package Serilog.Sinks.EventLog (not served here): the sink behind WriteTo.EventLog, one Windows
// Event Log entry per Serilog event, written through System.Diagnostics.EventLog.
using System.Diagnostics;
using System.Runtime.Versioning;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;

namespace Serilog.Sinks.EventLog;

/// <summary>
/// Writes each log event, rendered by a formatter, as an entry of the "Application" event log.
/// </summary>
[SupportedOSPlatform("windows")]
internal sealed class EventLogSink : ILogEventSink
{
    private const string LogName = "Application";

    // The event log refuses messages longer than 31839 characters.
    private const int MaximumMessageLength = 31839;

    private readonly string _source;
    private readonly ITextFormatter _formatter;

    public EventLogSink(string source, bool manageEventSource, ITextFormatter formatter)
    {
        _source = source;
        _formatter = formatter;

        if (manageEventSource && !System.Diagnostics.EventLog.SourceExists(source))
        {
            System.Diagnostics.EventLog.CreateEventSource(new EventSourceCreationData(source, LogName));
        }
    }

    public void Emit(LogEvent logEvent)
    {
        using var writer = new StringWriter();
        _formatter.Format(logEvent, writer);
        var message = writer.ToString();
        if (message.Length > MaximumMessageLength)
        {
            message = message[..MaximumMessageLength];
        }

        System.Diagnostics.EventLog.WriteEntry(_source, message, ToEntryType(logEvent.Level));
    }

    private static EventLogEntryType ToEntryType(LogEventLevel level)
    {
        return level switch
        {
            LogEventLevel.Error or LogEventLevel.Fatal => EventLogEntryType.Error,
            LogEventLevel.Warning => EventLogEntryType.Warning,
            _ => EventLogEntryType.Information
        };
    }
}
