using System.Globalization;
using System.Net;
using MinoLix.Common.Shared;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace MinoLix.WebServer.Endpoints;

public static class IndexEndpointExtensions
{
    /// <summary>
    /// The page of every page route (a path whose last segment has no extension, with the virtual
    /// url suffix), so the Blazor client routes it. Unknown API paths stay 404.
    /// </summary>
    public static IEndpointRouteBuilder MapIndexEndpoint(this IEndpointRouteBuilder endpoints)
    {
        endpoints.MapFallback(static (HttpContext httpContext, IWebHostEnvironment environment) =>
        {
            if (httpContext.Request.Path.StartsWithSegments(ProjectUrlsTemplates.Api.Route))
            {
                return Results.NotFound();
            }

            // TODO: render 006's IndexPage (Title "MinoLix", the request culture, ApplicationName
            // "minolix", ApplicationVersion SERVICE_VERSION) once Telvevan.Components builds. Until
            // then the client's own index.html is served when it is in the web root, else a shell.
            var indexFile = environment.WebRootFileProvider.GetFileInfo("index.html");
            if (indexFile.Exists)
            {
                return Results.Stream(indexFile.CreateReadStream(), "text/html; charset=utf-8");
            }

            return Results.Content($"""
                <!DOCTYPE html>
                <html lang="{WebUtility.HtmlEncode(CultureInfo.CurrentUICulture.Name)}">
                <head><meta charset="utf-8" /><title>MinoLix</title></head>
                <body><h1>MinoLix</h1><p>Version {WebUtility.HtmlEncode(Program.SERVICE_VERSION)}</p></body>
                </html>
                """, "text/html; charset=utf-8");
        });

        return endpoints;
    }
}
