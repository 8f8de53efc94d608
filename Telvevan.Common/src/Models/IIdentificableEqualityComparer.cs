/*
 * Compares identifiable items by their Id alone, so two different instances with the same Id count
 * as equal.
 */
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Common.Models;

public class IIdentificableEqualityComparer<TIdentifier, TItem> : IEqualityComparer<TItem>
    where TItem : IIdentificable<TIdentifier>
{
    /// <summary>
    /// One shared stateless instance, usable as the comparer for dictionaries, sets or Distinct.
    /// </summary>
    public static IIdentificableEqualityComparer<TIdentifier, TItem> Default { get; } = new();

    public bool Equals(TItem? x, TItem? y)
    {
        // Two nulls are equal, and a null never equals a non-null item.
        if (x == null && y == null)
            return true;
        if (x == null || y == null)
            return false;
        return EqualityComparer<TIdentifier>.Default.Equals(x.Id, y.Id);
    }

    public int GetHashCode([DisallowNull] TItem obj) => obj.Id!.GetHashCode();
}
