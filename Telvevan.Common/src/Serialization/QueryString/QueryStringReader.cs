using Telvevan.Common.Helpers;

namespace Telvevan.Common.Serialization.QueryString;

/// <summary>
/// Reads the parameters of one query-string object (or of the root query-string)
/// without reflection
/// </summary>
/// <remarks>
/// Every <c>QueryStringTypeInfo.Read</c> implementation works against this reader.
/// Parameter names are matched case-insensitively.
/// </remarks>
public sealed class QueryStringReader
{
    private readonly Dictionary<string, QueryStringPart> _parts;

    internal QueryStringReader(Dictionary<string, QueryStringPart> parts)
    {
        _parts = parts;
    }

    public static QueryStringReader FromQueryString(string queryString)
    {
        // A null or empty query yields an empty reader rather than throwing.
        var queryStringParts = string.IsNullOrEmpty(queryString)
            ? new Dictionary<string, QueryStringPart>(StringComparer.OrdinalIgnoreCase)
            : QueryStringParser.Parse(queryString);
        return new QueryStringReader(queryStringParts);
    }

    /// <summary>
    /// Tries to read the named parameter as a value of type <paramref name="targetType"/>
    /// using the query-string conversion defaults
    /// </summary>
    /// <returns>true when the parameter holds a converted value; false when the parameter
    /// is missing, holds an object or a list, or failed to convert</returns>
    public bool TryReadValue(string parameterName, Type targetType, out object value)
    {
        if (_parts.TryGetValue(parameterName, out var queryStringPart) &&
            queryStringPart.Kind == QueryStringPartKind.Value)
        {
            value = ObjectHelper.ConvertFromString(
                targetType,
                queryStringPart.Value,
                ObjectConversionOptions.QueryStringDefault);
            // A conversion that yields null reports false, so a present but unconvertible value
            // looks like a missing one.
            return value != null;
        }

        value = null;
        return false;
    }

    /// <summary>
    /// Tries to open the named parameter as a child object
    /// </summary>
    /// <returns>true when the parameter is an object; false when it is missing, a value or a list</returns>
    public bool TryReadObject(string parameterName, out QueryStringReader childReader)
    {
        if (_parts.TryGetValue(parameterName, out var queryStringPart) &&
            queryStringPart.Kind == QueryStringPartKind.Object)
        {
            childReader = new QueryStringReader(queryStringPart.NestedParts!);
            return true;
        }

        childReader = null;
        return false;
    }

    /// <summary>
    /// Tries to open the named parameter as a list (index-named items)
    /// </summary>
    /// <returns>true when the parameter is a list; false when it is missing, a value or an object</returns>
    public bool TryReadItems(string parameterName, out QueryStringReaderItems items)
    {
        if (_parts.TryGetValue(parameterName, out var queryStringPart) &&
            queryStringPart.Kind == QueryStringPartKind.List)
        {
            items = new QueryStringReaderItems(queryStringPart.NestedParts!);
            return true;
        }

        // Default items have a null dictionary; Count and enumeration handle that as zero items.
        items = default;
        return false;
    }
}

/// <summary>
/// The items of a list parameter, in the index order the query-string named them by
/// </summary>
public readonly struct QueryStringReaderItems : IEnumerable<QueryStringReaderItem>
{
    private readonly Dictionary<string, QueryStringPart> _parts;

    internal QueryStringReaderItems(Dictionary<string, QueryStringPart> parts)
    {
        _parts = parts;
    }

    /// <summary>
    /// Zero for a default instance, whose dictionary is null.
    /// </summary>
    public int Count => _parts?.Count ?? 0;

    /// <remarks>
    /// The parser (<c>OrderListItems</c>) has already validated that the parts' keys form an
    /// exact 0..n-1 index run, so dictionary enumeration already yields them in order.
    /// </remarks>
    public IEnumerator<QueryStringReaderItem> GetEnumerator()
    {
        if (_parts != null)
        {
            foreach (var part in _parts.Values)
            {
                yield return new QueryStringReaderItem(part);
            }
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>
/// One item of a parameter list - it carries no name, only its position and content
/// </summary>
public readonly struct QueryStringReaderItem
{
    private readonly QueryStringPart _part;

    internal QueryStringReaderItem(QueryStringPart part)
    {
        _part = part;
    }

    /// <summary>
    /// Tries to read the item as a non-list value of type <paramref name="targetType"/>
    /// </summary>
    /// <returns>true when the item holds a converted value; false when the item holds
    /// an object or a list, or holds no convertible value</returns>
    public bool TryReadValue(Type targetType, out object value)
    {
        if (_part.Kind == QueryStringPartKind.Value)
        {
            value = ObjectHelper.ConvertFromString(
                targetType,
                _part.Value,
                ObjectConversionOptions.QueryStringDefault);
            return value != null;
        }

        value = null;
        return false;
    }

    /// <summary>
    /// Tries to read the item as a child object
    /// </summary>
    /// <returns>true when the item is an object; false when the item holds a value or a list</returns>
    public bool TryReadObject(out QueryStringReader childReader)
    {
        if (_part.Kind == QueryStringPartKind.Object)
        {
            childReader = new QueryStringReader(_part.NestedParts!);
            return true;
        }

        childReader = null;
        return false;
    }
}
