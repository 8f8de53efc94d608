/*
 * Read-only view over a map from each changed parameter name to its previous value. A null map
 * stands for no changes, and every query treats it as empty: Count is 0, Contains and
 * TryGetOldValue return false, and enumeration yields nothing. The struct keeps the reference it
 * is given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Telvevan.Components.Annotations;

public readonly struct RenbetiaParameterChanges
{
    private readonly Dictionary<string, object> _changes;

    public int Count => _changes?.Count ?? 0;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public RenbetiaParameterChanges(Dictionary<string, object> changes)
    {
        _changes = changes;
    }

    public bool Contains(string parameterName)
    {
        return _changes != null && _changes.ContainsKey(parameterName);
    }

    /// <summary>
    /// Names are matched ordinally, so case matters. With changes Class and Severity and the ignore
    /// list [Class], the result is 1. Each entry scans the whole ignore list.
    /// </summary>
    public int CountExcept(params ReadOnlySpan<string> parameterNamesToIgnore)
    {
        if (_changes is null) return 0;

        int count = 0;
        foreach (var kvp in _changes)
        {
            bool ignore = false;
            foreach (var name in parameterNamesToIgnore)
            {
                if (string.Equals(kvp.Key, name, StringComparison.Ordinal))
                {
                    ignore = true;
                    break;
                }
            }
            if (!ignore) count++;
        }
        return count;
    }

    /// <summary>
    /// A true result can still give a null oldValue when the parameter was null before the change.
    /// </summary>
    public bool TryGetOldValue(string parameterName, out object oldValue)
    {
        if (_changes != null)
            return _changes.TryGetValue(parameterName, out oldValue);

        oldValue = null;
        return false;
    }

    public Enumerator GetEnumerator() => new(_changes);

    /// <summary>
    /// Enumerates changed parameter names for foreach. _hasChanges makes MoveNext return false at
    /// once for a null map, so the default inner enumerator is never advanced.
    /// </summary>
    public struct Enumerator
    {
        private Dictionary<string, object>.Enumerator _enumerator;
        private readonly bool _hasChanges;

        internal Enumerator(Dictionary<string, object> changes)
        {
            _hasChanges = changes != null;
            _enumerator = changes?.GetEnumerator() ?? default;
        }

        public readonly string Current => _enumerator.Current.Key;

        public bool MoveNext() => _hasChanges && _enumerator.MoveNext();
    }
}
