/*
 * The last handler in registration order, and it always reports the exception handled. When an
 * error page path format is configured, it writes nothing. This leaves an empty response for the
 * status-code re-execution that WebApplicationExtensions sets up. Otherwise it writes a generic
 * plain-text message.
 */
using Telvevan.WebServer.Extensions;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;

namespace Telvevan.WebServer.Diagnostics;

internal sealed class HexeFallbackExceptionHandler(IOptions<HexeExceptionHandlingOptions> options)
    : IExceptionHandler
{
    private const string GENERIC_ERROR_MESSAGE = "Ops! Something went wrong.";

    private readonly HexeExceptionHandlingOptions _options = options.Value;

    public async ValueTask<bool> TryHandleAsync(
        HttpContext httpContext,
        Exception exception,
        CancellationToken cancellationToken)
    {
        if (!string.IsNullOrEmpty(_options.ErrorPagePathFormat))
        {
            return true;
        }

        httpContext.Response.ContentType = "text/plain";

        await httpContext.Response.WriteAsync(GENERIC_ERROR_MESSAGE, cancellationToken);

        return true;
    }
}
