using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using MinoLix.WebServer.Managers.Settings;
using Telvevan.Common.Serialization.Json;
using Telvevan.Common.Web;
using ZalsaTro.Shared.ViewModels;
using Microsoft.Extensions.Logging;

namespace MinoLix.WebServer.Http;

/// <summary>
/// Typed client of the ZalsaTro REST calls. Every request carries the stored access token as a
/// bearer token, the same token the hub connection sends.
/// </summary>
public class ZalsaTroClient : ClientBase
{
    /// <summary>
    /// The shared defaults with the source-generated metadata of the exchanged view models.
    /// </summary>
    private static readonly JsonSerializerOptions JSON_SERIALIZER_OPTIONS =
        HexeJsonSerializerOptions.ApplyDefaults(new JsonSerializerOptions
        {
            TypeInfoResolver = HexeJsonSerializerOptions.ApplyDefaults(ZalsaTroSharedViewModelJsonSerializerContext.Default)
        });

    private readonly ISettingsManager _settingsManager;

    public ZalsaTroClient(HttpClient httpClient, ILogger<ZalsaTroClient> logger, ISettingsManager settingsManager)
        : base(logger, httpClient)
    {
        _settingsManager = settingsManager;
    }

    /// <summary>
    /// Types outside the context return null, so ClientBase falls back to reflection.
    /// </summary>
    protected override JsonTypeInfo<T>? GetJsonTypeInfo<T>() =>
        JSON_SERIALIZER_OPTIONS.TryGetTypeInfo(typeof(T), out var jsonTypeInfo) ? (JsonTypeInfo<T>)jsonTypeInfo : null;

    protected override async ValueTask OnRequestHeadersPrepareAsync(HttpRequestHeaders requestHeaders, CancellationToken cancellationToken)
    {
        await base.OnRequestHeadersPrepareAsync(requestHeaders, cancellationToken);

        // Before pairing there is no token and the request goes without authorization.
        var settingsResult = await _settingsManager.GetSettingsAsync(cancellationToken);
        if (settingsResult.Code == 0 && !string.IsNullOrEmpty(settingsResult.Data!.AccessToken))
        {
            requestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", settingsResult.Data.AccessToken);
        }
    }
}
