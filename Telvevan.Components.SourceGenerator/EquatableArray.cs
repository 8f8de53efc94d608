/*
 * Wraps an ImmutableArray so that two instances are equal when they hold equal items in the same
 * order, which lets records that contain lists compare by value. A default, uninitialized array
 * acts as empty for length, enumeration, equality and hashing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Telvevan.Components.SourceGenerator;

/// <summary>
/// An immutable array compared by its items, so the incremental pipeline can tell an unchanged
/// model from a changed one.
/// </summary>
internal readonly struct EquatableArray<T> : IEquatable<EquatableArray<T>>, IEnumerable<T>
    where T : IEquatable<T>
{
    private readonly ImmutableArray<T> _items;

    public EquatableArray(ImmutableArray<T> items)
    {
        _items = items;
    }

    /// <summary>
    /// A default array counts as length 0, so default(EquatableArray&lt;T&gt;) equals one built
    /// from an empty array.
    /// </summary>
    public int Length => _items.IsDefault ? 0 : _items.Length;

    public T this[int index] => _items[index];

    public bool Equals(EquatableArray<T> other)
    {
        if (Length != other.Length)
        {
            return false;
        }

        for (var i = 0; i < Length; i++)
        {
            if (!_items[i].Equals(other._items[i]))
            {
                return false;
            }
        }

        return true;
    }

    public override bool Equals(object? obj) => obj is EquatableArray<T> other && Equals(other);

    public override int GetHashCode()
    {
        // Order-sensitive hash that agrees with Equals: ints {1,2} give (17*31+1)*31+2 = 16370 and
        // {2,1} give 16400.
        var hash = 17;

        foreach (var item in this)
        {
            hash = (hash * 31) + item.GetHashCode();
        }

        return hash;
    }

    public IEnumerator<T> GetEnumerator()
    {
        return ((IEnumerable<T>)(_items.IsDefault ? ImmutableArray<T>.Empty : _items)).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
