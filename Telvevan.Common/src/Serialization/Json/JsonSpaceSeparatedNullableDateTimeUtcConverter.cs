/*
 * Nullable version of the space-separated UTC converter.
 */
using System.Text.Json.Serialization;

namespace Telvevan.Common.Serialization.Json;

public sealed class JsonSpaceSeparatedNullableDateTimeUtcConverter : JsonConverter<DateTime?>
{
    /// <summary>
    /// Uses the shared reader, so a null token or a blank string yields null instead of throwing.
    /// </summary>
    public override DateTime? Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options
    ) => JsonSpaceSeparatedDateTimeUtcConverter.ReadValue(ref reader);

    public override void Write(
        Utf8JsonWriter writer,
        DateTime? value,
        JsonSerializerOptions options
    )
    {
        // A null value is written as JSON null. Any other value goes through the shared writer, so
        // the format matches the non-nullable converter.
        if (value == null)
        {
            writer.WriteNullValue();
        }
        else
        {
            JsonSpaceSeparatedDateTimeUtcConverter.WriteValue(writer, value.Value);
        }
    }
}
