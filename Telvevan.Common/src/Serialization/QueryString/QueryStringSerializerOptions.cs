/*
 * Resolves type info by asking each context in list order and returning the first non-null result.
 * An earlier context therefore wins for a shared type, and the result is null when none supports
 * the type.
 */
namespace Telvevan.Common.Serialization.QueryString;

public sealed class QueryStringSerializerOptions
{
    public QueryStringTypeInfo<T>? GetTypeInfo<T>() where T : class
    {
        for (int i = 0; i < Contexts.Count; i++)
        {
            var result = Contexts[i].GetTypeInfo<T>();
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

    public IList<QueryStringSerializerContext> Contexts { get; } = new List<QueryStringSerializerContext>();
}
