/*
 * Wraps an HttpClient in typed GET, POST, PUT, PATCH, DELETE and file-upload calls that report
 * transport and status failures as Result values. Each public method builds an HttpRequestMessage
 * whose URI comes from GetRequestUri, then goes through SendRequestAsync. That method runs the
 * header hook, sends the request, and maps cancellation, network errors, other exceptions and
 * non-success codes to error Results through overridable handlers. Typed calls continue into
 * SendRequestAndParseResponseAsync, which reads the body as nothing, a string or JSON, then
 * disposes the response. Bodies and query strings use metadata a subclass supplies through
 * GetJsonTypeInfo or GetQueryStringTypeInfo, and reflection otherwise.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Web;
using Telvevan.Common.Enums;
using Telvevan.Common.Helpers;
using Telvevan.Common.Models;
using Telvevan.Common.Serialization.Json;
using Telvevan.Common.Serialization.QueryString;
using Microsoft.Extensions.Logging;

namespace Telvevan.Common.Web;

public abstract partial class ClientBase : IClient
{
    protected readonly ILogger _logger;

    /// <summary>
    /// Not readonly so SetHttpClient can replace it. Requests read it when they are built and sent,
    /// so a swap applies to calls made afterwards.
    /// </summary>
    private HttpClient _httpClient;

    protected ClientBase(ILogger logger, HttpClient httpClient)
    {
        _logger = logger;
        _httpClient = httpClient;
    }

    /// <summary>
    /// Replaces the client for later calls, including the BaseAddress that GetRequestUri resolves
    /// endpoints against.
    /// </summary>
    internal void SetHttpClient(HttpClient httpClient) => _httpClient = httpClient;

    public Task<Result<TData>> GetAsync<TData>(string requestEndpoint, CancellationToken cancellationToken)
        where TData : class
    {
        var requestMessage = new HttpRequestMessage
        {
            Method = HttpMethod.Get,
            RequestUri = GetRequestUri(requestEndpoint)
        };

        return SendRequestAndParseResponseAsync<TData>(requestMessage, cancellationToken);
    }

    [UnconditionalSuppressMessage(
        "Trimming",
        "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code",
        Justification = "The reflection 'QueryStringSerializer.Serialize' is used only when 'GetQueryStringTypeInfo' returns null. Supply a QueryStringTypeInfo<T> for a trim-safe path"
    )]
    public Task<Result<TData>> GetAsync<[DynamicallyAccessedMembers(
            DynamicallyAccessedMemberTypes.PublicParameterlessConstructor | DynamicallyAccessedMemberTypes.PublicProperties
        )] TParams, TData>(
        string requestEndpoint,
        TParams @params,
        CancellationToken cancellationToken
    )
        where TParams : class
        where TData : class
    {
        var uriBuilder = new UriBuilder(GetRequestUri(requestEndpoint));

        // A null @params sends the endpoint as given, keeping any query it already has.
        if (@params is not null)
        {
            // Uses subclass-supplied metadata when present. Otherwise it falls back to reflection
            // over TParams's public properties, which the DynamicallyAccessedMembers annotation
            // keeps from being trimmed.
            var queryStringTypeInfo = GetQueryStringTypeInfo<TParams>();
            // The assignment replaces any query string already in requestEndpoint rather than
            // appending to it.
            uriBuilder.Query = queryStringTypeInfo is not null
                ? QueryStringSerializer.Serialize(@params, queryStringTypeInfo)
                : QueryStringSerializer.Serialize(@params);
        }

        var requestMessage = new HttpRequestMessage
        {
            Method = HttpMethod.Get,
            RequestUri = uriBuilder.Uri
        };

        return SendRequestAndParseResponseAsync<TData>(requestMessage, cancellationToken);
    }

    public async Task<Result<Stream>> GetStreamAsync(string requestEndpoint, CancellationToken cancellationToken)
    {
        var requestMessage = new HttpRequestMessage
        {
            Method = HttpMethod.Get,
            RequestUri = GetRequestUri(requestEndpoint)
        };

        // Bypasses SendRequestAndParseResponseAsync so the response is not disposed here. The
        // returned stream reads the buffered body, and the caller owns disposing it.
        var responseResult = await SendRequestAsync(requestMessage, cancellationToken);
        if (responseResult.HasNonSuccessCode)
        {
            return Result.Error(responseResult);
        }

        var responseMessage = responseResult.Data;

        var stream = await responseMessage.Content.ReadAsStreamAsync(cancellationToken);

        return Result.Success(stream);
    }

    /// <summary>
    /// Returns the raw response undisposed, so the caller owns it. Status mapping still applies, so
    /// non-success responses come back as errors rather than as responses.
    /// </summary>
    public Task<Result<HttpResponseMessage>> GetResponseAsync(string requestEndpoint, CancellationToken cancellationToken)
    {
        var requestMessage = new HttpRequestMessage
        {
            Method = HttpMethod.Get,
            RequestUri = GetRequestUri(requestEndpoint)
        };

        return SendRequestAsync(requestMessage, cancellationToken);
    }

    [UnconditionalSuppressMessage(
        "Trimming",
        "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code",
        Justification = "The reflection 'JsonContent.Create' is used only when 'GetJsonTypeInfo' returns null. Supply a JsonTypeInfo<T> for a trim-safe path."
    )]
    public Task<Result<TData>> PostAsync<TParams, TData>(
        string requestEndpoint,
        TParams @params,
        CancellationToken cancellationToken
    )
        where TParams : class
        where TData : class
    {
        // Non-null metadata selects the metadata-based serializer. Null falls back to reflection
        // with HexeJsonSerializerOptions.Default. PutAsync and PatchAsync make the same choice,
        // and none of the three special-cases a null @params.
        var jsonTypeInfo = GetJsonTypeInfo<TParams>();

        var requestMessage = new HttpRequestMessage
        {
            Method = HttpMethod.Post,
            RequestUri = GetRequestUri(requestEndpoint),
            Content = jsonTypeInfo is not null
                ? JsonContent.Create(@params, jsonTypeInfo)
                : JsonContent.Create(@params, options: HexeJsonSerializerOptions.Default)
        };

        return SendRequestAndParseResponseAsync<TData>(requestMessage, cancellationToken);
    }

    public Task<Result<TData>> PostFileAsync<TData>(
        string requestEndpoint,
        FileData file,
        CancellationToken cancellationToken
    )
        where TData : class
    {
        // Rewinding seekable streams sends content that was already partly read in full. A
        // non-seekable stream is sent from its current position.
        if (file.Content.CanSeek)
        {
            file.Content.Seek(0, SeekOrigin.Begin);
        }

        var fileContent = new StreamContent(file.Content);
        // Falls back to the generic binary type when ContentType is null or empty.
        fileContent.Headers.ContentType = new MediaTypeHeaderValue(
            !string.IsNullOrEmpty(file.ContentType) ? file.ContentType : "application/octet-stream"
        );

        var multipart = new MultipartFormDataContent();
        // The form field name is passed pre-quoted as "file", and FileName becomes the part's
        // filename in its Content-Disposition header.
        multipart.Add(fileContent, "\"file\"", file.FileName);

        var requestMessage = new HttpRequestMessage
        {
            Method = HttpMethod.Post,
            RequestUri = GetRequestUri(requestEndpoint),
            Content = multipart
        };

        return SendRequestAndParseResponseAsync<TData>(requestMessage, cancellationToken);
    }

    public Task<Result<object>> DeleteAsync(string requestEndpoint, CancellationToken cancellationToken)
    {
        var requestMessage = new HttpRequestMessage
        {
            Method = HttpMethod.Delete,
            RequestUri = GetRequestUri(requestEndpoint)
        };

        // With object as TData the parser skips the body and returns a success with no data,
        // whatever the server sent.
        return SendRequestAndParseResponseAsync<object>(requestMessage, cancellationToken);
    }

    public Task<Result<TData>> DeleteAsync<TData>(string requestEndpoint, CancellationToken cancellationToken)
        where TData : class
    {
        var requestMessage = new HttpRequestMessage
        {
            Method = HttpMethod.Delete,
            RequestUri = GetRequestUri(requestEndpoint)
        };

        return SendRequestAndParseResponseAsync<TData>(requestMessage, cancellationToken);
    }

    [UnconditionalSuppressMessage(
        "Trimming",
        "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code",
        Justification = "The reflection 'JsonContent.Create' is used only when 'GetJsonTypeInfo' returns null. Supply a JsonTypeInfo<T> for a trim-safe path."
    )]
    public Task<Result<TData>> DeleteAsync<TParams, TData>(
        string requestEndpoint,
        TParams @params,
        CancellationToken cancellationToken
    )
        where TParams : class
        where TData : class
    {
        // A null @params sends the DELETE with no body. Otherwise it makes the same
        // metadata-or-reflection choice as PostAsync.
        var jsonTypeInfo = GetJsonTypeInfo<TParams>();

        var requestMessage = new HttpRequestMessage
        {
            Method = HttpMethod.Delete,
            RequestUri = GetRequestUri(requestEndpoint),
            Content = @params is not null
                ? jsonTypeInfo is not null
                    ? JsonContent.Create(@params, jsonTypeInfo)
                    : JsonContent.Create(@params, options: HexeJsonSerializerOptions.Default)
                : null
        };

        return SendRequestAndParseResponseAsync<TData>(requestMessage, cancellationToken);
    }

    [UnconditionalSuppressMessage(
        "Trimming",
        "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code",
        Justification = "The reflection 'JsonContent.Create' is used only when 'GetJsonTypeInfo' returns null. Supply a JsonTypeInfo<T> for a trim-safe path."
    )]
    public Task<Result<TData>> PutAsync<TParams, TData>(
        string requestEndpoint,
        TParams @params,
        CancellationToken cancellationToken
    )
        where TParams : class
        where TData : class
    {
        var jsonTypeInfo = GetJsonTypeInfo<TParams>();

        var requestMessage = new HttpRequestMessage
        {
            Method = HttpMethod.Put,
            RequestUri = GetRequestUri(requestEndpoint),
            Content = jsonTypeInfo is not null
                ? JsonContent.Create(@params, jsonTypeInfo)
                : JsonContent.Create(@params, options: HexeJsonSerializerOptions.Default)
        };

        return SendRequestAndParseResponseAsync<TData>(requestMessage, cancellationToken);
    }

    [UnconditionalSuppressMessage(
        "Trimming",
        "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code",
        Justification = "The reflection 'JsonContent.Create' is used only when 'GetJsonTypeInfo' returns null. Supply a JsonTypeInfo<T> for a trim-safe path."
    )]
    public Task<Result<TData>> PatchAsync<TParams, TData>(
        string requestEndpoint,
        TParams @params,
        CancellationToken cancellationToken
    )
        where TParams : class
        where TData : class
    {
        var jsonTypeInfo = GetJsonTypeInfo<TParams>();

        var requestMessage = new HttpRequestMessage
        {
            Method = HttpMethod.Patch,
            RequestUri = GetRequestUri(requestEndpoint),
            Content = jsonTypeInfo is not null
                ? JsonContent.Create(@params, jsonTypeInfo)
                : JsonContent.Create(@params, options: HexeJsonSerializerOptions.Default)
        };

        return SendRequestAndParseResponseAsync<TData>(requestMessage, cancellationToken);
    }

    /// <summary>
    /// Subclass hook for serialization metadata. It is queried both for request bodies (TParams)
    /// and for response parsing (TData), so an override should cover both kinds of type. The
    /// default null selects the reflection paths.
    /// </summary>
    protected virtual JsonTypeInfo<T>? GetJsonTypeInfo<T>()
    {
        return null;
    }

    /// <summary>
    /// The query-string counterpart of GetJsonTypeInfo. Null selects the reflection
    /// QueryStringSerializer path.
    /// </summary>
    protected virtual QueryStringTypeInfo<T>? GetQueryStringTypeInfo<T>() where T : class
    {
        return null;
    }

    /// <summary>
    /// Runs before every send, including the raw-response and stream calls. Overrides that add
    /// headers should call the base to keep the caching and language headers.
    /// </summary>
    protected virtual ValueTask OnRequestHeadersPrepareAsync(
        HttpRequestHeaders requestHeaders,
        CancellationToken cancellationToken
    )
    {
        // Together these ask caches along the path neither to serve a stored copy nor to store
        // this exchange.
        requestHeaders.CacheControl = new CacheControlHeaderValue
        {
            NoStore = true,
            NoCache = true
        };

        var currentLanguge = LanguageHelper.GetCurrentLanguage();
        // With no current language, Accept-Language is left untouched.
        if (currentLanguge is not null)
        {
            // Clearing first leaves exactly one language on the message, even if one was added
            // before the hook ran.
            requestHeaders.AcceptLanguage.Clear();
            requestHeaders.AcceptLanguage.Add(
                new StringWithQualityHeaderValue(LanguageHelper.ConvertToCulture(currentLanguge.Value))
            );
        }

        return ValueTask.CompletedTask;
    }

    /// <summary>
    /// Reached for any OperationCanceledException, which includes the TaskCanceledException
    /// HttpClient throws on timeout. So timeouts are reported as cancellations too.
    /// </summary>
    protected virtual Result OnRequestCanceled(HttpRequestMessage requestMessage)
    {
        Log.RequestCanceled(_logger, requestMessage.RequestUri!);

        return Result.Error($"A request to '{requestMessage.RequestUri}' was canceled.", ResultErrorCode.InvalidState);
    }

    /// <summary>
    /// Reached only for the connection-level failures filtered in SendRequestAsync. The error text
    /// omits exception details, which go to the log instead.
    /// </summary>
    protected virtual Result OnRequestNetworkError(
        HttpRequestMessage requestMessage,
        HttpRequestException httpRequestException
    )
    {
        Log.RequestNetworkError(_logger, httpRequestException, requestMessage.RequestUri!);

        return Result.Error(
            $"A request to '{requestMessage.RequestUri}' encountered a network error",
            ResultErrorCode.InvalidState
        );
    }

    /// <summary>
    /// Catch-all for any other exception raised inside SendRequestAsync's try, including ones
    /// thrown by the header hook or by OnResponseNonSuccessCodeAsync. The exception message is
    /// copied into the error text.
    /// </summary>
    protected virtual Result OnRequestError(HttpRequestMessage requestMessage, Exception exception)
    {
        Log.RequestError(_logger, exception, requestMessage.RequestUri!);

        return Result.Error(
            $"A request to '{requestMessage.RequestUri}' encountered an error: {exception.Message}.",
            ResultErrorCode.InvalidState
        );
    }

    /// <summary>
    /// Receives the response undisposed, so an override can inspect its content before building the
    /// error Result.
    /// </summary>
    protected virtual ValueTask<Result> OnResponseNonSuccessCodeAsync(
        HttpRequestMessage requestMessage,
        HttpResponseMessage responseMessage,
        CancellationToken cancellationToken
    )
    {
        Log.RequestReturnNonSuccessCode(
            _logger,
            requestMessage.RequestUri!,
            responseMessage.StatusCode,
            responseMessage.ReasonPhrase
        );

        var result = Result.Error(
            $"Request returned a response with non success code '{responseMessage.StatusCode}'. "
                + $"Reason: '{responseMessage.ReasonPhrase}'.",
            ResultErrorCode.InvalidState
        );

        return ValueTask.FromResult(result);
    }

    [UnconditionalSuppressMessage(
        "Trimming",
        "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code",
        Justification = "The reflection 'HttpContent.ReadFromJsonAsync' is used only when 'GetJsonTypeInfo' returns null. Supply a JsonTypeInfo<T> for a trim-safe path."
    )]
    private async Task<Result<TData>> SendRequestAndParseResponseAsync<TData>(
        HttpRequestMessage requestMessage,
        CancellationToken cancellationToken
    )
    {
        // A result reporting a non-success code is rewrapped as an error of Result<TData>, so
        // nothing below runs for failed sends.
        var responseResult = await SendRequestAsync(requestMessage, cancellationToken);

        if (responseResult.HasNonSuccessCode)
        {
            return Result.Error(responseResult);
        }

        var responseMessage = responseResult.Data;

        // The finally disposes the response on every path below, so all body reads must finish
        // inside the try. Exceptions from reading or JSON parsing are not caught and reach the
        // caller as exceptions.
        try
        {
            // A declared length of zero returns success with no data. An unknown length (null)
            // still goes on to read the body.
            if (responseMessage.Content.Headers.ContentLength == 0)
            {
                return Result.Success();
            }

            if (typeof(TData) == typeof(string))
            {
                // String results skip JSON parsing and only trim surrounding quote characters. A
                // body of "abc" in quotes yields abc, while escape sequences inside are kept as
                // sent and a plain-text body is returned unchanged.
                var str = await responseMessage.Content.ReadAsStringAsync(cancellationToken);
                return Result.Success(CastToHelper<TData>.From(str.Trim('"')));
            }

            // Object means only success or failure matters, so the body is never read.
            if (typeof(TData) == typeof(object))
            {
                return Result.Success();
            }

            // Uses the same metadata hook as request bodies, now for TData. Null falls back to
            // reflection with the shared default options, and a JSON null body yields a success
            // carrying null.
            var jsonTypeInfo = GetJsonTypeInfo<TData>();
            var result = jsonTypeInfo is not null
                ? await responseMessage.Content.ReadFromJsonAsync(jsonTypeInfo, cancellationToken)
                : await responseMessage.Content.ReadFromJsonAsync<TData>(HexeJsonSerializerOptions.Default, cancellationToken);

            return Result.Success(result);
        }
        finally
        {
            responseMessage?.Dispose();
        }
    }

    private async Task<Result<HttpResponseMessage>> SendRequestAsync(
        HttpRequestMessage requestMessage,
        CancellationToken cancellationToken
    )
    {
        try
        {
            // The hook runs inside the try, so its exceptions become error Results through
            // OnRequestError.
            await OnRequestHeadersPrepareAsync(requestMessage.Headers, cancellationToken);

            // ResponseContentRead buffers the whole body before returning. The token therefore
            // also covers the download, and later reads in the parser work from memory.
            var responseMessage = await _httpClient.SendAsync(
                requestMessage,
                HttpCompletionOption.ResponseContentRead,
                cancellationToken
            );

            // The overridable handler's Result replaces the response as the outcome. Callers see
            // only the error.
            if (!responseMessage.IsSuccessStatusCode)
            {
                return await OnResponseNonSuccessCodeAsync(requestMessage, responseMessage, cancellationToken);
            }

            return Result.Success(responseMessage);
        }
        catch (OperationCanceledException)
        {
            // Caught before the general handler, so cancellations and timeouts are logged as
            // warnings instead of errors.
            return OnRequestCanceled(requestMessage);
        }
        catch (HttpRequestException httpRequestException)
            when (httpRequestException.HttpRequestError == HttpRequestError.ConnectionError
                || httpRequestException.HttpRequestError == HttpRequestError.ResponseEnded
                || httpRequestException.Message.Contains("TypeError: Failed to fetch", StringComparison.OrdinalIgnoreCase)
                || httpRequestException.Message.Contains("TypeError: NetworkError", StringComparison.OrdinalIgnoreCase)
        )
        {
            // The filter picks connection failures, prematurely ended responses, and exceptions
            // whose message contains either fetch TypeError text, compared case-insensitively.
            // Other HttpRequestExceptions fall to the general handler.
            return OnRequestNetworkError(requestMessage, httpRequestException);
        }
        catch (Exception ex)
        {
            return OnRequestError(requestMessage, ex);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private Uri GetRequestUri(string requestEndpoint)
    {
        // Requires a BaseAddress, which is dereferenced unchecked. This runs before
        // SendRequestAsync's try, so a missing one throws straight to the caller.
        var baseAddress = _httpClient.BaseAddress;

        // Without a trailing slash, relative resolution would replace the last base segment: base
        // path /api/v1 with endpoint users would give /api/users. GetLeftPart also drops any query
        // or fragment from the base.
        if (!baseAddress.AbsolutePath.EndsWith('/'))
        {
            baseAddress = new Uri(baseAddress.GetLeftPart(UriPartial.Path) + "/");
        }

        // Trimming leading slashes keeps the endpoint relative. So /users against base path
        // /api/v1/ gives /api/v1/users rather than /users at the host root.
        return new Uri(baseAddress, requestEndpoint.TrimStart('/'));
    }

    private static partial class Log
    {
        /// <summary>
        /// Source-generated logging methods, whose template placeholders bind to the parameters of
        /// the same names.
        /// </summary>
        [LoggerMessage(
            Level = LogLevel.Error,
            Message = "A request to '{requestUri}' return a non success code '{statusCode}'. Reason: '{reason}'."
        )]
        public static partial void RequestReturnNonSuccessCode(
            ILogger logger,
            Uri requestUri,
            HttpStatusCode statusCode,
            string? reason
        );

        [LoggerMessage(Level = LogLevel.Warning, Message = "A request to '{requestUri}' was canceled.")]
        public static partial void RequestCanceled(ILogger logger, Uri requestUri);

        [LoggerMessage(Level = LogLevel.Error, Message = "A request to '{requestUri}' encountered a network error.")]
        public static partial void RequestNetworkError(ILogger logger, Exception exception, Uri requestUri);

        [LoggerMessage(Level = LogLevel.Error, Message = "A request to '{requestUri}' encountered an error.")]
        public static partial void RequestError(ILogger logger, Exception ex, Uri requestUri);
    }
}
