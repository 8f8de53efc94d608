using System;
using Telvevan.WebServer.Diagnostics;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics.HealthChecks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;

namespace Telvevan.WebServer.Extensions;

/// <summary>
/// Extension methods for <see cref="WebApplication" />.
/// </summary>
public static class WebApplicationExtensions
{
    /// <summary>
    /// Places in the request pipeline what <see cref="WebApplicationBuilderExtensions.ConfigureEntryWebApplication" />
    /// registered: forwarded headers, exception handlers (re-executing the error page when one is set),
    /// response compression outside Development and request localization; then maps the health endpoints
    /// <c>/health</c>, <c>/health/live</c> and <c>/health/ready</c> when health checks are registered.
    /// Call it first on the built application, before static files and routing.
    /// </summary>
    /// <param name="app">
    /// The web application.
    /// </param>
    /// <param name="serviceVersion">
    /// The service version written by the health endpoints beside the health status.
    /// </param>
    /// <returns>
    /// The web application.
    /// </returns>
    public static WebApplication ConfigureLocalWebApplication(this WebApplication app, string serviceVersion)
    {
        app.UseForwardedHeaders();

        var errorPagePathFormat = app.Services.GetRequiredService<IOptions<HexeExceptionHandlingOptions>>().Value.ErrorPagePathFormat;
        if (!string.IsNullOrEmpty(errorPagePathFormat))
        {
            // Non-API exceptions leave an empty error response, which is re-executed on the error page;
            // a query string in the format (e.g. "/error?statusCode={0}") is passed on as the query.
            var queryIndex = errorPagePathFormat.IndexOf('?');
            app.UseStatusCodePagesWithReExecute(
                queryIndex == -1 ? errorPagePathFormat : errorPagePathFormat[..queryIndex],
                queryIndex == -1 ? null : errorPagePathFormat[queryIndex..]);
        }

        app.UseExceptionHandler();

        if (!app.Environment.IsDevelopment())
        {
            app.UseResponseCompression();
        }

        app.UseRequestLocalization();

        if (app.Services.GetService<HealthCheckService>() is not null)
        {
            app.MapHealthChecks("/health", CreateHealthCheckOptions(serviceVersion, _ => true));
            app.MapHealthChecks("/health/live", CreateHealthCheckOptions(serviceVersion, registration => registration.Name.Contains("live")));
            app.MapHealthChecks("/health/ready", CreateHealthCheckOptions(serviceVersion, registration => registration.Tags.Contains("ready")));
        }

        return app;
    }

    private static HealthCheckOptions CreateHealthCheckOptions(string serviceVersion, Func<HealthCheckRegistration, bool> predicate)
    {
        return new HealthCheckOptions
        {
            Predicate = predicate,
            // Same shape as the application's health response: { "status": ..., "version": ... }.
            ResponseWriter = (context, report) => context.Response.WriteAsJsonAsync(
                new HealthResponse
                {
                    Status = report.Status.ToString(),
                    Version = serviceVersion
                },
                context.RequestAborted)
        };
    }

    private sealed class HealthResponse
    {
        public required string Status { get; init; }
        public required string Version { get; init; }
    }
}
