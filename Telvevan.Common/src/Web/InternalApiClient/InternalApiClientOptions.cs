using Telvevan.Common.Serialization.Json;

using System.Text.Json;

namespace Telvevan.Common.Web.InternalApiClient;

/// <summary>
/// Options for configuring internal API client settings.
/// </summary>
public class InternalApiClientOptions
{
    /// <summary>
    /// The name of the configuration section for internal API client options: "InternalApiClient".
    /// </summary>
    public const string OPTIONS_SECTION = "InternalApiClient";

    /// <summary>
    /// Gets or sets the secret key used for token generation and validation.
    /// </summary>
    public string TokenSecret { get; set; } = null!;

    /// <summary>
    /// Gets or sets the base address of the internal API client.
    /// </summary>
    public string BaseUrl { get; set; } = null!;

    /// <summary>
    /// Gets or sets the expiration time (in minutes) for the internal API client token. Default is 30 minutes.
    /// </summary>
    public int TokenExpirationMinutes { get; set; } = 30;

    /// <summary>
    /// Gets or sets the serializer options used for JSON serialization and deserialization in the internal API client. By default, it is a copy of the Hexe JSON defaults.
    /// </summary>
    public JsonSerializerOptions JsonSerializerOptions { get; set; } = new(HexeJsonSerializerOptions.Default);
}
