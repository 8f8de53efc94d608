/*
 * Generic range over a comparable value type, with both ends inclusive. A null end means the range
 * is unbounded on that side, and a range with neither end set counts as empty: it is not valid,
 * contains nothing and intersects nothing. Both ends are query-string members, and HasBothValues
 * is kept out of JSON.
 */
using Telvevan.Common.Serialization.QueryString;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace Telvevan.Common.Models;

[QueryStringContract]
public abstract record RangeBase<T> : IRange<T>
    where T : struct, IComparable<T>
{
    [QueryStringMember]
    public T? Start { get; set; }

    [QueryStringMember]
    public T? End { get; set; }

    [JsonIgnore]
    [MemberNotNullWhen(true, nameof(Start), nameof(End))]
    public bool HasBothValues => Start.HasValue && End.HasValue;

    /// <summary>
    /// A range with only one end set is always valid. With both ends set, Start must not be after
    /// End, so equal ends pass.
    /// </summary>
    public bool IsValid()
    {
        if (!Start.HasValue && !End.HasValue)
            return false;
        return Start.HasValue == false || End.HasValue == false || Start.Value.CompareTo(End.Value) <= 0;
    }

    public bool Contains(T value)
    {
        if (!Start.HasValue && !End.HasValue)
            return false;
        var result = true;
        if (Start.HasValue)
            result = Start.Value.CompareTo(value) <= 0;
        if (result && End.HasValue)
            result = End.Value.CompareTo(value) >= 0;
        return result;
    }

    /// <summary>
    /// An open end on this range accepts anything on that side. A set end requires the other
    /// range's end to be set as well and to lie inside it. Example: this range [5, open] contains
    /// [7, 9] but not [open, 9].
    /// </summary>
    public bool Contains(IRange<T> otherRange)
    {
        if (!Start.HasValue && !End.HasValue)
            return false;
        var result = true;
        if (Start.HasValue)
        {
            if (!otherRange.Start.HasValue)
                result = false;
            else
                result = Start.Value.CompareTo(otherRange.Start.Value) <= 0;
        }
        if (result && End.HasValue)
        {
            if (!otherRange.End.HasValue)
                result = false;
            else
                result = End.Value.CompareTo(otherRange.End.Value) >= 0;
        }
        return result;
    }

    /// <summary>
    /// Only ends that are set on both sides are compared, so an open end always overlaps. Example:
    /// [open, 4] and [4, 8] intersect because both ends are inclusive.
    /// </summary>
    public bool Intersect(IRange<T> otherRange)
    {
        if ((!Start.HasValue && !End.HasValue) || (!otherRange.Start.HasValue && !otherRange.End.HasValue))
            return false;
        var result = true;
        if (Start.HasValue && otherRange.End.HasValue)
            result = Start.Value.CompareTo(otherRange.End.Value) <= 0;
        if (result && End.HasValue && otherRange.Start.HasValue)
            result = End.Value.CompareTo(otherRange.Start.Value) >= 0;
        return result;
    }

    /// <summary>
    /// Narrows ends that are already set and never widens them. An open end stays open even when a
    /// limit is given. Example: Start 5 with Limit(start: 3) stays 5, while Limit(start: 8) moves
    /// Start to 8.
    /// </summary>
    public void Limit(T? start = default, T? end = default)
    {
        if (start.HasValue)
        {
            if (Start.HasValue)
            {
                if (Start.Value.CompareTo(start.Value) < 0)
                    Start = start;
            }
        }
        if (end.HasValue)
        {
            if (End.HasValue)
            {
                if (End.Value.CompareTo(end.Value) > 0)
                    End = end;
            }
        }
    }
}
