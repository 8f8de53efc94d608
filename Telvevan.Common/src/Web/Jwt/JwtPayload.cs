/*
 * Gives the JSON shape of a token payload, with standard claim names for issuer, not-before and
 * audiences.
 */
using System.Text.Json.Serialization;

namespace Telvevan.Common.Web.Jwt;

public class JwtPayload
{
    [JsonPropertyName("iss")]
    public string? Issuer { get; set; }

    /// <summary>
    /// utc unixtime seconds
    /// </summary>
    [JsonPropertyName("nbf")]
    public long? NotBefore { get; set; }

    [JsonPropertyName("aud")]
    public string[]? Audiences { get; set; }

    /// <summary>
    /// Any other payload members, such as custom claims or exp, are read into and written from this
    /// dictionary.
    /// </summary>
    [JsonExtensionData]
    public IDictionary<string, object>? Claims { get; set; }
}
