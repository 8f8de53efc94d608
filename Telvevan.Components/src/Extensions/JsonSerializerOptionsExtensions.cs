using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace Telvevan.Components;

public static class JsonSerializerOptionsExtensions
{
    /// <summary>
    /// The typed metadata of <typeparamref name="T"/> from the resolver of the options; throws when
    /// the resolver does not know the type.
    /// </summary>
    public static JsonTypeInfo<T> GetTypeInfo<T>(this JsonSerializerOptions options)
    {
        return (JsonTypeInfo<T>)options.GetTypeInfo(typeof(T));
    }
}
