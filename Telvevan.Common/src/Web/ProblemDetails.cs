/*
 * Models an error payload with the five standard problem-details members, plus a bag that holds
 * any other JSON members for System.Text.Json.
 */
using System.Text.Json.Serialization;

namespace Telvevan.Common.Web;

public sealed class ProblemDetails
{
    /// <summary>
    /// Negative orders write these five members first, ahead of extension entries. Null members are
    /// omitted.
    /// </summary>
    [JsonPropertyOrder(-5)]
    [JsonPropertyName("type")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Type { get; set; }

    [JsonPropertyOrder(-4)]
    [JsonPropertyName("title")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Title { get; set; }

    [JsonPropertyOrder(-3)]
    [JsonPropertyName("status")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? Status { get; set; }

    [JsonPropertyOrder(-2)]
    [JsonPropertyName("detail")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Detail { get; set; }

    [JsonPropertyOrder(-1)]
    [JsonPropertyName("instance")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Instance { get; set; }

    /// <summary>
    /// Unmatched members land here on read and are written back at top level. Keys compare
    /// ordinally, so case matters.
    /// </summary>
    [JsonExtensionData]
    public IDictionary<string, object> Extensions { get; set; } =
        new Dictionary<string, object>(StringComparer.Ordinal);
}
