/*
 * Marks properties that should be read from JSON but never written to it.
 */
using System.Text.Json.Serialization.Metadata;

namespace Telvevan.Common.Serialization.Json;

[AttributeUsage(AttributeTargets.Property)]
public class JsonIgnoreSerializationAttribute : Attribute { }

public static class JsonIgnoreSerializationModifier
{
    /// <summary>
    /// Has no effect until it is added as a modifier to a type-info resolver. It affects only
    /// serialization, so marked properties are still filled when reading. The attribute lookup
    /// includes inherited attributes.
    /// </summary>
    public static void HandleIgnoreSerialization(JsonTypeInfo typeInfo)
    {
        foreach (var property in typeInfo.Properties)
        {
            var attr = property.AttributeProvider?.GetCustomAttributes(typeof(JsonIgnoreSerializationAttribute), true).FirstOrDefault();
            if (attr != null)
                property.ShouldSerialize = (obj, value) => false;
        }
    }
}
