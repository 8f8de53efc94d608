/*
 * Accepts a JSON number or string for a string property and always writes a string back.
 */
using System.Buffers;
using System.Text.Json.Serialization;

namespace Telvevan.Common.Serialization.Json;

public sealed class JsonNumberOrStringToStringConverter : JsonConverter<string>
{
    /// <summary>
    /// A number is taken as its raw UTF-8 text rather than parsed, so 12.50 stays "12.50" exactly.
    /// ValueSequence covers a token split across buffer segments. Tokens other than null, string or
    /// number throw.
    /// </summary>
    public override string? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => reader.TokenType switch
    {
        JsonTokenType.Null => null,
        JsonTokenType.String => reader.GetString(),
        JsonTokenType.Number => Encoding.UTF8.GetString(reader.HasValueSequence ? reader.ValueSequence.ToArray() : reader.ValueSpan),
        _ => throw new JsonException($"Unable to read a '{reader.TokenType}' token as a string")
    };

    public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options) => writer.WriteStringValue(value);
}
