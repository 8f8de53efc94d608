/*
 * Turns an unhandled exception on an API path into a problem-details response. For other paths it
 * returns false, so the next registered handler runs. A BadHttpRequestException keeps its own
 * status code and message. Any other exception gets a generic message, with the text of
 * exception.Demystify() appended in Development.
 */
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.Extensions.Hosting;
using Telvevan.WebServer.Extensions;

namespace Telvevan.WebServer.Diagnostics;

internal sealed partial class HexeApiExceptionHandler(IHostEnvironment environment)
    : IExceptionHandler
{
    private const string GENERIC_ERROR_MESSAGE = "Ops! Something went wrong.";
    private const string API_URL_PATH_PREFIX = "api/";

    public async ValueTask<bool> TryHandleAsync(
        HttpContext httpContext,
        Exception exception,
        CancellationToken cancellationToken)
    {
        if (!IsApiPath(httpContext.Request.Path))
        {
            return false;
        }

        string message;
        // Only this exception type sets the status code here; for any other type the response
        // status is left as it is.
        if (exception is BadHttpRequestException badRequestException)
        {
            httpContext.Response.StatusCode = badRequestException.StatusCode;
            message = badRequestException.Message;
        }
        else
        {
            var messageBuilder = new StringBuilder(GENERIC_ERROR_MESSAGE);

            if (environment.IsDevelopment())
            {
                var demystifiedException = exception.Demystify();

                messageBuilder
                    .AppendLine()
                    .AppendLine(demystifiedException.ToString());
            }

            message = messageBuilder.ToString();
        }

        var problemDetails = httpContext.CreateProblemDetails(message);
        // The "origin" extension marks the body as coming from this exception handler.
        problemDetails.Extensions.Add("origin", "exception");

        await httpContext.WriteProblemDetailsAsync(problemDetails);

        return true;
    }

    private static bool IsApiPath(PathString path)
    {
        var value = path.Value;
        // A null path is never an API path. Otherwise the path qualifies when, after trimming
        // slashes, it starts with "api/" in any case (e.g. "/API/users" becomes "API/users", which
        // matches), or when it has a leading version segment.
        return value is not null
            && (value.AsSpan().Trim('/').StartsWith(
                    API_URL_PATH_PREFIX.AsSpan(), StringComparison.OrdinalIgnoreCase)
                || CheckPublicApiPath().IsMatch(value));
    }

    /// <summary>
    /// Matches a version segment at the start, with or without a leading slash, such as "/v1/" or
    /// "v2.0/".
    /// </summary>
    [GeneratedRegex(@"^/?v\d+(\.\d+)?/")]
    private static partial Regex CheckPublicApiPath();
}
