/*
 * Declares the client-side application configuration contract: a change event, an initialization
 * flag with InitializeAsync, default hot keys, and default members for the theme, the current
 * language and a no-op hook for outgoing HTTP request headers. Static serializer options are
 * shared by every implementation, and the static helpers look up type metadata from them.
 */
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using Telvevan.Common.Enums;
using Telvevan.Common.Helpers;
using Telvevan.Common.Serialization.QueryString;
using Telvevan.Components.Services.HotKeys;
using Telvevan.MVVM.Abstractions;

namespace Telvevan.Components.Shared;

public interface IClientApplicationConfiguration : IApplicationConfiguration
{
    event ApplicationConfigurationChange OnChange;

    bool IsInitialized { get; }
    DefaultHotKeys DefaultHotKeys { get; }
    ValueTask<bool> InitializeAsync();

    /// <summary>
    /// Both static options must be assigned before GetJsonTypeInfo or GetQueryStringTypeInfo is
    /// called.
    /// </summary>
    public static JsonSerializerOptions JSON_SERIALIZER_OPTIONS { get; protected set; }
    public static QueryStringSerializerOptions QUERY_STRING_SERIALIZER_OPTIONS { get; protected set; }

    public bool UseDarkTheme => false;
    /// <summary>
    /// Falls back to the enum's default value when LanguageHelper reports no current language.
    /// </summary>
    public LanguageType LanguageType => LanguageHelper.GetCurrentLanguage().GetValueOrDefault();

    public void OnHttpRequestHeadersPrepare(HttpRequestHeaders requestHeaders)
    {
    }
    public static JsonTypeInfo<T> GetJsonTypeInfo<T>()
    {
        // A null result from the lookup becomes an ArgumentNullException that names the requested
        // type.
        return JSON_SERIALIZER_OPTIONS.GetTypeInfo<T>() ??
            throw new ArgumentNullException($"Unable to get '{nameof(JsonTypeInfo<T>)}' of '{typeof(T).FullName}' type");
    }
    public static QueryStringTypeInfo<T> GetQueryStringTypeInfo<T>() where T : class {
        // The null-conditional access means unset query string options also end in the exception
        // below.
        return QUERY_STRING_SERIALIZER_OPTIONS?.GetTypeInfo<T>() ??
            throw new ArgumentNullException($"Unable to get '{nameof(QueryStringTypeInfo<T>)}' of '{typeof(T).FullName}' type");
    }
}

/// <summary>
/// Settable holder of one HotKey per common action; nothing here assigns defaults.
/// </summary>
public class DefaultHotKeys
{
    public HotKey Back { get; set; }
    public HotKey LookupActivation { get; set; }
    public HotKey Close { get; set; }
    public HotKey Confirm { get; set; }
    public HotKey Toggle { get; set; }
    public HotKey NavigatePrevious { get; set; }
    public HotKey NavigateNext { get; set; }
    public HotKey MoveUp { get; set; }
    public HotKey MoveDown { get; set; }
    public HotKey MoveLeft { get; set; }
    public HotKey MoveRight { get; set; }
    public HotKey Search { get; set; }
    public HotKey Delete { get; set; }
    public HotKey Help { get; set; }
    public HotKey New { get; set; }
    public HotKey Save { get; set; }
}
