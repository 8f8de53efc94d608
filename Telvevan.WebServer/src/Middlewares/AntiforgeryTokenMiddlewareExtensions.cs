/*
 * Adds antiforgery protection in three pipeline steps: a GET request for a page hands the client a
 * request token in a cookie that script can read, the framework's antiforgery middleware validates
 * later requests, and a final step turns a failed validation into a 400 problem-details response.
 * The final step only reads the result the framework step stores on the request features, so it
 * must run after it; AntiforgeryMetadata supplies ready-made endpoint metadata that switches
 * validation on or off.
 */
using Telvevan.WebServer.Extensions;
using Telvevan.WebServer.Helpers;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Telvevan.WebServer.Middlewares;

public static class AntiforgeryTokenMiddlewareExtensions
{
    public static IApplicationBuilder UseAntiforgeryToken(this IApplicationBuilder builder, string cookieName, string[] pathsToSkip = null)
    {
        // A null skip list becomes empty; the default health and metrics paths are merged with it
        // in the middleware's constructor.
        builder.UseMiddleware<GenerateAntiforgeryTokenMiddleware>(cookieName, pathsToSkip ?? Array.Empty<string>());
        builder.UseAntiforgery();
        builder.UseMiddleware<RejectInvalidAntiforgeryTokenMiddleware>();

        return builder;
    }

    private class GenerateAntiforgeryTokenMiddleware
    {
        private static readonly string[] DEFAULT_PATHS_TO_SKIP = [
            "/health",
            "/health/ready",
            "/health/live",
            "/internal/metrics"
        ];

        private readonly IAntiforgery _antiforgery;
        private readonly RequestDelegate _next;
        private readonly string _cookieName;
        private readonly PathsToSkipHelper _pathsToSkip;

        public GenerateAntiforgeryTokenMiddleware(IAntiforgery antiforgery, RequestDelegate next, string cookieName, string[] pathsToSkip)
        {
            _antiforgery = antiforgery;
            _next = next;
            _cookieName = cookieName;
            _pathsToSkip = PathsToSkipHelper.Create(DEFAULT_PATHS_TO_SKIP, pathsToSkip);
        }

        public Task InvokeAsync(HttpContext context)
        {
            // Slashes are trimmed from both ends, so "/account/login/" is compared as
            // "account/login", including in the "api" prefix test below.
            var requestPath = context.Request.Path.Value.AsSpan().Trim('/');

            // Only GET requests get a token; paths starting with "api" and skipped paths get none
            // and go straight on.
            if (HttpMethods.IsGet(context.Request.Method) && PathHelper.IsPageRequested(requestPath) && !requestPath.StartsWith("api".AsSpan()) && !_pathsToSkip.Contains(requestPath))
            {
                //token request and storage
                var tokens = _antiforgery.GetAndStoreTokens(context);

                //token cookie setting, remove HttpOnly when accessed by client side script
                context.Response.Cookies.Append(_cookieName, tokens.RequestToken, new CookieOptions
                {
                    HttpOnly = false,
                    Secure = context.Request.IsHttps,
                    SameSite = SameSiteMode.Strict,
                    IsEssential = true
                });
            }

            return _next(context);
        }
    }

    private class RejectInvalidAntiforgeryTokenMiddleware
    {
        private readonly RequestDelegate _next;

        public RejectInvalidAntiforgeryTokenMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public Task InvokeAsync(HttpContext context)
        {
            // The feature is absent when the framework step did not validate this request, and
            // such requests pass on unchanged.
            var antiforgeryFeature = context.Features.Get<IAntiforgeryValidationFeature>();

            if (antiforgeryFeature != null && !antiforgeryFeature.IsValid)
            {
                return RejectAsync(context);
            }

            return _next(context);
        }

        /// <summary>
        /// Ends the pipeline without calling the next middleware; the body is a problem-details
        /// object carrying the request path.
        /// </summary>
        private static Task RejectAsync(HttpContext context)
        {
            context.Response.StatusCode = StatusCodes.Status400BadRequest;

            return context.WriteProblemDetailsAsync(
                ProblemDetailsHelper.CreateProblemDetails(
                    StatusCodes.Status400BadRequest,
                    context.Request.Path,
                    "The antiforgery token is missing, invalid or expired"));
        }
    }
}

/// <summary>
/// Shared instances let endpoint metadata require or waive validation without a new object per
/// endpoint; the framework antiforgery middleware reads RequiresValidation from it.
/// </summary>
internal sealed class AntiforgeryMetadata(bool required) : IAntiforgeryMetadata
{
    public bool RequiresValidation { get; } = required;

    public static readonly IAntiforgeryMetadata VALIDATION_REQUIRED = new AntiforgeryMetadata(true);

    public static readonly IAntiforgeryMetadata VALIDATION_NOT_REQUIRED = new AntiforgeryMetadata(false);
}
