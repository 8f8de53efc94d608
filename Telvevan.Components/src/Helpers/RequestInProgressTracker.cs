using Telvevan.Components.Shared;
using System.Collections.Concurrent;

namespace Telvevan.Components.Helpers;

/// <summary>
/// Tracks which page request kinds are running, each with a set of sub-type strings, and raises
/// OnChange after every Add and after each Remove of a tracked kind. Integer sub-types are stored
/// as their string form, for example 5 becomes "5". A null or empty sub-type means the kind as a
/// whole.
/// </summary>
public class RequestInProgressTracker
{
    private readonly ConcurrentDictionary<HexePageRequestInProgress, HashSet<string?>> _requestsInProgress = new();

    public event Action? OnChange;

    public bool HasValue => !_requestsInProgress.IsEmpty;

    public void Add(HexePageRequestInProgress requestInProgress)
    {
        Add(requestInProgress, (string?)null);
    }

    public void Add(HexePageRequestInProgress requestInProgress, int? subType)
    {
        Add(requestInProgress, subType?.ToString());
    }

    /// <summary>
    /// A null sub-type is stored as a null entry in the kind's set, so after Add(kind) and
    /// Add(kind, "1"), removing "1" still leaves the kind tracked.
    /// </summary>
    public void Add(HexePageRequestInProgress requestInProgress, string? subType = null)
    {
        _requestsInProgress
            .GetOrAdd(requestInProgress, _ => new())
            .Add(subType);
        OnChange?.Invoke();
    }

    public void Remove(HexePageRequestInProgress requestInProgress)
    {
        Remove(requestInProgress, (string?)null);
    }

    public void Remove(HexePageRequestInProgress requestInProgress, int subType)
    {
        Remove(requestInProgress, subType.ToString());
    }

    public void Remove(HexePageRequestInProgress requestInProgress, string? subType)
    {
        if (!_requestsInProgress.TryGetValue(
                requestInProgress, out HashSet<string?>? subTypes))
        {
            // Removing an untracked kind changes nothing and raises no OnChange.
            return;
        }

        // A non-empty sub-type removes only that entry, and drops the kind once its set is empty.
        // A null or empty sub-type drops the whole kind at once, whatever sub-types remain.
        if (!string.IsNullOrEmpty(subType))
        {
            subTypes.Remove(subType);
            if (subTypes.Count == 0)
            {
                _requestsInProgress.Remove(requestInProgress, out _);
            }
        }
        else
        {
            _requestsInProgress.Remove(requestInProgress, out _);
        }
        OnChange?.Invoke();
    }

    public bool HasValueFor(HexePageRequestInProgress requestInProgress)
    {
        return HasValueFor(requestInProgress, (string?)null);
    }

    public bool HasValueFor(HexePageRequestInProgress requestInProgress, int? subType)
    {
        return HasValueFor(requestInProgress, subType?.ToString());
    }

    public bool HasValueFor(HexePageRequestInProgress requestInProgress, string? subType)
    {
        bool found = _requestsInProgress.TryGetValue(requestInProgress, out HashSet<string?>? subTypes);
        // With no sub-type given, any entry for the kind counts; with one, that exact string must
        // be in the set.
        if (found && !string.IsNullOrEmpty(subType))
        {
            found = subTypes!.Contains(subType);
        }
        return found;
    }

    public bool HasValueExcept(HexePageRequestInProgress requestInProgress)
    {
        return HasValueExcept(requestInProgress, (string?)null);
    }

    public bool HasValueExcept(HexePageRequestInProgress requestInProgress, int? subType)
    {
        return HasValueExcept(requestInProgress, subType?.ToString());
    }

    /// <summary>
    /// True when something other than the given kind, or sub-type, is running. Any other running kind
    /// counts as well.
    /// </summary>
    public bool HasValueExcept(HexePageRequestInProgress requestInProgress, string? subType)
    {

        // Nothing running means nothing else is running either.
        if (_requestsInProgress.IsEmpty)
        {
            return false;
        }

        bool found = _requestsInProgress.TryGetValue(requestInProgress, out HashSet<string?>? subTypes);
        if (found)
        {
            // Any other running kind counts; otherwise a tracked kind without a sub-type is false.
            if (_requestsInProgress.Count > 1)
            {
                return true;
            }
            // With only this kind tracked, the result is false for a null or empty sub-type and
            // otherwise true only when the given sub-type is absent from the kind's set.
            return string.IsNullOrEmpty(subType) ? false : !subTypes!.Contains(subType);
        }

        // Reached only when the kind is untracked while the dictionary is non-empty, so some other
        // kind is running and the result is true.
        return !found;
    }
}
