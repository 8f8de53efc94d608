/*
 * Sets the current language for gRPC calls from an integer "language-type" request header, then
 * always passes the request on. The header is read only when the content type starts with
 * "application/grpc" in any case, which also covers variants such as "application/grpc+proto".
 */
using Telvevan.Common.Enums;
using Telvevan.Common.Helpers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Telvevan.WebServer.Middlewares;

public static class GrpcHeaderLanguageMiddlewareExtensions
{
    public static IApplicationBuilder UseGrpcHeaderLanguage(this IApplicationBuilder builder)
    {
        return builder.UseMiddleware<GrpcHeaderLanguageMiddleware>();
    }

    private class GrpcHeaderLanguageMiddleware
    {
        private const string GRPC_CONTENT_TYPE_PREFIX = "application/grpc";

        private readonly RequestDelegate _next;

        public GrpcHeaderLanguageMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public Task InvokeAsync(HttpContext context)
        {
            // A header that is absent, sent twice (the values are joined with a comma), or not an
            // invariant-culture integer leaves the language as it was.
            if (context.Request.ContentType is { } contentType &&
                contentType.StartsWith(GRPC_CONTENT_TYPE_PREFIX, StringComparison.OrdinalIgnoreCase) &&
                context.Request.Headers.TryGetValue("language-type", out var languageTypeValue) &&
                int.TryParse(languageTypeValue.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var parsedLanguageType))
            {
                LanguageHelper.SetCurrentLanguage((LanguageType)parsedLanguageType);
            }

            return _next(context);
        }
    }
}
