/*
 * Makes page URLs end in the identifier character followed by six characters, redirecting over
 * https when they do not. Requests that are not page requests, paths starting with "api", and
 * skipped paths pass on untouched; a page path with no identifier gets one appended, and one whose
 * suffix is not six characters long has that suffix replaced.
 */
using Telvevan.Common.ShortUniqueId;
using Telvevan.WebServer.Helpers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using System;
using System.Threading.Tasks;

namespace Telvevan.WebServer.Middlewares;

public static class VirtualPathMiddlewareExtensions
{
    public static IApplicationBuilder UseVirtualUrl(this IApplicationBuilder builder, char virtualPathIdentifierChar = '~', string[] pathsToSkip = null)
    {
        return builder.UseMiddleware<UseVirtualPathMiddleware>(virtualPathIdentifierChar, pathsToSkip ?? Array.Empty<string>());
    }

    private class UseVirtualPathMiddleware
    {
        private static readonly string[] DEFAULT_PATHS_TO_SKIP = [
            "/health",
            "/health/ready",
            "/health/live",
            "/internal/metrics"
        ];

        private readonly RequestDelegate _next;
        private readonly char _virtualPathIdentifierChar;
        private readonly PathsToSkipHelper _pathsToSkip;

        public UseVirtualPathMiddleware(RequestDelegate next, char virtualPathIdentifierChar, string[] pathsToSkip)
        {
            _next = next;
            _virtualPathIdentifierChar = virtualPathIdentifierChar;
            _pathsToSkip = PathsToSkipHelper.Create(DEFAULT_PATHS_TO_SKIP, pathsToSkip);
        }

        public Task InvokeAsync(HttpContext context)
        {
            // Slashes are trimmed from both ends, so the rebuilt path below carries no trailing
            // slash.
            var sourcePath = context.Request.Path.Value.AsSpan().Trim('/');
            var isVirtualPathNeeded = false;

            if (PathHelper.IsPageRequested(sourcePath) && !sourcePath.StartsWith("api".AsSpan()) && !_pathsToSkip.Contains(sourcePath))
            {
                // Only the first identifier character counts and everything after it is the
                // suffix. For "orders~abc" the suffix has three characters, so the path is cut
                // back to "orders" and a new six-character suffix is added.
                int idx_virtualPathIdentifierChar = sourcePath.IndexOf(_virtualPathIdentifierChar);

                if (idx_virtualPathIdentifierChar != -1)
                {
                    if (sourcePath.Slice(idx_virtualPathIdentifierChar + 1).Length != 6)
                    {
                        sourcePath = sourcePath.Slice(0, idx_virtualPathIdentifierChar);
                        isVirtualPathNeeded = true;
                    }
                }
                else
                {
                    isVirtualPathNeeded = true;
                }
            }

            if (isVirtualPathNeeded)
            {
                var uriBuilder = new UriBuilder(context.Request.GetEncodedUrl())
                {
                    Scheme = "https"
                };

                // The query string from the encoded URL is kept; port 80 is dropped so it is not
                // written into the https URL.
                if (uriBuilder.Port == 80) uriBuilder.Port = -1; // -1 means not defined.

                uriBuilder.Path = $"{sourcePath}{_virtualPathIdentifierChar}{ShortUniqueIdGenerator.SharedAlphaNumberLower.Value.GenerateRandom(6)}";
                // The method ends here with a redirect instead of calling the next middleware.
                context.Response.Redirect(uriBuilder.ToString());

                return Task.CompletedTask;
            }

            return _next(context);
        }
    }
}
