/*
 * Writes a JsValueOrList<T> to JSON either as one bare value or as an array, depending on its
 * IsList flag. Reading is rejected. Each branch serializes through the type metadata that the
 * options supply for T or for T[].
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telvevan.Components.Shared;

/// <summary>
/// JSON converter that writes a <see cref="JsValueOrList{T}" /> either as a single value or as an array.
/// </summary>
internal sealed class JsValueOrListConverter<T> : JsonConverter<JsValueOrList<T>>
where T : IComparable, IConvertible, IEquatable<T>
{
    public override JsValueOrList<T> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        throw new NotSupportedException("Deserialization is not supported.");
    }

    public override bool CanConvert(Type typeToConvert)
        => typeof(JsValueOrList<T>).IsAssignableFrom(typeToConvert);

    public override void Write(
        Utf8JsonWriter writer, JsValueOrList<T>? value, JsonSerializerOptions options)
    {
        // A null wrapper produces no output at all.
        if (value == null)
        {
            return;
        }

        if (value.IsList)
        {
            // In list form, Values is written as a JSON array using the options' metadata for T[].
            // For example, a string list holding "a" and "b" comes out as ["a","b"].
            JsonSerializer.Serialize(
                writer, 
                value.Values,
                options.GetTypeInfo(typeof(T[])) 
                    ?? throw new InvalidOperationException($"Type info not found for the requested type '{typeof(T[])}'"));
        }
        else
        {
            // In single form, Value is written on its own, for example "a" rather than ["a"].
            JsonSerializer.Serialize(
                writer, 
                value.Value,
                options.GetTypeInfo(typeof(T)) 
                    ?? throw new InvalidOperationException($"Type info not found for the requested type '{typeof(T)}'"));
        }
    }
}
