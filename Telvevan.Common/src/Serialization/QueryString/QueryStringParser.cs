/*
 * Parses a query string into a case-insensitive tree of parts. A dotted name opens a nested
 * object, a bracketed index opens a list, and the last name segment holds a string value. Parse
 * splits the input into name/value pairs and passes each pair to AddQueryStringParts, which
 * handles one dot segment per recursive call and creates or reuses the part at each level. Only
 * after every pair is added does OrderListItems walk the tree and rebuild each list in index
 * order. Conflicting kinds, malformed brackets and bad index runs throw FormatException.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace Telvevan.Common.Serialization.QueryString;

internal static class QueryStringParser
{
    internal static Dictionary<string, QueryStringPart> Parse(string queryString)
    {
        // Every leading '?' is dropped, so "?a=1" and "a=1" parse alike.
        var queryStringSpan = queryString.AsSpan().TrimStart('?');

        // Names that differ only in case share one entry, so "a=1&A=2" yields the single value
        // "2".
        var queryStringParts = new Dictionary<string, QueryStringPart>(StringComparer.OrdinalIgnoreCase);

        // reused for each query-string parameter, so the loop allocates no substring on the heap
        Span<Range> splitRanges = stackalloc Range[2];

        foreach (var queryStringParameter in queryStringSpan.Split('&'))
        {
            var queryStringParameterSpan = queryStringSpan[queryStringParameter];
            // There is room for only two ranges, so the second one covers the rest and "a=b=c"
            // gives the value "b=c". A segment without '=', including the empty ones from "&&",
            // yields one range and is skipped.
            if (queryStringParameterSpan.Split(splitRanges, '=') > 1)
            {
                var queryStringParameterName = queryStringParameterSpan[splitRanges[0]];
                var queryStringParameterValue = queryStringParameterSpan[splitRanges[1]];

                // unescaping the name would allocate a string for it, so it is skipped
                // when there is nothing to unescape - the overwhelmingly common case
                if (queryStringParameterName.Contains('%'))
                {
                    AddQueryStringParts(queryStringParts, Uri.UnescapeDataString(queryStringParameterName.ToString()).AsSpan(), queryStringParameterValue);
                }
                else
                {
                    AddQueryStringParts(queryStringParts, queryStringParameterName, queryStringParameterValue);
                }
            }
        }

        OrderListItems(queryStringParts);

        return queryStringParts;
    }

    // Items of a list are stored in a dictionary keyed by index (like a JSON object with
    // numeric property names), so enumeration order is discovery order, not index order;
    // restore index order once the whole string has been parsed.
    private static void OrderListItems(Dictionary<string, QueryStringPart> queryStringParts)
    {
        foreach (var (name, part) in queryStringParts)
        {
            if (part.NestedParts != null)
            {
                if (part.Kind == QueryStringPartKind.List)
                {
                    OrderItemsByIndex(name, part.NestedParts);
                }

                // Recursion covers list items too, because an item such as "Points[0].Tags[1]" can
                // itself hold lists.
                OrderListItems(part.NestedParts);
            }
        }
    }

    private static void OrderItemsByIndex(string listName, Dictionary<string, QueryStringPart> items)
    {
        var orderedParts = new QueryStringPart[items.Count];
        var seenIndexes = new bool[items.Count];
        foreach (var (indexKey, part) in items)
        {
            // Each key was checked by TryParse with NumberStyles.None when it was added, so it is
            // unsigned digits that fit an int.
            var index = int.Parse(indexKey, NumberStyles.None, CultureInfo.InvariantCulture);
            // The indices must be a permutation of 0..Count-1. With keys "0" and "2", Count is 2,
            // so index 2 is out of range. Keys "0" and "00" both parse to 0, so the second one is
            // caught as seen.
            if (index >= orderedParts.Length || seenIndexes[index])
            {
                throw new FormatException(
                    $"Query-string parameter '{listName}' names index {index} of a list of {items.Count}: " +
                    $"the indices of a list have to cover the whole run from zero exactly once.");
            }

            orderedParts[index] = part;
            seenIndexes[index] = true;
        }

        items.Clear();
        for (var index = 0; index < orderedParts.Length; index++)
        {
            // Keys are rewritten in canonical form, so a lone "00" item is stored as "0".
            items.Add(index.ToString(CultureInfo.InvariantCulture), orderedParts![index]!);
        }
    }

    private static void AddQueryStringParts(
        Dictionary<string, QueryStringPart> queryStringParts,
        ReadOnlySpan<char> queryStringParameterName,
        ReadOnlySpan<char> queryStringParameterValue)
    {
        // Only the first dot is split here and the recursive call handles the remainder, so
        // "A.B.C" nests A, then B, then the value C.
        var separatorIndex = queryStringParameterName.IndexOf('.');
        var partName = separatorIndex == -1 ? queryStringParameterName : queryStringParameterName[..separatorIndex];

        // a part name can end in an array index, e.g. Points[0]
        var arrayIndexStartIndex = partName.IndexOf('[');
        var arrayIndexEndIndex = partName.IndexOf(']');
        var hasArrayIndexStart = arrayIndexStartIndex > -1;
        var hasArrayIndexEnd = arrayIndexEndIndex > -1;
        // Only the first '[' and the first ']' are considered, so a lone bracket or a "]" before
        // the "[" is rejected.
        if (hasArrayIndexStart != hasArrayIndexEnd ||
            (hasArrayIndexStart && arrayIndexStartIndex >= arrayIndexEndIndex))
        {
            throw new FormatException($"Malformed array brackets in query-string parameter name '{partName}'.");
        }

        var currentQueryStringParts = queryStringParts;
        ReadOnlySpan<char> queryStringPartName;
        if (hasArrayIndexStart)
        {
            var listName = partName[..arrayIndexStartIndex];
            var arrayIndex = arrayIndexStartIndex + 1;
            var arrayIndexValue = partName[arrayIndex..arrayIndexEndIndex];
            if (!int.TryParse(arrayIndexValue, NumberStyles.None, CultureInfo.InvariantCulture, out _))
            {
                throw new FormatException(
                    $"Array index '{arrayIndexValue}' of query-string parameter name '{partName}' is not a number.");
            }

            // The alternate lookup finds or inserts the entry by span, with no key string
            // allocated first. A new entry starts as null and is assigned just below.
            ref var listPart = ref CollectionsMarshal.GetValueRefOrAddDefault(
                queryStringParts.GetAlternateLookup<ReadOnlySpan<char>>(), listName, out var exists);
            if (!exists)
            {
                listPart = new QueryStringPart { Kind = QueryStringPartKind.List, NestedParts = new Dictionary<string, QueryStringPart>(StringComparer.OrdinalIgnoreCase) };
            }
            else if (listPart!.Kind != QueryStringPartKind.List)
            {
                throw ConflictingKind(listName);
            }

            // The list's items dictionary, keyed by index text, is where this name continues, so
            // "Points[0].X=1" makes item "0" an object holding X.
            currentQueryStringParts = listPart!.NestedParts!;
            queryStringPartName = arrayIndexValue;
        }
        else
        {
            queryStringPartName = partName;
        }

        if (separatorIndex == -1)
        {
            ref var queryStringPart = ref CollectionsMarshal.GetValueRefOrAddDefault(
                currentQueryStringParts.GetAlternateLookup<ReadOnlySpan<char>>(), queryStringPartName, out var exists);
            // An existing value is simply replaced, so the last repeated parameter wins.
            if (exists && queryStringPart!.Kind != QueryStringPartKind.Value)
            {
                throw ConflictingKind(queryStringPartName);
            }

            // '+' becomes a space before percent-decoding, so an encoded "%2B" still comes out as
            // a plus.
            queryStringPart = new QueryStringPart { Kind = QueryStringPartKind.Value, Value = Uri.UnescapeDataString(queryStringParameterValue.ToString().Replace('+', ' ')) };
        }
        else
        {
            ref var queryStringPart = ref CollectionsMarshal.GetValueRefOrAddDefault(
                currentQueryStringParts.GetAlternateLookup<ReadOnlySpan<char>>(), queryStringPartName, out var exists);
            if (!exists)
            {
                queryStringPart = new QueryStringPart { Kind = QueryStringPartKind.Object, NestedParts = new Dictionary<string, QueryStringPart>(StringComparer.OrdinalIgnoreCase) };
            }
            else if (queryStringPart!.Kind != QueryStringPartKind.Object)
            {
                throw ConflictingKind(queryStringPartName);
            }

            AddQueryStringParts(queryStringPart!.NestedParts!, queryStringParameterName[(separatorIndex + 1)..], queryStringParameterValue);
        }
    }

    private static FormatException ConflictingKind(ReadOnlySpan<char> parameterName)
    {
        return new FormatException(
            $"Query-string parameter '{parameterName}' is used with conflicting kinds; " +
            $"scalar, array and object are mutually exclusive for the same key.");
    }
}
