/*
 * Yields a non-generic dictionary's entries lazily as string-keyed pairs for XML-RPC struct
 * writing, skipping entries whose value is null.
 */
using System.Collections;

namespace Telvevan.Common.Serialization.XmlRpc;

internal static class DictionaryExtensions
{
    public static IEnumerable<KeyValuePair<string, object>> ToKeyValuePairs(this IDictionary source)
    {
        var enumerator = source.GetEnumerator();

        while (enumerator.MoveNext())
        {
            if (enumerator.Value is null)
                continue;

            // Keys must be strings; any other key type makes this cast throw during enumeration.
            yield return new KeyValuePair<string, object>((string)enumerator.Key, enumerator.Value);
        }
    }
}
