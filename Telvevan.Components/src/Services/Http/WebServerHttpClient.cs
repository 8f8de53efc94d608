/*
 * Sends requests to a backend server through ClientBase, filling in headers before each request
 * and turning every failure into a localized error Result. Headers are prepared in a fixed order:
 * the base class headers, then the antiforgery cookie value when running in the browser, then
 * X-Requested-With, then the application configuration hook, then the custom headers. Headers from
 * WithHeader are reused for every request. Headers from WithRequestHeader are consumed by one
 * preparation. A non-success response yields a message taken from the reason phrase or from a
 * ProblemDetails body, and a 401 with a Location header also triggers navigation.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

using Telvevan.Common.Extensions;
using Telvevan.Common.Models;
using Telvevan.Common.Serialization.QueryString;
using Telvevan.Common.Web;
using Telvevan.Components.Interops;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Shared;

using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Telvevan.Components.Services.Http;

/// <summary>
/// Client designed for communication with an <see href="https://learn.microsoft.com/fr-fr/aspnet/core/web-api/?view=aspnetcore-10.0">ASP.NET Core Web API</see> or other backend server.
/// </summary>
public sealed partial class WebServerHttpClient : ClientBase
{
    /// <summary>
    /// Supplies the cookie name to read the antiforgery token from and the header name to send it
    /// under.
    /// </summary>
    private readonly RenbetiaComponentOptions _options;
    private readonly HexeNavigationService _navigationService;
    private readonly IClientApplicationConfiguration _applicationConfiguration;
    private readonly IStringLocalizer<Translations> _stringLocalizer;

    /// <summary>
    /// Lives as long as the instance and is re-applied on every request; later entries win over
    /// earlier ones with the same name, so WithHeader("A","1").WithHeader("A","2") sends only "2".
    /// </summary>
    private readonly List<KeyValuePair<string, string>> _headers;
    /// <summary>
    /// Emptied at the end of each header preparation, so these entries reach a single request only.
    /// </summary>
    private readonly List<KeyValuePair<string, string>> _requestHeaders;

    /// <summary>
    /// Initializes a new instance of <see cref="WebServerHttpClient"/>.
    /// </summary>
    /// <param name="httpClient">The <see cref="HttpClient"/> to be used by this instance.</param>
    /// <param name="logger">The <see cref="ILogger{TCategoryName}"/> to be used with this instance.</param>
    /// <param name="options">The <see cref="IOptions{TOptions}"/> containing the options for this instance.</param>
    /// <param name="navigationService">The <see cref="RenbetiaNavigationService"/> to handle navigation.</param>
    /// <param name="applicationConfiguration">The <see cref="IClientApplicationConfiguration"/> to configure the client.</param>
    /// <param name="stringLocalizer">The <see cref="IStringLocalizer{T}"/> to use for translations.</param>
    public WebServerHttpClient(
        HttpClient httpClient,
        ILogger<WebServerHttpClient> logger,
        IOptions<RenbetiaComponentOptions> options,
        HexeNavigationService navigationService,
        IClientApplicationConfiguration applicationConfiguration,
        IStringLocalizer<Translations> stringLocalizer)
        : base(logger, httpClient)
    {
        _options = options.Value;
        _navigationService = navigationService;
        _applicationConfiguration = applicationConfiguration;
        _stringLocalizer = stringLocalizer;

        _headers = new List<KeyValuePair<string, string>>();
        _requestHeaders = new List<KeyValuePair<string, string>>();
    }

    /// <summary>
    /// Add a header to the underlying <see cref="HttpClient"/>.
    /// </summary>
    /// <param name="name">The header name.</param>
    /// <param name="value">The header value.</param>
    public WebServerHttpClient WithHeader(string name, string value)
    {
        // Nothing is checked here; an unusable name or value only fails when it is added to the
        // request headers during preparation.
        _headers.Add(new KeyValuePair<string, string>(name, value));

        // Returns the same instance so calls can be chained.
        return this;
    }

    /// <summary>
    /// Add a header to the underlying <see cref="HttpRequestMessage"/>.<br />
    /// The header will be removed after the request is performed.
    /// </summary>
    /// <param name="name">The header name.</param>
    /// <param name="value">The header value.</param>
    public WebServerHttpClient WithRequestHeader(string name, string value)
    {
        _requestHeaders.Add(new KeyValuePair<string, string>(name, value));

        return this;
    }

    /// <summary>
    /// Serialization metadata comes from static members of IClientApplicationConfiguration, not
    /// from the injected instance.
    /// </summary>
    protected override JsonTypeInfo<T> GetJsonTypeInfo<T>() => IClientApplicationConfiguration.GetJsonTypeInfo<T>();

    protected override QueryStringTypeInfo<T> GetQueryStringTypeInfo<T>() => IClientApplicationConfiguration.GetQueryStringTypeInfo<T>();

    protected override async ValueTask OnRequestHeadersPrepareAsync(HttpRequestHeaders requestHeaders, CancellationToken cancellationToken)
    {
        await base.OnRequestHeadersPrepareAsync(requestHeaders, cancellationToken);

        // The cookie is read through JavaScript interop, so this step runs only when the code is
        // running in the browser.
        if (OperatingSystem.IsBrowser())
        {
            var antiforgeryToken = HexeJsInterops.Utility.GetCookie(_options.AntiforgeryTokenCookieName);

            if (string.IsNullOrEmpty(antiforgeryToken))
            {
                Log.AntiforgeryTokenNotFound(_logger, _options.AntiforgeryTokenCookieName);
            }
            else
            {
                // The sent name is the configured name with an "X-" prefix; for example, a
                // configured "XSRF-TOKEN" is sent as "X-XSRF-TOKEN".
                requestHeaders.Add($"X-{_options.AntiforgeryTokenHeaderName}", antiforgeryToken);
            }
        }

        requestHeaders.Add("X-Requested-With", "XMLHttpRequest");

        // The hook runs after the built-in headers but before the custom ones, so a custom header
        // with the same name replaces whatever the hook set.
        _applicationConfiguration.OnHttpRequestHeadersPrepare(requestHeaders);

        foreach (var (headerName, headerValue) in _headers)
        {
            // Removing first makes the stored value replace any existing header of that name
            // instead of adding a second value.
            requestHeaders.Remove(headerName);
            requestHeaders.Add(headerName, headerValue);
        }

        // One-shot headers are applied last, so they override both the persistent headers and the
        // hook's headers.
        foreach (var (headerName, headerValues) in _requestHeaders)
        {
            requestHeaders.Remove(headerName);
            requestHeaders.Add(headerName, headerValues);
        }

        // Clearing happens during preparation, so these headers are consumed whatever the
        // request's outcome turns out to be.
        _requestHeaders.Clear();
    }

    protected override Result OnRequestCanceled(HttpRequestMessage requestMessage)
    {
        base.OnRequestCanceled(requestMessage);

        // The base handling still runs; its result is discarded in favor of a localized message.
        return Result.Error(_stringLocalizer["RequestCancelledByUserMessage"], 2);
    }

    protected override Result OnRequestNetworkError(HttpRequestMessage requestMessage, HttpRequestException httpRequestException)
    {
        base.OnRequestNetworkError(requestMessage, httpRequestException);

        return Result.Error(_stringLocalizer["NetworkErrorMessage"], 2);
    }

    protected override Result OnRequestError(HttpRequestMessage requestMessage, Exception exception)
    {
        base.OnRequestError(requestMessage, exception);

        return Result.Error(_stringLocalizer["GenericRequestErrorMessage"], 2);
    }

    /// <summary>
    /// Maps a failed status code to an error Result, and as a side effect may navigate or log.
    /// </summary>
    protected override async ValueTask<Result> OnResponseNonSuccessCodeAsync(HttpRequestMessage requestMessage, HttpResponseMessage responseMessage, CancellationToken cancellationToken)
    {
        await base.OnResponseNonSuccessCodeAsync(requestMessage, responseMessage, cancellationToken);

        ProblemDetails? problemDetails = null;

        // The default message is the response's reason phrase, which can be null.
        string? errorMessage = responseMessage.ReasonPhrase;
        bool useGenericErrorMessage = false;

        if (responseMessage.StatusCode == HttpStatusCode.NotFound)
        {
            // Returns before the logging below, so a 404 is not logged here, and it passes 10
            // where every other path passes 2.
            return Result.Error(_stringLocalizer["GenericRequestErrorMessage"], 10);
        }
        else if (responseMessage.StatusCode == HttpStatusCode.Forbidden || responseMessage.StatusCode == HttpStatusCode.Unauthorized)
        {
            // Both 403 and 401 skip reading the body and fall through with the reason phrase. A
            // 401 that carries a Location header also triggers a navigation, with true as the
            // second argument.
            if (responseMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                var redirectUri = responseMessage.Headers.Location;

                if (redirectUri is not null)
                {
                    _navigationService.NavigateTo(redirectUri.ToString(), true);
                }
            }
        }
        else
        {
            try
            {
                // Any exception from reading or parsing the body is swallowed, which leaves
                // problemDetails null so that the reason phrase is used.
                problemDetails = await responseMessage.Content.ReadFromJsonAsync(ProblemDetailsJsonSerializerContext.Default.ProblemDetails, cancellationToken);
            }
            catch (Exception)
            {
                //In some cases content cannot be converted from JSON
            }
        }

        if (problemDetails is not null)
        {
            // Detail replaces the reason phrase only when it is non-empty.
            if (!string.IsNullOrEmpty(problemDetails.Detail))
            {
                errorMessage = problemDetails.Detail;
            }

            if (problemDetails.Extensions is not null && problemDetails.Extensions.TryGetValue("origin", out object? origin))
            {
                // The match ignores case, so an origin of "Exception" also switches the returned
                // text to the generic message.
                if (origin is string originStr && originStr.Equals("exception", StringComparison.OrdinalIgnoreCase))
                {
                    useGenericErrorMessage = true;
                }
            }
        }

        // The log records the specific message even when the caller receives only the generic one.
        Log.ErrorMessage(_logger, requestMessage.RequestUri, errorMessage);

        if (useGenericErrorMessage)
        {
            return Result.Error(_stringLocalizer["GenericRequestErrorMessage"], 2);
        }

        // This can pass null when there is neither a reason phrase nor a usable Detail.
        return Result.Error(errorMessage, 2);
    }

    private partial class Log
    {
        /// <summary>
        /// The logging methods are source-generated from these attributes and their message
        /// templates.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Warning, Message = "Antiforgery token not found in cookie name '{cookieName}'.")]
        public static partial void AntiforgeryTokenNotFound(ILogger logger, string cookieName);

        [LoggerMessage(Level = LogLevel.Error, Message = "A request to '{requestUri}' encountered an error: {error}.")]
        public static partial void ErrorMessage(ILogger logger, Uri? requestUri, string? error);
    }

    [JsonSourceGenerationOptions(WriteIndented = false, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase)]
    [JsonSerializable(typeof(ProblemDetails))]
    private partial class ProblemDetailsJsonSerializerContext : JsonSerializerContext
    {
    }
}
