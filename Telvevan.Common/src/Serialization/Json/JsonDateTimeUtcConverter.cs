/*
 * Keeps DateTime values as UTC through JSON.
 */
using Telvevan.Common.Extensions;
using System.Text.Json.Serialization;

namespace Telvevan.Common.Serialization.Json;

public sealed class JsonDateTimeUtcConverter : JsonConverter<DateTime>
{
    /// <summary>
    /// A string with an offset comes back as Local, so it is read again as a DateTimeOffset to
    /// recover the UTC instant. For example, 10:00+02:00 becomes 08:00 UTC. A string without an
    /// offset is labelled UTC without shifting.
    /// </summary>
    public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        var value = reader.GetDateTime();
        return value.Kind switch
        {
            DateTimeKind.Utc => value,
            DateTimeKind.Local => reader.GetDateTimeOffset().UtcDateTime,
            _ => DateTime.SpecifyKind(value, DateTimeKind.Utc)
        };
    }

    /// <summary>
    /// Unspecified values are taken as already being UTC, while Local values are converted, so the
    /// output is always a UTC ISO 8601 string.
    /// </summary>
    public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
    {
        writer.WriteStringValue(value.Kind == DateTimeKind.Unspecified
            ? DateTime.SpecifyKind(value, DateTimeKind.Utc).ToStringISO8601()
            : value.ToUniversalTime().ToStringISO8601());
    }
}
