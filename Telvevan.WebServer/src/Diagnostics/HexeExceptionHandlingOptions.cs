/*
 * Holds the error page path format, which decides how the fallback handler responds.
 */
namespace Telvevan.WebServer.Diagnostics;

internal sealed class HexeExceptionHandlingOptions
{
    public string? ErrorPagePathFormat { get; set; }
}
