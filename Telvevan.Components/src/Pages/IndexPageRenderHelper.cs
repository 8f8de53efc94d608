using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telvevan.Common.Helpers;
using Telvevan.Common.Enums;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;

namespace Telvevan.Components.Pages;

/// <summary>Helper that prepares and renders the static <see cref="IndexPage"/> markup into HTML.</summary>
public static class IndexPageRenderHelper
{
    /// <summary>Renders the <see cref="IndexPage"/> component to a full HTML document string.</summary>
    /// <param name="serviceProvider">The services used by the component, typically the host scope's service provider.</param>
    /// <param name="loggerFactory">The logger factory used by the renderer.</param>
    /// <param name="applicationName">The application name, used as part of the versioned asset path in production.</param>
    /// <param name="applicationVersion">The application version, used as part of the versioned asset path in production.</param>
    /// <param name="title">The page title, displayed in the document head.</param>
    /// <param name="languageType">The application language, resolved to the entry project's language.</param>
    /// <param name="useDarkTheme">Forces dark (<see langword="true"/>) or light (<see langword="false"/>) rendering; <see langword="null"/> follows the browser.</param>
    /// <param name="cdnPath">The base CDN path that hosts the framework assets in production.</param>
    /// <param name="iconAssets">The icon font stylesheet to load, or <see langword="null"/> to load none.</param>
    /// <param name="isLocalNetwork">
    /// <see langword="true"/> to serve the assets as plain uncompressed files for page loads over a local network.
    /// </param>
    /// <returns>The rendered HTML document.</returns>
    public static async Task<string> RenderAsync(
        IServiceProvider serviceProvider,
        ILoggerFactory loggerFactory,
        string applicationName,
        string applicationVersion,
        string title,
        LanguageType languageType,
        bool? useDarkTheme,
        string cdnPath,
        HexeAssets iconAssets = null,
        bool isLocalNetwork = false)
    {
        // Resolve the application language for the entry project.
        languageType = LanguageHelper.GetEntryProjectLanguage(languageType);
        // Create the HTML renderer.
        await using var htmlRenderer = new HtmlRenderer(serviceProvider, loggerFactory);

        // Prepare and render the static HTML.
        return await htmlRenderer.Dispatcher.InvokeAsync(async () =>
        {
            // Prepare the parameters.
            var parameters = ParameterView.FromDictionary(new Dictionary<string, object>
            {
                [nameof(IndexPage.Title)] = title,
                [nameof(IndexPage.ApplicationName)] = applicationName,
                [nameof(IndexPage.ApplicationVersion)] = applicationVersion,
                [nameof(IndexPage.Culture)] = LanguageHelper.ConvertToCultureInfo(languageType).Name,
                [nameof(IndexPage.CdnPath)] = cdnPath,
                [nameof(IndexPage.UseDarkTheme)] = useDarkTheme,
                [nameof(IndexPage.IsLocalNetwork)] = isLocalNetwork,
                [nameof(IndexPage.IconAssets)] = iconAssets
            });

            // Render the index page component.
            var output = await htmlRenderer.RenderComponentAsync<IndexPage>(parameters);

            // Convert the rendered output to an HTML string.
            return output.ToHtmlString();
        });
    }
}
