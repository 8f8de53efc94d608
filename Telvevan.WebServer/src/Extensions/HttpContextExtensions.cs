using Telvevan.WebServer.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Telvevan.WebServer.Extensions;

/// <summary>
/// Extension methods for <see cref="HttpContext" />.
/// </summary>
public static class HttpContextExtensions
{
    /// <summary>
    /// Creates problem details for the response status code already set, with the request path as instance.
    /// </summary>
    public static ProblemDetails CreateProblemDetails(this HttpContext httpContext, string detail)
    {
        return ProblemDetailsHelper.CreateProblemDetails(httpContext.Response.StatusCode, httpContext.Request.Path, detail);
    }

    /// <summary>
    /// Writes the problem details as <c>application/problem+json</c> with their status code, using the
    /// application's HTTP JSON options.
    /// </summary>
    public static Task WriteProblemDetailsAsync(this HttpContext httpContext, ProblemDetails problemDetails)
    {
        if (problemDetails.Status.HasValue)
        {
            httpContext.Response.StatusCode = problemDetails.Status.Value;
        }

        return httpContext.Response.WriteAsJsonAsync(problemDetails, options: null, contentType: "application/problem+json", httpContext.RequestAborted);
    }
}
