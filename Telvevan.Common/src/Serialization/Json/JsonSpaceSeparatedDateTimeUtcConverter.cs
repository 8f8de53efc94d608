/*
 * Reads and writes DateTime as "yyyy-MM-dd HH:mm:ss" text, with no offset and no fractional
 * seconds, and treats the value as UTC. The static ReadValue and WriteValue hold the logic and are
 * shared with the nullable converter, so both types parse and format the same way.
 */
using System.Text.Json.Serialization;

namespace Telvevan.Common.Serialization.Json;

public sealed class JsonSpaceSeparatedDateTimeUtcConverter : JsonConverter<DateTime>
{
    public const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";


    public override DateTime Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options
    )
    {
        // A non-nullable target cannot take the null that ReadValue returns for a null token or a
        // blank string, so that case throws.
        return ReadValue(ref reader) ?? throw new JsonException("Date and time value cannot be null");
    }

    public override void Write(
        Utf8JsonWriter writer,
        DateTime value,
        JsonSerializerOptions options
    )
    {
        WriteValue(writer, value);
    }

    /// <summary>
    /// Surrounding whitespace is trimmed, and a whitespace-only string gives null. Parsing is exact
    /// and uses the invariant culture, so a T separator or fractional seconds fail. The parsed
    /// value is labelled UTC without shifting.
    /// </summary>
    internal static DateTime? ReadValue(ref Utf8JsonReader reader)
    {
        if (reader.TokenType == JsonTokenType.Null)
            return null;
        var rawValue = reader.GetString()?.Trim();
        if (string.IsNullOrEmpty(rawValue))
            return null;
        if (!DateTime.TryParseExact(rawValue, DATE_TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out var value))
            throw new JsonException($"Unable to parse '{rawValue}' as a '{DATE_TIME_FORMAT}' date and time value");
        return DateTime.SpecifyKind(value, DateTimeKind.Utc);
    }

    /// <summary>
    /// The format has no fractional seconds, so milliseconds are dropped and do not survive a round
    /// trip.
    /// </summary>
    internal static void WriteValue(Utf8JsonWriter writer, DateTime value)
    {
        // A Local value is converted to UTC before writing; other kinds are written with no
        // conversion.
        writer.WriteStringValue((value.Kind == DateTimeKind.Local ? value.ToUniversalTime() : value).ToString(DATE_TIME_FORMAT, CultureInfo.InvariantCulture));
    }
}
