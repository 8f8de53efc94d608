namespace Telvevan.Common.Serialization.QueryString;

/// <summary>
/// Serialization-metadata for one type: the typed, trim/AOT-safe counterpart of the
/// reflection-driven serialization in QueryStringSerializer. A QueryStringSerializerContext
/// hands out one implementation of this class per registered type.
/// </summary>
public abstract class QueryStringTypeInfo<T> where T : class
{
    /// <summary>
    /// Writes the given object of the type represented by this type-info to the query-string
    /// </summary>
    public abstract void Write(QueryStringWriter writer, T? value, string? prefix);

    /// <summary>
    /// Creates the object represented by this type-info from the given query-string parameters
    /// </summary>
    public abstract T Read(QueryStringReader reader);
}
