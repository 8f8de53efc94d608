using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;

namespace Telvevan.WebServer.Helpers;

public static class ProblemDetailsHelper
{
    /// <summary>
    /// Creates the problem details of an error response; the title is the status code's reason phrase
    /// and the instance is the request path.
    /// </summary>
    public static ProblemDetails CreateProblemDetails(int statusCode, PathString instance, string detail)
    {
        return new ProblemDetails
        {
            Status = statusCode,
            Title = ReasonPhrases.GetReasonPhrase(statusCode),
            Detail = detail,
            Instance = instance.Value
        };
    }
}
