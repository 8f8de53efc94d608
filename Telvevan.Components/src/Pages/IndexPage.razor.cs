using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Telvevan.Components.Annotations;
using Telvevan.Components.Interops;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Hosting;
using System.Runtime.CompilerServices;

namespace Telvevan.Components.Pages;

/// <summary>
/// Parameter assignment and change tracking are done by this class's own SetParametersAsync
/// override instead of the base implementation.
/// </summary>
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public class IndexPage : ComponentBase
{
    #region -- Private Constants --

    private const string BLAZOR_RUNTIME_PATH = "_framework/blazor.webassembly.js";
    private const string SETUP_SCRIPT_PATH = "_content/Telvevan.Components/scripts/setup-webassembly.js";

    private const string LOGO_BLACK_PATH = "images/logo-hexe-black.svg";
    private const string LOGO_WHITE_PATH = "images/logo-hexe-white.svg";

    private const string DOCTYPE_MARKUP = "<!DOCTYPE html>\r\n";
    private const string SECTION_BREAK_MARKUP = "\r\n\r\n    ";
    private const string HEAD_BODY_BREAK_MARKUP = "\r\n\r\n";

    private const string HEAD_META_MARKUP =
        "\r\n    <base href=\"/\">\r\n" +
        "\r\n    <meta charset=\"utf-8\">" +
        "\r\n    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0, maximum-scale=1.0, user-scalable=no\">\r\n" +
        "\r\n    <link rel=\"apple-touch-icon\" sizes=\"180x180\" href=\"/favicon/apple-touch-icon.png\">" +
        "\r\n    <link rel=\"icon\" type=\"image/png\" sizes=\"32x32\" href=\"/favicon/favicon-32x32.png\">" +
        "\r\n    <link rel=\"icon\" type=\"image/png\" sizes=\"16x16\" href=\"/favicon/favicon-16x16.png\">" +
        "\r\n    <link rel=\"manifest\" href=\"/site.webmanifest\">";

    private const string SPLASH_STYLE_DEFAULT_LIGHT =
        "\r\n        :root {\r\n" +
        "            --splash-background: #ffffff;\r\n" +
        "            --splash-message-color: #2b2b2b;\r\n" +
        "            --splash-loader-border-color: rgba(0,0,0,.2);\r\n" +
        "            --splash-error-background: #cd4949;\r\n" +
        "            --splash-error-color: #ffffff;\r\n" +
        "            --splash-logo: url('";

    /// <summary>
    /// These CSS fragments are stitched together with the logo URLs during rendering, so each one
    /// starts by closing the url(' left open by the previous fragment and ends by opening a new
    /// one; their order in BuildRenderTree must match.
    /// </summary>
    private const string SPLASH_STYLE_BROWSER_DARK =
        "');\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        /* Browser preference */\r\n" +
        "        @media (prefers-color-scheme: dark) {\r\n" +
        "            :root {\r\n" +
        "                --splash-background: #000000;\r\n" +
        "                --splash-message-color: #c6c6c6;\r\n" +
        "                --splash-loader-border-color: rgba(160,160,160,.2);\r\n" +
        "                --splash-error-background: #4b3534;\r\n" +
        "                --splash-error-color: #f6dedc;\r\n" +
        "                --splash-logo: url('";

    /// <summary>
    /// The forced-theme rules come after the media query and use an attribute selector, which is
    /// more specific than the bare :root in the media query, so an explicit data-theme overrides
    /// the browser preference in either direction.
    /// </summary>
    private const string SPLASH_STYLE_FORCED_DARK =
        "');\r\n" +
        "            }\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        /* Operator preference, which must win over the browser one in both directions */\r\n" +
        "        :root[data-theme=\"dark\"] {\r\n" +
        "            --splash-background: #000000;\r\n" +
        "            --splash-message-color: #c6c6c6;\r\n" +
        "            --splash-loader-border-color: rgba(160,160,160,.2);\r\n" +
        "            --splash-error-background: #4b3534;\r\n" +
        "            --splash-error-color: #f6dedc;\r\n" +
        "            --splash-logo: url('";

    private const string SPLASH_STYLE_FORCED_LIGHT =
        "');\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        :root[data-theme=\"light\"] {\r\n" +
        "            --splash-background: #ffffff;\r\n" +
        "            --splash-message-color: #2b2b2b;\r\n" +
        "            --splash-loader-border-color: rgba(0,0,0,.2);\r\n" +
        "            --splash-error-background: #cd4949;\r\n" +
        "            --splash-error-color: #ffffff;\r\n" +
        "            --splash-logo: url('";

    private const string SPLASH_STYLE_LAYOUT =
        "');\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        html, body {\r\n" +
        "            margin: 0;\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        #application-splash {\r\n" +
        "            position: fixed;\r\n" +
        "            opacity: 1;\r\n" +
        "            z-index: 99999;\r\n" +
        "            width: 100%;\r\n" +
        "            height: 100%;\r\n" +
        "            background: var(--splash-background);\r\n" +
        "            -webkit-transition: opacity var(--transition-duration, 500ms) ease-in-out;\r\n" +
        "            -moz-transition: opacity var(--transition-duration, 500ms) ease-in-out;\r\n" +
        "            -o-transition: opacity var(--transition-duration, 500ms) ease-in-out;\r\n" +
        "            transition: opacity var(--transition-duration, 500ms) ease-in-out;\r\n" +
        "            display: flex;\r\n" +
        "            justify-content: center;\r\n" +
        "            flex-direction: column;\r\n" +
        "            align-items: center;\r\n" +
        "        }\r\n" +
        "\r\n" +
        "            #application-splash.fade-out {\r\n" +
        "                opacity: 0;\r\n" +
        "            }\r\n" +
        "\r\n" +
        "        .application-splash-content {\r\n" +
        "            display: flex;\r\n" +
        "            flex-direction: column;\r\n" +
        "            justify-content: center;\r\n" +
        "            align-items: center;\r\n" +
        "            width: 320px;\r\n" +
        "            max-width: 100%;\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        .application-splash-logo {\r\n" +
        "            display: flex;\r\n" +
        "            margin-top: 48px;\r\n" +
        "            height: 22px;\r\n" +
        "            width: 60px;\r\n" +
        "            background-repeat: no-repeat;\r\n" +
        "            background-image: var(--splash-logo);\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        .application-splash-error {\r\n" +
        "            max-width: 320px;\r\n" +
        "            padding: 8px 16px;\r\n" +
        "            background-color: var(--splash-error-background);\r\n" +
        "            color: var(--splash-error-color);\r\n" +
        "            margin-top: 12px;\r\n" +
        "            border-radius: 4px;\r\n" +
        "            display: none;\r\n" +
        "            opacity: 0;\r\n" +
        "            -webkit-transition: opacity 350ms ease-in-out;\r\n" +
        "            -moz-transition: opacity 350ms ease-in-out;\r\n" +
        "            -o-transition: opacity 350ms ease-in-out;\r\n" +
        "            transition: opacity 350ms ease-in-out;\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        .application-splash-error-expand-detail {\r\n" +
        "            text-align: center;\r\n" +
        "            cursor: pointer;\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        .application-splash-error-detail {\r\n" +
        "            overflow: hidden;\r\n" +
        "            transition: height 200ms ease-in-out;\r\n" +
        "            height: 0;\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        .application-splash-message {\r\n" +
        "            color: var(--splash-message-color);\r\n" +
        "            margin-top: 16px;\r\n" +
        "            height: 21px;\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        .application-splash-loader {\r\n" +
        "            height: 50px;\r\n" +
        "            width: 50px;\r\n" +
        "            border: 6px solid;\r\n" +
        "            border-color: var(--splash-loader-border-color);\r\n" +
        "            border-radius: 100%;\r\n" +
        "            -webkit-animation: rotation 0.7s infinite linear;\r\n" +
        "            -moz-animation: rotation 0.7s infinite linear;\r\n" +
        "            -o-animation: rotation 0.7s infinite linear;\r\n" +
        "            animation: rotation 0.7s infinite linear;\r\n" +
        "        }\r\n" +
        "\r\n" +
        "            .application-splash-loader:before {\r\n" +
        "                content: \"\";\r\n" +
        "                display: block;\r\n" +
        "                position: absolute;\r\n" +
        "                left: -6px;\r\n" +
        "                top: -6px;\r\n" +
        "                height: 100%;\r\n" +
        "                width: 100%;\r\n" +
        "                border-top: 6px solid #3c7bff; /* Primary */\r\n" +
        "                border-left: 6px solid transparent;\r\n" +
        "                border-bottom: 6px solid transparent;\r\n" +
        "                border-right: 6px solid transparent;\r\n" +
        "                border-radius: 100%;\r\n" +
        "            }\r\n" +
        "\r\n" +
        "        /* Loader animations */\r\n" +
        "        @-webkit-keyframes rotation {\r\n" +
        "            from {\r\n" +
        "                -webkit-transform: rotate(0deg);\r\n" +
        "            }\r\n" +
        "\r\n" +
        "            to {\r\n" +
        "                -webkit-transform: rotate(359deg);\r\n" +
        "            }\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        @-moz-keyframes rotation {\r\n" +
        "            from {\r\n" +
        "                -moz-transform: rotate(0deg);\r\n" +
        "            }\r\n" +
        "\r\n" +
        "            to {\r\n" +
        "                -moz-transform: rotate(359deg);\r\n" +
        "            }\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        @-o-keyframes rotation {\r\n" +
        "            from {\r\n" +
        "                -o-transform: rotate(0deg);\r\n" +
        "            }\r\n" +
        "\r\n" +
        "            to {\r\n" +
        "                -o-transform: rotate(359deg);\r\n" +
        "            }\r\n" +
        "        }\r\n" +
        "\r\n" +
        "        @keyframes rotation {\r\n" +
        "            from {\r\n" +
        "                transform: rotate(0deg);\r\n" +
        "            }\r\n" +
        "\r\n" +
        "            to {\r\n" +
        "                transform: rotate(359deg);\r\n" +
        "            }\r\n" +
        "        }\r\n" +
        "    ";

    private const string SPLASH_BODY_MARKUP =
        "<div id=\"application-splash\"><div class=\"application-splash-content\"><div class=\"application-splash-loader\"></div>\r\n" +
        "\r\n" +
        "            <span class=\"application-splash-message\"></span>\r\n" +
        "\r\n" +
        "            <div class=\"application-splash-error\"><span class=\"application-splash-error-message\"></span>\r\n" +
        "                <div class=\"application-splash-error-expand-detail\">\u25BE</div>\r\n" +
        "                <div class=\"application-splash-error-detail\"></div></div>\r\n" +
        "\r\n" +
        "            <div class=\"application-splash-logo\"></div></div></div>\r\n" +
        "\r\n" +
        "    <div id=\"app\" style=\"height:100%;\"></div>\r\n" +
        "\r\n" +
        "    ";

    #endregion

    #region -- Private Fields --

    private string _cdnPathBase;
    private string _cdnPathVersioned;
    private readonly IHostEnvironment _environment;
    private bool _trackParameterChanges;

    #endregion

    #region -- Ctors --

    /// <summary>Initializes a new instance of <see cref="IndexPage"/>.</summary>
    /// <param name="environment">The host environment, used to tell production from development.</param>
    public IndexPage(IHostEnvironment environment)
    {
        // Tracking starts on, so the first SetParametersAsync call records every parameter whose
        // value differs from its default.
        _environment = environment;
        _trackParameterChanges = true;
    }

    #endregion

    #region -- Public Properties --

    /// <summary>The page title, displayed in the document head.</summary>
    [Parameter, EditorRequired]
    public required string Title { get; set; }

    /// <summary>The application culture name, set as the document language.</summary>
    [Parameter, EditorRequired]
    public required string Culture { get; set; }

    /// <summary>
    /// Forces the theme through the <c>data-theme</c> attribute on the root element: <see langword="true"/> for
    /// <c>dark</c>, <see langword="false"/> for <c>light</c>. Left <see langword="null"/> (the
    /// default), the attribute is omitted and the splash screen keeps following the browser's
    /// <c>prefers-color-scheme</c>.
    /// </summary>
    [Parameter]
    public bool? UseDarkTheme { get; set; }

    /// <summary>The base CDN path that hosts the framework assets in production.</summary>
    [Parameter, EditorRequired]
    public required string CdnPath { get; set; }

    /// <summary>The application name, used as part of the versioned asset path.</summary>
    [Parameter, EditorRequired]
    public required string ApplicationName { get; set; }

    /// <summary>The application version, used as part of the versioned asset path.</summary>
    [Parameter, EditorRequired]
    public required string ApplicationVersion { get; set; }

    /// <summary>
    /// When <see langword="true"/>, the page is being served over a local network: assets are loaded as plain uncompressed
    /// files instead of the Brotli-compressed ones, and the setup script is told so through its query string.
    /// </summary>
    [Parameter]
    public bool IsLocalNetwork { get; set; }

    /// <summary>
    /// The icon font stylesheet to load with the page, or <see langword="null"/> to load none.
    /// </summary>
    [Parameter]
    public HexeAssets IconAssets { get; set; }

    /// <summary>
    /// Composes the path of an asset under the CDN base path, without the version segment and the compression suffix.
    /// When no CDN base path is set, the relative path is returned as it is.
    /// </summary>
    /// <param name="relativePath">The path of the asset, relative to the root of the framework files or of the app wwwroot.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private string ComposeAssetUriBase(string relativePath)
    {
        // In development, or when CdnPath is empty, _cdnPathBase is null and the relative path
        // comes back unchanged.
        return _cdnPathBase + relativePath;
    }

    /// <summary>
    /// Composes the full path of a framework asset. In production it resolves to the CDN, versioned with the
    /// application name and version, and Brotli-compressed unless the server marked the page as served locally;
    /// in development it resolves to the local files instead, with the compression dropped and the version
    /// segment omitted.
    /// </summary>
    /// <param name="relativePath">The path of the asset, relative to the root of the framework files or of the app wwwroot.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private string ComposeVersionedAssetUri(string relativePath)
    {
        // The ".br" suffix is added only in production and never when IsLocalNetwork is set, so a
        // local-network page asks for the plain files; in development _cdnPathVersioned stays null
        // and the path stays relative with no suffix.
        return _cdnPathVersioned + relativePath + (IsProduction() && !IsLocalNetwork ? ".br" : null);
    }

    /// <summary>
    /// Composes the path of a shared asset. When a CDN base path is set it resolves to the CDN, unversioned, since
    /// these assets are served from a stable location; otherwise it resolves to the local files.
    /// </summary>
    /// <param name="assets">The shared asset.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private string ComposeSharedAssetUri(HexeAssets assets)
    {
        // Shared assets skip the version segment and the ".br" suffix; without a CDN base path
        // they load from their local path.
        return String.IsNullOrEmpty(_cdnPathBase) ? assets.LocalPath : _cdnPathBase + assets.CdnPath;
    }

    /// <summary>Collects the shared stylesheets loaded at the head of the page: the default font, the icon font and the animations.</summary>
    private HexeAssets[] GetSharedAssets()
    {
        // The order here matches the stylesheet links in BuildRenderTree; the icon font is
        // included only when one is set.
        return IconAssets is null
            ? [RenbetiaDefaultFontAssets.NOTO_SANS, RenbetiaAnimationAssets.REDUCED]
            : [RenbetiaDefaultFontAssets.NOTO_SANS, RenbetiaAnimationAssets.REDUCED, IconAssets];
    }

    /// <summary>Whether the application is running with the production configuration.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool IsProduction()
    {
        return !_environment.IsDevelopment();
    }

    /// <summary>
    /// Composes the URL of the setup script, carrying the environment, the local network flag and the core-only flag
    /// over as a query string.
    /// </summary>
    private string ComposeSetupScriptUri()
    {
        // The list is created lazily by the first flag that needs it, so a null list means the
        // query string is left out.
        List<string> args = null;

        if (IsProduction()) (args ??= []).Add("env=production");
        if (IsLocalNetwork) (args ??= []).Add("localNetwork=1");
        if (HexeJsInterops.IsCoreOnly) (args ??= []).Add("coreBundles=1");

        // Arguments are added only when their flag is set; with none set the URL has no "?" at
        // all. In production over a local network this gives, for example,
        // "...setup-webassembly.js?env=production&localNetwork=1".
        return ComposeVersionedAssetUri(SETUP_SCRIPT_PATH) + (args is null ? null : "?" + String.Join('&', args));
    }

    #endregion

    #region -- Protected Properties --

    /// <summary>Gets whether the component has been set-up and initialized.</summary>
    protected bool IsInitialized { get; private set; }

    #endregion

    #region -- Protected Methods --

    /// <inheritdoc />
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // Stays null unless a change-observing method returns work to wait for, so the await below
        // is skipped in the usual case.
        List<Task> observeParameterChangeMethodTasks = null;

        // Check if we need to intercept the OnParametersSet and OnParametersSetAsync methods.
        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object>> changes = null;

            // Track the parameter changes.
            SetParametersAndTrackChanges(parameters, ref changes);

            // Invoke the change-tracking methods.
            InvokeObserveParameterChangeMethods(changes, ref observeParameterChangeMethodTasks);
        }

        // Re-enable tracking for the next set-parameters.
        _trackParameterChanges = true;

        // Set-up complete and initialized.
        IsInitialized = true;

        // When there are specific parameter-changed tasks, wait for them to complete.
        if (observeParameterChangeMethodTasks is not null) await Task.WhenAll(observeParameterChangeMethodTasks);

        // Since the current component was set-up and initialized, re-render the component.
        StateHasChanged();
    }
    
    /// <summary>Generated code that sets the parameters and tracks the changes.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>> changes, int? previousIndex = null)
    {
        // The current method invoke index.
        var currentIndex = previousIndex + 1 ?? 0;

        // Disable tracking for the next set-parameters, to prevent recursion.
        _trackParameterChanges = false;

        // Create the dictionary to track the changes.
        Dictionary<string, object> dictionary = null;

        foreach (var parameter in parameters)
        {
            switch (parameter.Name)
            {
                case "Title":
                
                    // Prepare the recent and new value.
                    var titleValue = (string)parameter.Value;
                    var title = Title;
                
                    // Check if the value has changed.
                    if (title == null ? parameter.Value == null : title.Equals(parameter.Value))
                        break;

                    // Update the parameter value.
                    Title = titleValue;

                    // Track the changes.
                    (dictionary ??= [])["Title"] = title;

                    break;
                case "Culture":
                
                    // Prepare the recent and new value.
                    var cultureValue = (string)parameter.Value;
                    var culture = Culture;
                
                    // Check if the value has changed.
                    if (culture == null ? parameter.Value == null : culture.Equals(parameter.Value))
                        break;

                    // Update the parameter value.
                    Culture = cultureValue;

                    // Track the changes.
                    (dictionary ??= [])["Culture"] = culture;

                    break;
                case "UseDarkTheme":
                
                    // Prepare the recent and new value.
                    var useDarkThemeValue = (bool?)parameter.Value;
                    var useDarkTheme = UseDarkTheme;
                
                    // Check if the value has changed.
                    if (useDarkTheme is null ? parameter.Value is null : useDarkTheme.Equals(parameter.Value))
                        break;

                    // Update the parameter value.
                    UseDarkTheme = useDarkThemeValue;

                    // Track the changes.
                    (dictionary ??= [])["UseDarkTheme"] = useDarkTheme;

                    break;
                case "CdnPath":
                
                    // Prepare the recent and new value.
                    var cdnPathValue = (string)parameter.Value;
                    var cdnPath = CdnPath;
                
                    // Check if the value has changed.
                    if (cdnPath == null ? parameter.Value == null : cdnPath.Equals(parameter.Value))
                        break;

                    // Update the parameter value.
                    CdnPath = cdnPathValue;

                    // Track the changes.
                    (dictionary ??= [])["CdnPath"] = cdnPath;

                    break;
                case "ApplicationName":
                
                    // Prepare the recent and new value.
                    var applicationNameValue = (string)parameter.Value;
                    var applicationName = ApplicationName;
                
                    // Check if the value has changed.
                    if (applicationName == null ? parameter.Value == null : applicationName.Equals(parameter.Value))
                        break;

                    // Update the parameter value.
                    ApplicationName = applicationNameValue;

                    // Track the changes.
                    (dictionary ??= [])["ApplicationName"] = applicationName;

                    break;
                case "ApplicationVersion":
                
                    // Prepare the recent and new value.
                    var applicationVersionValue = (string)parameter.Value;
                    var applicationVersion = ApplicationVersion;
                
                    // Check if the value has changed.
                    if (applicationVersion == null ? parameter.Value == null : applicationVersion.Equals(parameter.Value))
                        break;

                    // Update the parameter value.
                    ApplicationVersion = applicationVersionValue;

                    // Track the changes.
                    (dictionary ??= [])["ApplicationVersion"] = applicationVersion;

                    break;
                case "IsLocalNetwork":
                
                    // Prepare the recent and new value.
                    var isLocalNetworkValue = (bool)parameter.Value;
                    var isLocalNetwork = IsLocalNetwork;
                
                    // Check if the value has changed.
                    if (isLocalNetwork.Equals(parameter.Value))
                        break;

                    // Update the parameter value.
                    IsLocalNetwork = isLocalNetworkValue;

                    // Track the changes.
                    (dictionary ??= [])["IsLocalNetwork"] = isLocalNetwork;

                    break;
                case "IconAssets":
                
                    // Prepare the recent and new value.
                    var iconAssetsValue = (HexeAssets)parameter.Value;
                    var iconAssets = IconAssets;
                
                    // Check if the value has changed.
                    if (iconAssets is null ? parameter.Value is null : iconAssets.Equals(parameter.Value))
                        break;

                    // Update the parameter value.
                    IconAssets = iconAssetsValue;

                    // Track the changes.
                    (dictionary ??= [])["IconAssets"] = iconAssets;

                    break;
                default:
                    break;
            }
        }

        // A level with no changed parameter adds no entry, so changes stays null when nothing
        // changed at all.
        if (dictionary is not null) (changes ??= [])[currentIndex] = dictionary;
    }

    /// <summary>Generated code that invokes the "ObserveParameterChange" methods.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>> changes, ref List<Task> invokeMethodTasks, int? previousIndex = null)
    {
        // The current method invoke index.
        var currentIndex = previousIndex + 1 ?? 0;

        // Try and get the observed changes.
        Dictionary<string, object>? observedChanges = null;
        // With no recorded changes observedChanges stays null, and OnParametersChanged is still
        // called, so the CDN paths are always recomputed.
        changes?.TryGetValue(currentIndex, out observedChanges);

        // Create the object that represents the parameter changes.
        var parameterChanges = new RenbetiaParameterChanges(observedChanges);

        // This runs on every set-parameters call, before rendering, so the CDN fields are ready
        // when BuildRenderTree reads them.
        OnParametersChanged(parameterChanges);
    }
    #endregion

    #region Change Tracking Methods

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges changes)
    {
        // Compose the CDN path (production only).
        if (IsProduction())
        {
            if (!String.IsNullOrEmpty(CdnPath))
            {
                // Backslashes become slashes and outer slashes are trimmed before exactly one
                // trailing slash is added, so "\\cdn\\assets\\" and "/cdn/assets" both give
                // "cdn/assets/", ready to be joined with a relative asset path.
                _cdnPathBase = CdnPath.Replace('\\', '/').Trim('/') + '/';
            }
            else
            {
                _cdnPathBase = default;
            }

            // The versioned path needs all three parts; if any is null or empty it stays null and
            // versioned assets fall back to their relative path, still with ".br" in production.
            if (!String.IsNullOrEmpty(_cdnPathBase) && !String.IsNullOrEmpty(ApplicationName) && !String.IsNullOrEmpty(ApplicationVersion))
            {
                // For example, a base of "cdn/assets/", the name "app" and the version "1.2.0"
                // give "cdn/assets/app/1.2.0/".
                _cdnPathVersioned = $"{_cdnPathBase}{ApplicationName}/{ApplicationVersion}/";
            }
            else
            {
                _cdnPathVersioned = default;
            }
        }
    }

    #endregion

    #region -- Rendering --

    /// <summary>The theme expressed as the CSS attribute value the splash screen keys its variables off.</summary>
    /// <returns>The attribute value, or <see langword="null"/> when the theme is not forced and is left to the browser.</returns>
    private string GetDataThemeName()
    {
        // Only a set value forces a theme; null leaves the choice to the browser's color scheme.
        return UseDarkTheme is null
            ? null
            : UseDarkTheme.Value
                ? "dark"
                : "light";
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, DOCTYPE_MARKUP);
        builder.OpenElement(1, "html");
        builder.AddAttribute(2, "lang", Culture);
        // When GetDataThemeName returns null the attribute is left out of the output, so the
        // splash screen follows prefers-color-scheme.
        builder.AddAttribute(3, "data-theme", GetDataThemeName());

        // Document head.
        builder.OpenElement(4, "head");
        builder.OpenElement(5, "title");
        builder.AddContent(6, Title);
        builder.CloseElement();
        builder.AddMarkupContent(7, HEAD_META_MARKUP);

        // Warm up the connections to the CDN and to the origins of the shared assets (production only).
        if (IsProduction())
        {
            builder.OpenElement(8, "link");
            builder.AddAttribute(9, "rel", "preconnect");
            // The raw CdnPath is used here, not the normalized _cdnPathBase, so it is preconnected
            // in the form the caller passed.
            builder.AddAttribute(10, "href", CdnPath);
            builder.CloseElement();

            // Origins shared by several assets are preconnected once only; this list covers the
            // same assets as the stylesheet links below.
            foreach (var origin in GetSharedAssets().SelectMany(assets => assets.PreconnectOrigins).Distinct())
            {
                builder.OpenElement(11, "link");
                builder.AddAttribute(12, "rel", "preconnect");
                builder.AddAttribute(13, "href", origin);
                builder.AddAttribute(14, "crossorigin", "anonymous");
                builder.CloseElement();
            }
        }

        // Shared stylesheets: the default font, the icon font (when set) and the animations.
        builder.OpenElement(15, "link");
        builder.AddAttribute(16, "href", ComposeSharedAssetUri(RenbetiaDefaultFontAssets.NOTO_SANS));
        builder.AddAttribute(17, "rel", "stylesheet");
        builder.CloseElement();

        if (IconAssets is not null)
        {
            builder.OpenElement(18, "link");
            builder.AddAttribute(19, "href", ComposeSharedAssetUri(IconAssets));
            builder.AddAttribute(20, "rel", "stylesheet");
            builder.CloseElement();
        }

        builder.OpenElement(21, "link");
        builder.AddAttribute(22, "href", ComposeSharedAssetUri(RenbetiaAnimationAssets.REDUCED));
        builder.AddAttribute(23, "rel", "stylesheet");
        builder.CloseElement();

        // Framework stylesheet.
        builder.AddMarkupContent(24, SECTION_BREAK_MARKUP);
        builder.OpenElement(25, "link");
        // Core-only mode loads the smaller components-core stylesheet; the same flag is passed to
        // the setup script as coreBundles=1.
        builder.AddAttribute(26, "href", ComposeVersionedAssetUri("_content/Telvevan.Components/styles/" + (HexeJsInterops.IsCoreOnly ? "components-core" : "components") + ".css"));
        builder.AddAttribute(27, "rel", "stylesheet");
        builder.CloseElement();

        // Application stylesheet.
        builder.AddMarkupContent(28, SECTION_BREAK_MARKUP);
        builder.OpenElement(29, "link");
        builder.AddAttribute(30, "href", ComposeVersionedAssetUri("styles/app.css"));
        builder.AddAttribute(31, "rel", "stylesheet");
        builder.CloseElement();

        // Splash screen styles.
        builder.AddMarkupContent(32, SECTION_BREAK_MARKUP);
        builder.OpenElement(33, "style");
        builder.AddAttribute(34, "type", "text/css");
        // The logo URLs go in with AddContent, so they are HTML-encoded; the fragments around them
        // go in as raw markup to keep the CSS intact. The order black, white, white, black follows
        // the light, browser dark, forced dark and forced light blocks.
        builder.AddMarkupContent(35, SPLASH_STYLE_DEFAULT_LIGHT);
        builder.AddContent(36, ComposeAssetUriBase(LOGO_BLACK_PATH));
        builder.AddMarkupContent(37, SPLASH_STYLE_BROWSER_DARK);
        builder.AddContent(38, ComposeAssetUriBase(LOGO_WHITE_PATH));
        builder.AddMarkupContent(39, SPLASH_STYLE_FORCED_DARK);
        builder.AddContent(40, ComposeAssetUriBase(LOGO_WHITE_PATH));
        builder.AddMarkupContent(41, SPLASH_STYLE_FORCED_LIGHT);
        builder.AddContent(42, ComposeAssetUriBase(LOGO_BLACK_PATH));
        builder.AddMarkupContent(43, SPLASH_STYLE_LAYOUT);
        builder.CloseElement();

        // Blazor runtime, started manually by the setup script.
        builder.AddMarkupContent(44, SECTION_BREAK_MARKUP);
        builder.OpenElement(45, "script");
        builder.AddAttribute(46, "src", ComposeVersionedAssetUri(BLAZOR_RUNTIME_PATH));
        // With autostart set to false the runtime does not boot on load; the setup script in the
        // body starts it, so the two scripts must stay paired.
        builder.AddAttribute(47, "autostart", "false");
        // Defer delays execution until the document has been parsed, so the splash markup in the
        // body exists before the runtime runs.
        builder.AddAttribute(48, "defer");
        builder.CloseElement();
        builder.CloseElement();

        // Document body: the splash screen, the application root and the setup script.
        builder.AddMarkupContent(49, HEAD_BODY_BREAK_MARKUP);
        builder.OpenElement(50, "body");
        builder.AddMarkupContent(51, SPLASH_BODY_MARKUP);
        builder.OpenElement(52, "script");
        builder.AddAttribute(53, "src", ComposeSetupScriptUri());
        builder.AddAttribute(54, "type", "module");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    #endregion
}
