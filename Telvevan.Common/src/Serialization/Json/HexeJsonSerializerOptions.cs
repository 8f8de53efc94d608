/*
 * Sets up the shared System.Text.Json configuration. It uses camelCase names and case-insensitive
 * reading, writes compact output without nulls, and reads and writes DateTime as UTC. The resolver
 * overload adds two separate modifiers. One keeps empty collections out of the output, and the
 * other lets deserialization ignore required members. Default only receives the option settings
 * and the converter, so the resolver modifiers take effect only where a caller passes its resolver
 * through that overload.
 */
using System.Collections;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Telvevan.Common.Serialization.Json;

public static class HexeJsonSerializerOptions
{
    /// <summary>
    /// Mutates and returns the same instance that was passed in, so it can be chained onto a new
    /// options object.
    /// </summary>
    public static JsonSerializerOptions ApplyDefaults(JsonSerializerOptions options)
    {
        options.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
        options.PropertyNameCaseInsensitive = true;
        options.WriteIndented = false;
        options.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
        options.Converters.Add(new JsonDateTimeUtcConverter());
        return options;
    }

    public static IJsonTypeInfoResolver ApplyDefaults(IJsonTypeInfoResolver jsonTypeInfoResolver)
    {
        return jsonTypeInfoResolver
            .WithAddedModifier(IgnoreEmptyCollectionModifier)
            .WithAddedModifier(RemoveRequiredAnnotationModifier);

        // Applies only to object contracts. String is excluded because it is itself IEnumerable. A
        // collection property is written only when enumerating it yields at least one item, so a
        // null or empty list is left out.
        static void IgnoreEmptyCollectionModifier(JsonTypeInfo jsonTypeInfo)
        {
            if (jsonTypeInfo.Kind != JsonTypeInfoKind.Object)
                return;
            foreach (var property in jsonTypeInfo.Properties)
            {
                if (property.PropertyType.IsAssignableTo(typeof(IEnumerable)) == true && property.PropertyType != typeof(string))
                    property.ShouldSerialize = (_, child) => (child as IEnumerable)?.GetEnumerator().MoveNext() == true;
            }
        }

        // Clears IsRequired on every property, so JSON with a missing required member still
        // deserializes, and the member keeps its default.
        static void RemoveRequiredAnnotationModifier(JsonTypeInfo jsonTypeInfo)
        {
            if (jsonTypeInfo.Kind != JsonTypeInfoKind.Object)
                return;
            foreach (var property in jsonTypeInfo.Properties)
                property.IsRequired = false;
        }
    }

    public static JsonSerializerOptions Default { get; private set; } = ApplyDefaults(new JsonSerializerOptions());
}
