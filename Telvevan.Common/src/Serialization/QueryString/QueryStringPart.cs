/*
 * Holds one query-string piece: its kind, a text value and named nested pieces.
 */
namespace Telvevan.Common.Serialization.QueryString;

internal readonly struct QueryStringPart
{
    public QueryStringPartKind Kind { get; init; }

    public string Value { get; init; }

    public Dictionary<string, QueryStringPart> NestedParts { get; init; }
}
