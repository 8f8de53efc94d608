using System.Globalization;
using MinoLix.Common.Shared;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Routing;
using Telvevan.Components.MaterialIcons;
using Telvevan.Components.Pages;

namespace MinoLix.WebServer.Endpoints;

public static class IndexEndpointExtensions
{
    /// <summary>
    /// The page of every page route (a path whose last segment has no extension, with the virtual
    /// url suffix), so the Blazor client routes it. Unknown API paths stay 404.
    /// </summary>
    public static IEndpointRouteBuilder MapIndexEndpoint(this IEndpointRouteBuilder endpoints)
    {
        endpoints.MapFallback(static (HttpContext httpContext) =>
        {
            if (httpContext.Request.Path.StartsWithSegments(ProjectUrlsTemplates.Api.Route))
            {
                return Results.NotFound();
            }

            return new RazorComponentResult<IndexPage>(new Dictionary<string, object?>
            {
                [nameof(IndexPage.Title)] = "MinoLix",
                [nameof(IndexPage.Culture)] = CultureInfo.CurrentUICulture.Name,
                [nameof(IndexPage.CdnPath)] = "",
                [nameof(IndexPage.ApplicationName)] = "minolix",
                [nameof(IndexPage.ApplicationVersion)] = Program.SERVICE_VERSION,
                [nameof(IndexPage.IsLocalNetwork)] = true,
                [nameof(IndexPage.IconAssets)] = RenbetiaMaterialIconsAssets.FULL,
            });
        });

        return endpoints;
    }
}
