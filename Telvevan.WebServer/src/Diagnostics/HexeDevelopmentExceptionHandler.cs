/*
 * In Development, writes the text of exception.Demystify() as plain text for any request and
 * reports it handled. Elsewhere it returns false, so the fallback handler registered after it runs
 * instead.
 */
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

namespace Telvevan.WebServer.Diagnostics;

internal sealed class HexeDevelopmentExceptionHandler(IHostEnvironment environment)
    : IExceptionHandler
{
    public async ValueTask<bool> TryHandleAsync(
        HttpContext httpContext,
        Exception exception,
        CancellationToken cancellationToken)
    {
        if (!environment.IsDevelopment())
        {
            return false;
        }

        httpContext.Response.ContentType = "text/plain";

        var demystifiedException = exception.Demystify();

        await httpContext.Response.WriteAsync(demystifiedException.ToString(), cancellationToken);

        return true;
    }
}
