using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Common.Serialization.QueryString;

/// <summary>
/// Supplies typed metadata for trim-safe serialization of registered types.
/// </summary>
public abstract class QueryStringSerializerContext
{
    /// <summary>
    /// Gets a typed <see cref="QueryStringTypeInfo{T}"/> for a given clr-type
    /// </summary>
    /// <returns>A QueryStringTypeInfo, or <c>null</c> when the context doesn't support the type.</returns>
    public abstract QueryStringTypeInfo<T>? GetTypeInfo<T>() where T : class;
}
